using System;

// 일일, 주간 퀘스트 진행 정보 (CG_USER_DATA)
public class TodayQuestInfo
{
	public int m_nValue;					// 진행 값
	public DateTime m_dtCompletedTime;		// 완료 시간
}
