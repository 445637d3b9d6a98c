// ElecMan의 종류 : 플레이어 캐릭터 (Character.m_nType) / 보스 (ObjectInfo 타입, ElecMan의 로봇 번호 m_nNO도 5)
public enum CharType
{
	/// <summary>
	/// Values equal GameManager's object constants, so int casts compare directly.
	/// </summary>
	Normal	= GameManager.BOSS_OBJ,
	Player	= GameManager.PLAYER_OBJ,
};
