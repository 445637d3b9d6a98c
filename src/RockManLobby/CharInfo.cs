// 玩家信息 : PlayerInfo 表的一行 + 记忆卡 (GameManager.LoadPlayerFile)

// 角色 (SendMessage "RecvInit" -> Character.SetInfo)
public struct CharInfo
{
	public int		nIndex;			// 机器人编号 (1 RockMan ... 9 OilMan)
	public float	fHP;
	public float	fAT;
	public float	fDE;
	public int		nType;			// 子弹 (BulletInfo 从1开始)
	public float	fAS;
	public int		nCard;			// 卡片技能
	public float	fValue;
	public int		nSubCard;		// 副卡片技能
	public float	fSubValue;
}

// 移动 (SendMessage "RecvPlayerInfo" -> Player)
public struct PlayerInfo
{
	public float	fSP;
	public float	fAC;
	public int		nSA;
	public float	fJH;
	public float	fJS;
	public float	fRA;
	public float	fAP;
	public float	fOR;
	public int		nAction;		// 行动卡片 (100~)
	public float	fValue;
	public int		nSubAction;
	public float	fSubValue;
	public bool		bActive;		// 主角色 / 伙伴
}

// 记忆卡的能力值合计 (GameManager.GetCardData)
public struct CardData
{
	public float	fHP;
	public float	fAT;
	public float	fDE;
	public float	fAS;
	public float	fSP;
	public float	fAC;
	public float	fJH;
	public float	fRA;
	public float	fAP;
	public float	fOR;
	public int		nSkill;
	public float	fParam;
	public int		nSubSkill;
	public float	fSubParam;
}
