// 游戏结果 (GameManager.m_sPlayData)
public struct PlayData
{
	public int		nCoin;
	public int		nScore;
	public int		nSwap;
	public int		nJump;
	public int		nCard;
	public int		nSkill;
	public int		nAction;
	public int		nFriend;
	public int		nMHP;			// 结束时的HP
	public int		nMaxHP;
	public int[]	nObj;			// 每个物件的击破数 (ObjectInfo 的行数 - 1)
	public float[]	fTime;			// 每个机器人的游戏时间 (PlayerInfo 的行数)
}
