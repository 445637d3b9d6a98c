/*
 * Holds the event quests received from the server and answers whether a quest of a given type is
 * running now, by comparing local time with each quest's start and end dates.
 */
using System;
using System.Collections.Generic;

// 이벤트 퀘스트 타입 (EventQuestInfo.m_nType)
public enum EEventQuestType
{
	eST_Attendance = 1,				// 출석 이벤트
}

// 이벤트 퀘스트 정보 (CG_EVENT_LIST)
public class EventQuestInfo
{
	public int m_nID;
	public int m_nType;
	public string m_sTitle;
	public string m_sDesc;
	public byte m_byDays;
	public DateTime m_dStartDateTime;
	public DateTime m_dEndDateTime;
	public int m_nStartTimeHour;
	public int m_nEndTimeHour;
	public int m_nConditionType;
	public int m_nConditionParam;
	public RewardInfo[] m_rewardInfo = new RewardInfo[] { new RewardInfo(), new RewardInfo() };
}

// 이벤트 퀘스트 목록
public class EventQuestInfoList
{
	public List<EventQuestInfo> m_list = new List<EventQuestInfo>();

	// 해당 타입의 이벤트가 지금 진행중인가
	public bool CheckValidType(int nType)
	{
		DateTime now = GlobalObj.GetLocalTime();
		for (int i = 0; i < m_list.Count; i++)
		{
			// Both ends count, so a quest whose end equals now still passes; an empty list or no
			// quest of that type gives false.
			if (nType == m_list[i].m_nType
				&& m_list[i].m_dStartDateTime <= now && now <= m_list[i].m_dEndDateTime)
			{
				return true;
			}
		}
		return false;
	}
}
