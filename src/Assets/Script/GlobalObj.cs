/*
 * Holds the game's shared managers, data lists and UI references as static fields that any script
 * reads and writes directly, and adds helpers for time, localization, prices and sound. Managers
 * and lists are created when the class is first used. Scene objects such as the camera and main UI
 * start null and must be assigned before any helper that touches them runs. Init must be called
 * once at startup to bring up the database, quests and the two network bridges, and Uninit
 * releases the database. Most time helpers go through GetLocalTime, so the server offset in
 * tServerTimeSpan shifts every clock value, including quest reset times and countdowns.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary> 전역 객체를 관리하는 클래스 </summary>
public static class GlobalObj
{
    //기본 매니져
    public static LoginManager loginMng = new LoginManager();
    public static PanelManager panelMng = new PanelManager();
    public static NetworkBridge networkBridge = new NetworkBridge();
    /// <summary>
    /// Second bridge instance. Init sets this one up with the billing type and networkBridge with
    /// the game type, so the two are configured separately.
    /// </summary>
    public static NetworkBridge networkBridgeBilling = new NetworkBridge();
    public static UserInfo myInfo = new UserInfo();
    public static UIShareInfo uiShareInfo = new UIShareInfo();
    public static GameStartInfo gameStartInfo = new GameStartInfo();
    public static GameEndInfo gameEndInfo = new GameEndInfo();
    public static UIScriptManager scriptMng = new UIScriptManager();
    public static ErrorProcess errorProcess = new ErrorProcess();
    public static infoDlgMng infoDlgMng = new infoDlgMng();
    public static DBManager dbMng = new DBManager();
    public static KakaoProfileManager profileMng = new KakaoProfileManager();
    public static QuestManager questMng = new QuestManager();
    public static OptionInfo optionInfo = new OptionInfo();

	//기본 UI 게임 오브젝트
	public static LoadUI loadUI = null;
    /// <summary>
    /// These scene objects start null. SetBGM, SetSound and TouchDelay use rockManUIMain without a
    /// null check, so it must be assigned before any of them is called.
    /// </summary>
    public static RockManUIMain rockManUIMain = null;
	/// <summary>
	/// Must be assigned before any SetCameraSize component starts, because that component writes
	/// this camera's orthographicSize in Start and again whenever the screen size changes.
	/// </summary>
	public static Camera camera2D = null;
	public static DirectionPanel directionPanel = null;
	public static ProgressDlg progressDlg = null;
    public static PlatformBridge platformBridge = null;
    public static ProgressPanel progressPanel = null;
    
    public static KakaoProfileLoader profileLoader = null;
    public static XF_WWWImageLoader imageLoader = null;
    public static GameObject googleBtn = null;

    /// <summary>
    /// Unlike the neighbouring UI references, the HUD object is created eagerly here rather than
    /// starting null.
    /// </summary>
    public static HUD hud = new HUD();
    public static GameStatePanelHPGage HPGage = null;
    public static GameStatePanelScoreLbl scoreLbl = null;
	
	public static int nServerTime = 0;
	public static bool bFirstLogin = true;
    public static bool bNaverDRM = false;

    public static KakaoFriendList		kakaoFriendList			= new KakaoFriendList();
    public static KakaoInviteFriendList kakaoInviteFriendList	= new KakaoInviteFriendList();
    public static FriendGameInfoList	friendGameInfoList		= new FriendGameInfoList();
    public static GameFriendList		gameFriendList			= new GameFriendList();
    public static FindFriendList		findFriendList			= new FindFriendList();
    
    public static MsgList               msgList                 = new MsgList();
    public static MemoryCardList        memoryCardList          = new MemoryCardList();
    public static MissionResultList     missionResultList       = new MissionResultList();
    
    /// <summary>
    /// Separate holders for another user's profile and memory cards, kept apart from myInfo and
    /// memoryCardList so viewing them does not overwrite the player's own data.
    /// </summary>
    public static UserInfo              friendInfo              = new UserInfo();
    public static MemoryCardList        friendMemoryCardList    = new MemoryCardList();

	public static QuestList				questList				= new QuestList();	//오늘의 퀘스트
	public static QuestList				todayQuestList			= new QuestList();	//일일 - 보유하고 있는 퀘스트
	public static QuestList				weekQuestList			= new QuestList();	//주간 - 보유하고 있는 퀘스트
	public static List<TodayQuestInfo>	todayQuestInfo			= new List<TodayQuestInfo>();	//일일
	public static List<TodayQuestInfo>	weekQuestInfo			= new List<TodayQuestInfo>();	//주간
	public static EventQuestInfoList	eventQuestInfoList		= new EventQuestInfoList();		//이벤트 목록

    public static List<string> noticeList = new List<string>(); 

    public static long lUID = 1;
    public static float fTouchUnityTime = 0f;

	/// <summary>
	/// Unix epoch with unspecified kind. ToLocalTime treats such a value as UTC, which is what
	/// UnixTimeStampToDateTime relies on. Subtracting it from a UTC time gives seconds since the
	/// epoch.
	/// </summary>
	public static DateTime	epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
	/// <summary>
	/// Offset that GetLocalTime adds to the device clock. While it stays zero, the device's own
	/// local time is used as-is.
	/// </summary>
	public static TimeSpan	tServerTimeSpan = new TimeSpan(0);

    //앱이 실행 중이라면 현재 시간을 리턴한다.
    public static DateTime	GetLocalTime()	{ return DateTime.UtcNow.ToLocalTime().Add(tServerTimeSpan); }

    /// <summary>
    /// Wraps the adjusted local time in double quotes, using the current culture's short date and
    /// long time patterns. GetLocalTime is read twice, so the date part and the time part come from
    /// two separate clock reads.
    /// </summary>
    public static string GetDBDateTime()
    {
        return "\"" + GetLocalTime().ToShortDateString() + " " + GetLocalTime().ToLongTimeString() + "\"";
    }
	
	/// <summary>
	/// Adds the seconds to the epoch as UTC, then converts the result to the device's time zone;
	/// for example, 0 gives the epoch itself shifted into local time.
	/// </summary>
	public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
	{
	    return epoch.AddSeconds( unixTimeStamp ).ToLocalTime();
	}
	
	/// <summary>
	/// Converts to UTC before subtracting the epoch, so a local-kind value such as GetLocalTime's
	/// result maps to the same count as its UTC equivalent. The int cast drops fractional seconds.
	/// </summary>
	public static int DateTimeToUnixTimeStamp(DateTime dateTime)
	{
	    return (int)(dateTime.ToUniversalTime() - epoch).TotalSeconds;
	}

    /// <summary>
    /// Seconds since the epoch from the raw device clock; unlike GetLocalTime, this overload does
    /// not add tServerTimeSpan.
    /// </summary>
    public static int DateTimeToUnixTimeStamp()
    {
        DateTime dt = DateTime.UtcNow;
        return (int)(dt.ToUniversalTime() - epoch).TotalSeconds;
    }

	//오늘의 퀘스트 초기화 시간 문자열
	public static string GetTodayQuestInitTimeString()
	{
		// Built as year, month and day with localized unit words, then the hour zero-padded to two
		// digits by the "0#" format. Minutes and seconds are written as fixed zeros because the
		// reset always falls on the hour.
		DateTime dt = GetTodayQuestInitTime();
		string str = dt.Year + GetLocalizeString("#UI_YEAR") + " ";
		str += (dt.Month) + GetLocalizeString("#UI_MONTH") + " ";
		str += (dt.Day) + GetLocalizeString("#UI_DAY") + " ";
		str += (dt.Hour).ToString("0#")  + ":00:00";
		return str;
	}
	
	/// <summary>
	/// Shifting now back 4 hours makes the day start at 04:00; the shifted calendar date plus 28
	/// hours is the next 04:00. For example, 02:30 on one day shifts to 22:30 the day before, whose
	/// date plus 28 hours is 04:00 the same day. At 05:00 the shift stays on the same date, giving
	/// 04:00 the following day.
	/// </summary>
	public static DateTime GetTodayQuestInitTime()
	{
		DateTime dt = GetLocalTime();
		int t = GlobalObj.DateTimeToUnixTimeStamp(dt) - 14400;//4시간 이전
		DateTime tmpDT = GlobalObj.UnixTimeStampToDateTime(t);
		return new DateTime(tmpDT.Year, tmpDT.Month, tmpDT.Day).AddHours(28);
	}
	
	//오늘의 퀘스트 초기화까지 남은 시간 초
	public static int GetTodayQuestInitTimeSecond()
	{
		// Repeats GetTodayQuestInitTime's computation and subtracts the current adjusted time. At
		// 02:30 the reset is 04:00 that day, giving 5400 seconds; at 05:00 it is 04:00 the next
		// day, giving 82800.
		DateTime dt = GetLocalTime();
		int t = GlobalObj.DateTimeToUnixTimeStamp(dt) - 14400;//4시간 이전
		DateTime tmpDT = GlobalObj.UnixTimeStampToDateTime(t);
		DateTime tToday = new DateTime(tmpDT.Year, tmpDT.Month, tmpDT.Day).AddHours(28);
		TimeSpan TimeDiff = tToday.Subtract(dt);
        return (int)TimeDiff.TotalSeconds;
	}
	
	//주간의 퀘스트 초기화 시간 문자열
	public static string GetWeekQuestInitTimeString()
	{
		// Same layout as the daily string, applied to the weekly reset time, so the hour always
		// prints as 04.
		DateTime dt = GetWeekQuestInitTime();
		string str = dt.Year + GetLocalizeString("#UI_YEAR") + " ";
		str += (dt.Month) + GetLocalizeString("#UI_MONTH") + " ";
		str += (dt.Day) + GetLocalizeString("#UI_DAY") + " ";
		str += (dt.Hour).ToString("0#")  + ":00:00";
		return str;
	}
	
	//주간의 퀘스트 초기화 시간
	public static DateTime GetWeekQuestInitTime()
	{
		// Finds the next Monday 04:00. The current time is shifted back 4 hours so a week starts
		// at Monday 04:00, then stepped back to that week's Monday, and 7 days plus 4 hours are
		// added to its date.
		DateTime dt = GetLocalTime();
		int t = GlobalObj.DateTimeToUnixTimeStamp(dt) - 14400;//4시간 이전
		DateTime tmpDT = GlobalObj.UnixTimeStampToDateTime(t);
		
		// DayOfWeek counts Sunday as 0. Subtracting 1 and wrapping negatives makes Monday 0 and
		// Sunday 6, which equals the number of days back to the week's Monday.
		int nConvWeekDay = (int)tmpDT.DayOfWeek-1;
		if( nConvWeekDay < 0 )	nConvWeekDay += 7;
		
		// For example, Wednesday 10:00 shifts to Wednesday 06:00 and nConvWeekDay is 2. That steps
		// back to Monday 06:00, so the return yields the following Monday 04:00.
		t -= nConvWeekDay * 86400;//24시간*60분*60초
		tmpDT = GlobalObj.UnixTimeStampToDateTime(t);
		
		// Monday 03:00 shifts to Sunday 23:00 and steps back six days to the previous Monday.
		// Adding seven days gives this Monday 04:00, one hour ahead.
		return new DateTime(tmpDT.Year, tmpDT.Month, tmpDT.Day).AddDays(7).AddHours(4);
	}
	
	//주간의 퀘스트 초기화까지 남은 시간
	public static int GetWeekQuestInitTimeSecond()
	{
		// Same Monday 04:00 target as GetWeekQuestInitTime, returned as the seconds remaining from
		// the current adjusted time.
		DateTime dt = GetLocalTime();
		int t = GlobalObj.DateTimeToUnixTimeStamp(dt) - 14400;//4시간 이전
		DateTime tmpDT = GlobalObj.UnixTimeStampToDateTime(t);
		
		int nConvWeekDay = (int)tmpDT.DayOfWeek-1;
		if( nConvWeekDay < 0 )	nConvWeekDay += 7;
		
		t -= nConvWeekDay * 86400;//24시간*60분*60초
		tmpDT = GlobalObj.UnixTimeStampToDateTime(t);
		
		DateTime tToday = new DateTime(tmpDT.Year, tmpDT.Month, tmpDT.Day).AddDays(7).AddHours(4);
		TimeSpan TimeDiff = tToday.Subtract(dt);
		return (int)TimeDiff.TotalSeconds;
	}

    //DB를 검사하여 현재 공지를 보여줘야 하는지 받아온다.
    public static bool ShowNotification()
    {
        // Reads the stored "today off" time for this device's identifier. Only month and day are
        // compared with now, so the notice is shown whenever either differs from today's.
        DateTime dt = dbMng.GetNotificationTodayOffDateTime(SystemInfo.deviceUniqueIdentifier.ToString());
        if (dt.Month != GlobalObj.GetLocalTime().Month || dt.Day != GlobalObj.GetLocalTime().Day)
        {
            return true;
        }

        return false;
    }

    //글로벌 오브젝트를 초기화 한다.(awake는 스크립트 들어오는 순서가 정해지지 않음)
    public static void Init()
    {
        //DB 매니져 초기화
        dbMng.Init();

        //Quest 매니져 초기화
        questMng.Init();

        //네트워크 브리지 초기화
        networkBridge.Init(NetworkBridge.EType.eT_Game);
        // Both bridges are configured only here in this class, so Init has to run before any
        // network call goes through them.
        networkBridgeBilling.Init(NetworkBridge.EType.eT_Billing);

        //기본 로컬라이징
        Localization.instance.currentLanguage = "LocalizeKor";
    }

    //글로벌 오브젝트를 해제한다.
    public static void Uninit()
    {
        // Only the database manager is torn down; the other managers have no release step here.
        dbMng.Uninit();
    }
    
    //BGM을 on/off 시킨다
    public static void SetBGM(bool state)
    {
        // Enabling or disabling the AudioSource component itself stops or resumes background music
        // rather than changing its volume.
        rockManUIMain.m_bgmAudioSource.enabled = state;
    }

    //Sound를 on/off 시킨다
    public static void SetSound(bool state)
    {
        // Forwarded to rockManUIMain; like SetBGM, this requires that reference to be assigned
        // first.
        rockManUIMain.SetSound(state);
    }

    //Current언어로 해당 string값을 리턴한다.
    public static string GetLocalizeString(string sKey)
    {
        // Null and empty keys come back unchanged, so callers can pass optional text without a
        // check.
        if (sKey == null || sKey == string.Empty)
        {
            return sKey;
        }

        // Only strings starting with '#' are treated as keys. Anything else is returned as literal
        // text, so plain or already translated strings pass through.
        if (sKey[0] != '#')
        {
            return sKey;
        }

        // Looked up in whichever language Localization currently has selected; Init sets it at
        // startup.
        return Localization.instance.Get(sKey);
    }
	
	//남은시간을 문자열로 리턴한다.
    public static string GetTimeString(float fSecond)
    {
    	string sTime = string.Empty;
    	int nHour = 0;
    	int nMin = 0;
    	int nSec = 0;
    	
    	// The float is truncated to whole seconds before dividing; for example, 3725.9 gives 1
    	// hour, 2 minutes and 5 seconds.
    	nHour = (int)fSecond/3600;
    	if( 0 < nHour )
    	{
    		sTime += nHour + GetLocalizeString("#UI_HOUR") + " ";
    	}
    	
    	nMin = ((int)fSecond%3600)/60;
    	// Minutes are shown whenever hours are, even when zero, so 3605 reads as 1 hour, 0
    	// minutes, 5 seconds. Under an hour with zero minutes, only seconds appear.
    	if( 0 < nHour || 0 < nMin )
    	{
    		sTime += nMin + GetLocalizeString("#UI_MINUTE") + " ";
    	}
    	
    	nSec = ((int)fSecond%3600)%60;
    	// Seconds are always appended, so an input of 0 still produces "0" followed by the second
    	// unit.
    	sTime += nSec + GetLocalizeString("#UI_SECOND");
    	return sTime;
    }
	
	//이벤트 퀘스트 시간 체크
	public static bool IsEventTime(EventQuestInfo eventInfo)
	{
		return true;
	}
	
	//플레이 시간을 시/분 문자열로 리턴한다.
    public static string GetTimeStringPlayTime(float fSecond)
    {
    	string sTime = string.Empty;
    	int nHour = 0;
    	int nMin = 0;
    	
    	// Seconds are dropped and a trailing space is kept. For example, 3725 gives 1 hour 2
    	// minutes, while any value under 60 returns an empty string.
    	nHour = (int)fSecond/3600;
    	if( 0 < nHour )
    	{
    		sTime += nHour + GetLocalizeString("#UI_HOUR_2")+" ";
    	}
    	
    	nMin = ((int)fSecond%3600)/60;
    	if( 0 < nHour || 0 < nMin )
    	{
    		sTime += nMin + GetLocalizeString("#UI_MINUTE") + " ";
    	}
    	
    	return sTime;
    }

    //시간당 비용을 리턴한다.
    public static int GetCoolTimeCost(float fSecond)
    {
        // 기본 20, 10초당 20 추가
        return 20 + ((int)fSecond/10)*20;
    }

    //가격조건 체크
    public static bool CheckPrice(CommonDef.EPriceType type, int price)
    {
        // Returns false and shows a dialog when the player's balance for the given currency is
        // below price; a balance equal to price passes. Types with no check in a case fall through
        // to true.
        switch (type)
        {
            case CommonDef.EPriceType.ePT_Cash://일단 비워둔다.
                break;
            case CommonDef.EPriceType.ePT_Heart:
                if (myInfo.nHeart < price)
                {
                    // Hearts get an OK-only dialog. The other currencies ask yes or no and pass a
                    // callback that opens the item shop.
                    infoDlgMng.ShowDialog("#UI_INFODLG_MSG_NOT_ENOUGH_HEART", InfoDlgPanel.EBtnStyle.eST_Ok);
                    return false;
                }
                break;
            case CommonDef.EPriceType.ePT_LCell:
                if (myInfo.nLCell < price)
                {
                    infoDlgMng.ShowDialog("#UI_INFODLG_MSG_NOT_ENOUGH_LCELL", InfoDlgPanel.EBtnStyle.eST_YesNo, null, OnMoveLCellShop, null);
                    return false;
                }
                break;
            case CommonDef.EPriceType.ePT_RCoin:
                if (myInfo.nRCoin < price)
                {
                    infoDlgMng.ShowDialog("#UI_INFODLG_MSG_NOT_ENOUGH_RCOIN", InfoDlgPanel.EBtnStyle.eST_YesNo, null, OnMoveRCoinShop, null);
                    return false;
                }
                break;
            case CommonDef.EPriceType.ePT_ECan:
                if (myInfo.nECan < price)
                {
                    infoDlgMng.ShowDialog("#UI_INFODLG_MSG_NOT_ENOUGH_ECAN", InfoDlgPanel.EBtnStyle.eST_YesNo, null, OnMoveECanShop, null);
                    return false;
                }
                break;
            default:
                break;
        }

        return true;
    }

    /// <summary>
    /// Yes-button callbacks for the shortage dialogs. Each opens the item shop panel, passing 4, 2
    /// or 3 as the last argument depending on the currency.
    /// </summary>
    private static void OnMoveLCellShop()
    {
        panelMng.ShowInHomeState(CommonDef.EPanelID.ePID_ItemShop, 0f, 4);
    }

    private static void OnMoveRCoinShop()
    {
        panelMng.ShowInHomeState(CommonDef.EPanelID.ePID_ItemShop, 0f, 2);
    }

    private static void OnMoveECanShop()
    {
        panelMng.ShowInHomeState(CommonDef.EPanelID.ePID_ItemShop, 0f, 3); 
    }
    


    //MyCenter Test
    private static void LoadMemoryCard_test()
    {
        // Fills memoryCardList with generated cards in six type ranges. Levels cycle from 1 to 5
        // through i % 5 and experience rises by 10 per card; for example, i = 7 gives level 3 and
        // 70 experience.
        MemoryCardInfo temp = null;

        //로봇의 개수만큼
        for(int i=0; i < 10; ++i)
        {
            temp = new MemoryCardInfo();
            temp.nType = 1001 + i;
            temp.nLevel = (1 + (i%5));
            temp.nExp = i*10;
            memoryCardList.Add(temp);
        }
        for (int i = 0; i < 11; ++i)
        {
            temp = new MemoryCardInfo();
            temp.nType = 2001 + i;
            temp.nLevel = (1 + (i % 5));
            temp.nExp = i * 10;
            memoryCardList.Add(temp);
        }
        for (int i = 0; i < 13; ++i)
        {
            temp = new MemoryCardInfo();
            temp.nType = 3001 + i;
            temp.nLevel = (1 + (i % 5));
            temp.nExp = i * 10;
            memoryCardList.Add(temp);
        }
        for (int i = 0; i < 12; ++i)
        {
            temp = new MemoryCardInfo();
            temp.nType = 4001 + i;
            temp.nLevel = (1 + (i % 5));
            temp.nExp = i * 10;
            memoryCardList.Add(temp);
        }
        for (int i = 0; i < 12; ++i)
        {
            temp = new MemoryCardInfo();
            temp.nType = 5001 + i;
            temp.nLevel = (1 + (i % 5));
            temp.nExp = i * 10;
            memoryCardList.Add(temp);
        }
        for (int i = 0; i < 14; ++i)
        {
            temp = new MemoryCardInfo();
            temp.nType = 11001 + i;
            temp.nLevel = (1 + (i % 5));
            temp.nExp = i * 10;
            memoryCardList.Add(temp);
        }

    }

    /// <summary>
    /// Adds 10 entries to the friend list and 100 to the invite list, with names formatted from the
    /// index and IDs starting at 1, then builds game info for the friend list.
    /// </summary>
    private static void LoadKakaoFriend_test()
    {
        KakaoFriendInfo temp = null;
        for (int i = 0; i < 10; ++i)
        {
            temp = new KakaoFriendInfo();
            temp.m_sName = i.ToString("name #");
            temp.m_lKakaoID = i+1;
            kakaoFriendList.m_list.Add(temp);
        }
        for (int i = 0; i < 100; ++i)
        {
            temp = new KakaoFriendInfo();
            temp.m_lKakaoID = i + 1;
            temp.m_sName = i.ToString("name #");
            kakaoInviteFriendList.m_list.Add(temp);
        }

        LoadFriendGameInfo_test();
    }

    /// <summary>
    /// Mirrors each friend list entry into friendGameInfoList, so it must run after that list is
    /// filled. Both time fields are set 12 hours before now, and the mission value combines two
    /// random ranges.
    /// </summary>
    private static void LoadFriendGameInfo_test()
    {
        DateTime dt;
        TimeSpan ts = new TimeSpan(0, 0, 3600 * 12);
        FriendGameInfo temp = null;
        for (int i = 0; i < kakaoFriendList.m_list.Count; ++i)
        {
            temp = new FriendGameInfo();
            temp.m_lKakaoID = kakaoFriendList.m_list[i].m_lKakaoID;
            temp.m_lUserID = i + 1;
            temp.m_sName = kakaoFriendList.m_list[i].m_sName;
            temp.m_nStar = i * 10;
            temp.m_nRobotType = i % 9 + 1;
            temp.m_bInviteMsg = i % 2 == 0 ? false : true;
            temp.m_nClearMission = UnityEngine.Random.Range(1, 3) * 100 + UnityEngine.Random.Range(1, 15);
            temp.m_nMemoryCardType = 1001;
            temp.m_nMemoryCardLevel = 1;
            dt = GlobalObj.GetLocalTime();
            temp.m_dtUseTime = dt.Subtract(ts);
            dt = GlobalObj.GetLocalTime();
            temp.m_dtHeartTime = dt.Subtract(ts);
            friendGameInfoList.m_list.Add(temp);
        }
    }

    /// <summary>
    /// Creates one friend with a zero external ID and copies the same values into
    /// friendGameInfoList, so both lists describe that user.
    /// </summary>
    public static void LoadGameFriendInfo_test()
    {
        DateTime dt;
        TimeSpan ts = new TimeSpan(0, 0, 3600 * 12);
        GameFriendInfo tempGameFriend = null;
        FriendGameInfo tempFriend = null;
        for (int i = 0; i < 1; ++i)
        {
            tempGameFriend = new GameFriendInfo();
            tempGameFriend.m_lUserID = i + 10000001;
            tempGameFriend.m_sName = "Friend_" + tempGameFriend.m_lUserID;
            tempGameFriend.m_nStar = i * 10;
            tempGameFriend.m_nRobotType = i % 9 + 1;
            tempGameFriend.m_nClearMission = UnityEngine.Random.Range(1, 3) * 100 + UnityEngine.Random.Range(1, 15);
            tempGameFriend.m_nMemoryCardType = 4001 + i;
            tempGameFriend.m_nMemoryCardLevel = 1 + (i % 5);
            dt = GetLocalTime();
            tempGameFriend.m_dtUseTime = dt.Subtract(ts);
            dt = GetLocalTime();
            tempGameFriend.m_dtHeartTime = dt.Subtract(ts);
            tempGameFriend.m_bInviteMsg = false;
            gameFriendList.m_list.Add(tempGameFriend);

            tempFriend = new FriendGameInfo();
            tempFriend.m_lKakaoID = 0;
            tempFriend.m_lUserID = tempGameFriend.m_lUserID;
            tempFriend.m_sName = tempGameFriend.m_sName;
            tempFriend.m_nStar = tempGameFriend.m_nStar;
            tempFriend.m_nRobotType = tempGameFriend.m_nRobotType;
            tempFriend.m_bInviteMsg = tempGameFriend.m_bInviteMsg;
            tempFriend.m_nClearMission = tempGameFriend.m_nClearMission;
            tempFriend.m_nMemoryCardType = tempGameFriend.m_nMemoryCardType;
            tempFriend.m_nMemoryCardLevel = tempGameFriend.m_nMemoryCardLevel;
            tempFriend.m_dtUseTime = tempGameFriend.m_dtUseTime;
            tempFriend.m_dtHeartTime = tempGameFriend.m_dtHeartTime;
            friendGameInfoList.m_list.Add(tempFriend);
        }
    }

	/// <summary>
	/// Writes straight into m_rewardInfo[0], so this relies on EventQuestInfo's constructor
	/// providing that entry.
	/// </summary>
	private static void LoadEventQuestInfo_test()
    {
		EventQuestInfo eventQuest = null;
        for (int i = 0; i < 10; ++i)
        {
			eventQuest = new EventQuestInfo();
			eventQuest.m_nID = i;
			eventQuest.m_nType = i;
			eventQuest.m_sDesc = i.ToString();
			eventQuest.m_rewardInfo[0].m_nType = 8 + (i%3);
			eventQuest.m_rewardInfo[0].m_nValue = i;
            eventQuestInfoList.m_list.Add(eventQuest);
        }
    }

    //터치딜레이
    public static void TouchDelay()
    {
        // Blocks touch input for half a second through the main UI object.
        rockManUIMain.SetDisableTouchTime(0.5f);
    }
}
