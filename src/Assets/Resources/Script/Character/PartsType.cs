// OilMan 점프 사격의 총알 (BulletInfo 0부터의 인덱스 : 71번째 줄)
public enum PartsType
{
	IsRESERVE = 70,
};
