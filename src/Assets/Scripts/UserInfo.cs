using UnityEngine;
using System;

// 유저 기록 (CG_USER_DATA)
public class UserRecord
{
	public int nPlayTime;
	public int nLCellAcq;
	public int nLCellUse;
	public long nRCoinAcq;
	public long nRCoinUse;
	public int[] nCardGradeCnt = new int[5];		// 등급별 카드 획득 갯수
	public int nCardAcq;
	public int[] nRobotPlayCnt = new int[9];		// 로봇별 플레이 횟수
	public long lCardExp;
	public int nCardCombine;
	public int nCardUpgrade;
	public int nCardUpgradeSucc;
	public int nEnemyKill;
	public int nBossKill;
	public int nAttrUse;
	public int nSkillUse;
	public int nRecvHelp;
	public int nSendHeart;
}

// 스테이지 타입별 랭킹 정보 (CG_RANKING_LIST)
public class UserRankInfo
{
	public int nRank;
	public int nScore;
	public int nBestScore;
}

// 유저 정보 (GlobalObj.myInfo, GlobalObj.friendInfo)
public class UserInfo : Observer<observer_UpdateUserInfo>
{
	public long lUserID;
	public long lKakaoID;
	public string sName;
	public Texture profileTex;

	public int nLCell;
	public int nRCoin;
	public int nECan;
	public int nHeart;
	public int nStar;

	public int nRobotFlag;							// 보유 로봇 (로봇 타입 1 부터 비트 0 부터)
	public int nMyRobotType;
	public int nPartnerRobotType;
	public long lMyMemoryCardID;
	public long lPartnerMemoryCardID;
	public int nMemoryCardInvenCnt;

	public DateTime dtCoinLastRefreshTime;
	public bool bInviteMsg;
	public int nPlayCnt;
	public int nCurMission;
	public int nClearMission;
	public int nAttendance;
	public DateTime dtAttendanceTime;
	public int nFriendInvitationCnt;

	private int[] m_nMemoryCardTicket = new int[5];	// 뽑기권

	public BitFlag m_cardFlag = new BitFlag(50);			// 획득한 카드
	public BitFlag m_maxLevelCardFlag = new BitFlag(50);	// 최대 레벨 카드
	public BitFlag m_questFlag = new BitFlag(50);			// 업적 퀘스트
	public BitFlag m_todayQuestFlag = new BitFlag(50);		// 일일 퀘스트
	public BitFlag m_weekQuestFlag = new BitFlag(50);		// 주간 퀘스트
	public BitFlag m_eventFlag = new BitFlag(8);			// 이벤트 퀘스트

	public UserRecord m_record = new UserRecord();
	public UserRankInfo[] m_rankInfo = new UserRankInfo[] { new UserRankInfo(), new UserRankInfo(), new UserRankInfo() };

	public bool HasRobot(int nRobotType)
	{
		return 0 != (nRobotFlag & (1 << (nRobotType - 1)));
	}

	public int GetMemoryCardTicket(int nIndex)
	{
		return m_nMemoryCardTicket[nIndex];
	}

	public void SetMemoryCardTicket(int nIndex, int nCnt)
	{
		m_nMemoryCardTicket[nIndex] = nCnt;
	}

	protected override void Notify(observer_UpdateUserInfo obj)
	{
		obj.Invoke(this);
	}
}
