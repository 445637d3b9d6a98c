// OilMan의 종류 : 플레이어 캐릭터일 때의 Character.m_nType
public enum PlayerList
{
    OILMAN = GameManager.PLAYER_OBJ,
};
