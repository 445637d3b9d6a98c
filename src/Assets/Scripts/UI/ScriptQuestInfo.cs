// 퀘스트 스크립트 정보 (Info/Quest, Info/QuestDaily, Info/QuestWeek)
public class ScriptQuestInfo
{
	public int m_nID;
	public string m_sName;
	public string m_sDesc;
	public int m_nType;
	public int m_nLinkID;				// 선행 퀘스트
	public string m_sSprName;
	public int m_nConditionType;
	public int m_nConditionParam1;
	public int m_nConditionParam2;
	public int m_nRewardType;			// CommonDef.EBuyType
	public int m_nRewardParam1;
}
