// 랭킹 정보 (CG_RANKING_LIST)
public class RankInfo
{
	public long m_lID;
	public string m_sNickName;
	public int m_sScore;
}
