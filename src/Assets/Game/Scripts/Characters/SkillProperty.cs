// 총알 속성 (BulletInfo.nPro, Damage.nPro) : 0 없음, 1 빙결, 2 전기, 3 바람, 4 불, 5 정지 (Enemy.RecvDamage와 같은 값)
public enum SkillProperty
{
	NORMAL		= 0,
	FREEZE		= 1,
	SHOCK		= 2,
	FIRE		= 4,
	STOP		= 5,
};
