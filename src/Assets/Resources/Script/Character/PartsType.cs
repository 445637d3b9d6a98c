// OilMan 점프 사격의 총알 (BulletInfo 0부터의 인덱스 : 70번째 줄, OM_Oil)
public enum PartsType
{
    IsRESERVE = 69,
};
