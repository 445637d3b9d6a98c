// 캐릭터 종류 (Character.m_nType) : 보스는 ObjectInfo 타입, 플레이어는 GameManager.PLAYER_OBJ
public enum BlockType
{
	ENEMY		= GameManager.BOSS_OBJ,
	PLAYER		= GameManager.PLAYER_OBJ,
};
