// 네트워크 정의 : 랭킹 타입 (CG_RANKING_LIST 의 스테이지 타입, RankPanel 의 m_nStageType)
public class NetworkDefine
{
	public enum _RANK_TYPE
	{
		RANK_TYPE_SPEED_ALL = 2,		// 보스 미션(10101) 클리어 시간 랭킹
	}
}
