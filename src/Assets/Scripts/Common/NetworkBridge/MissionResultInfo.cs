using System.Collections.Generic;

// 미션 결과 (CG_MISSION_LIST, CG_GAME_RESULT)
public class MissionResultInfo
{
	public int m_nID;						// 미션 ID
	public int m_nScore;					// 최고 점수
	public int m_nAchievementRate;			// 최고 달성률
	public byte m_bySubMissionFlag;			// 서브 미션 클리어 플래그 ( A, B, C, D, E )
}

// 미션 결과 목록
public class MissionResultList : Observer<observer_UpdateMissionResultList>
{
	private List<MissionResultInfo> m_list = new List<MissionResultInfo>();

	public void Add(MissionResultInfo info)
	{
		m_list.Add(info);
	}

	public MissionResultInfo Find(int nID)
	{
		for (int i = 0; i < m_list.Count; i++)
		{
			if (nID == m_list[i].m_nID)
			{
				return m_list[i];
			}
		}
		return null;
	}

	protected override void Notify(observer_UpdateMissionResultList obj)
	{
		obj.Invoke();
	}
}
