// 游戏Buff : GameManager.m_nGBuff 的位号 (SetGameBuff / DelGameBuff / IsGameBuff)
public enum GameBuff
{
	INVINCIBLE = 0,
	ENEMYKILL,
	ENEMYCOIN,
	COINMAGNET,
	STOPTIME,
};
