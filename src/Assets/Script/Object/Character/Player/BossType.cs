// CutMan의 종류 : 플레이어 캐릭터 (Character.m_nType) / 보스 (ObjectInfo 타입)
public enum BossType
{
	CUTMAN		= GameManager.BOSS_OBJ,
	CHARACTER	= GameManager.PLAYER_OBJ,
};
