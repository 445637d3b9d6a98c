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

	// 재화와 로봇은 바뀌면 옵저버에 알린다 (상점, 보상, 로봇 선택은 값만 바꾼다: 라벨, 상태 패널, 로봇 상점 표시)
	private int m_nLCell, m_nRCoin, m_nECan, m_nHeart, m_nRobotFlag, m_nMyRobotType, m_nPartnerRobotType;
	public int nLCell { get { return m_nLCell; } set { m_nLCell = value; SetNotify(); } }
	public int nRCoin { get { return m_nRCoin; } set { m_nRCoin = value; SetNotify(); } }
	public int nECan { get { return m_nECan; } set { m_nECan = value; SetNotify(); } }
	public int nHeart { get { return m_nHeart; } set { m_nHeart = value; SetNotify(); } }
	public int nStar;

	public int nRobotFlag { get { return m_nRobotFlag; } set { m_nRobotFlag = value; SetNotify(); } }	// 보유 로봇 (로봇 타입 1 부터 비트 0 부터)
	public int nMyRobotType { get { return m_nMyRobotType; } set { m_nMyRobotType = value; SetNotify(); } }
	public int nPartnerRobotType { get { return m_nPartnerRobotType; } set { m_nPartnerRobotType = value; SetNotify(); } }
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
