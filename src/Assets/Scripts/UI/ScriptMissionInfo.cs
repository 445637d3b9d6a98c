/*
 * Holds one mission's script data: its rewards and five fixed sub-mission slots.
 */
using System.Collections.Generic;

// 미션 스크립트 정보 (Info/MissionInfo, Info/CardReward)
public class ScriptMissionInfo
{
	public int m_nID;
	public string m_sName;
	public int m_nStage;
	public int m_nMissionType;
	public float m_fCoolTimeSeconds;
	public int m_nAchievementRate;
	public string m_sSprName;
	/// <summary>
	/// The slots start as null; loading code must fill each one before use.
	/// </summary>
	public ScriptSubMission[] m_subMission = new ScriptSubMission[5];	// 서브 미션 A ~ E
	public int m_nRewardCardID;
	/// <summary>
	/// The RCoin reward is a range between these two values.
	/// </summary>
	public int m_nRewardRCoinMin;
	public int m_nRewardRCoinMax;
	public float m_fRewardCardProb;
	public List<int> m_listRewardCard = new List<int>();
}

// 서브 미션 (CommonDef.ESubMissionType)
public class ScriptSubMission
{
	public int m_nType;
	public int m_nValue;
	public int m_nRewardType;
	public int m_nRewardValue;
}
