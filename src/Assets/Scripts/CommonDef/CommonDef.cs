using UnityEngine;

namespace CommonDef
{
	///////////////////////////////////////////////////////////////////////////
	//	DB에 저장하는 옵션정보
	public enum EOptionType
	{
		eOT_None = 0,
		eOT_RecvMsg,
		eOT_ScreenOff,
		eOT_Vibration,
		eOT_BackgroundMusic,
		eOT_Sound,
		eOT_Control,
		eOT_HudPosition,
		eOT_GameVersion,
        eOT_KakaoUserID,
    };

	///////////////////////////////////////////////////////////////////////////
	//	각종 패널의 act타입
	public enum EPanelActType
	{
		ePAT_None = 0,
		ePAT_FadeIn,
		ePAT_FadeOut,
		ePAT_PopupFadeIn,
		ePAT_PopupFadeOut,
	};

	//	각종 패널의 cmd 상태
	public enum EPanelCmdState
	{
		ePCS_None = 0,
		ePCS_Processing,
		ePCS_Done
	};

	//	각종 패널의 명령 타입
	public enum EPanelCmdType
	{
		ePCT_None = 0,
		ePCT_Enable,
		ePCT_Disable,
		ePCT_AnimationFadeIn,
		ePCT_AnimationFadeOut,
		ePCT_Delay,
		ePCT_Event,
		ePCT_Param
	};

	//	각종 패널의 이벤트
	public enum EPanelEvent
	{
		ePE_None = 0,
		ePE_OnPanelEnable,
		ePE_OnPanelDisable,
	};

	//	각종 패널의 ID
	public enum EPanelID
	{
		ePID_None = 0,
		ePID_Logo,
		ePID_Title,
		ePID_Mission,				//!< 미션맵
		ePID_Loading,				//!< 로칼 로딩패널
		ePID_InGameLoading,			//!< 인게임 로딩 패널 : 개별 로딩 출력
		ePID_GameState,
		ePID_Result,
		ePID_UpMenu,
		ePID_ItemShop,
		ePID_CharShop,
		ePID_State,
		ePID_DownMenu,
		ePID_Friend,
		ePID_MemoryShop,
		ePID_Option,
		ePID_Record,
		ePID_ProgressDlg,
		ePID_Direction,				//!< 미션맵 방향 전환
		ePID_Gold,					//!< 머니 교환소
		ePID_Gem,					//!< 젬스톤 교환소
		ePID_MainFrame,
		ePID_MsgDepository,
		ePID_Ready,
		ePID_InfoDlg,
		ePID_Cheat,
		ePID_MemoryCardInfo,
		ePID_CreateUserName,
		ePID_Notice,
		ePID_FriendInfo,
		ePID_FriendInfoMenu,
		ePID_Quest,
		ePID_Pause,
		ePID_Event,
		ePID_Prologue,
		ePID_Attendance,
		ePID_ConditionPolicy,
		ePID_MyInfo,
		ePID_Broadcast,
		ePID_WebView,
		ePID_Rank,
		ePID_Tutorial,

		ePID_Cnt,
		ePID_ePanelIDCount = ePID_Cnt,
		ePID_MainMap = ePID_Mission,		//!< 미션맵
	};

	///////////////////////////////////////////////////////////////////////////
	//	인증 타입
	public enum EPlatformType
	{
		ePT_None = 0,
		ePT_Google,
		ePT_Apple,
		ePT_Kakao,
		ePT_Naver,
		ePT_Device,
		ePT_Android = ePT_Google,		//!< 안드로이드 OS
	};

	///////////////////////////////////////////////////////////////////////////
	//  가격 타입
	public enum EPriceType
	{
		ePT_None = 0,
		ePT_LCell,
		ePT_RCoin,
		ePT_Heart,
		ePT_Cash,
		ePT_ECan,
		ePT_MemoryCardRandom,
		ePT_MemoryCardFixed,
		ePT_MemoryCardTicket
	};

	///////////////////////////////////////////////////////////////////////////
	//  퀘스트 카테고리
	public enum EQuestCategory
	{
		eQC_None = 0,
		eQC_Achievement,				//!< 업적 퀘스트
		eQC_Today,						//!< 일일 퀘스트
		eQC_Week,						//!< 주간 퀘스트
		eQC_Event,						//!< 이벤트 퀘스트
	};

	///////////////////////////////////////////////////////////////////////////
	//	서버에서 내려오는 에러코드
	//	서버쪽에서 내려오는 값과 매칭시켜줘야 한다.
	enum ERROR_CODE
	{
		EC_SUCC			= 0,
		EC_FAIL			= 1,

		EC_DBTASK_DISCONNECT	= 1000,

		EC_DBTASK_CONFIG,
		EC_DBTASK_SERVERSTATE,
		EC_DBTASK_GATEINFO,

		EC_DBTASK_AUTHKEY,
		EC_DBTASK_LOGIN,
		EC_DBTASK_USENAME,
		EC_DBTASK_USERNAME,
		EC_DBTASK_USER,
		EC_DBTASK_USERLIST,
		EC_DBTASK_USERRECORD,

		EC_DBTASK_CHARGE,	
		EC_DBTASK_RECVCASH,
		EC_DBTASK_RECVMONEY,
		EC_DBTASK_RECVPOINT,
		EC_DBTASK_GETPURCHASE,
		EC_DBTASK_KAKAOLIST,

		EC_DBTASK_COMMUNITY,

		EC_DBTASK_MISSION,
		EC_DBTASK_MISSIONLIST,
		EC_DBTASK_OPENMISSION,

		EC_DBTASK_BUYROBOT,
		EC_DBTASK_SELROBOT,
		EC_DBTASK_MAXCARD,
		EC_DBTASK_ADDCARD,
		EC_DBTASK_DELCARD,
		EC_DBTASK_SETCARD,
		EC_DBTASK_BUYCARD,
		EC_DBTASK_SELLCARD,
		EC_DBTASK_CARDLIST,
		EC_DBTASK_GETCARD,
		EC_DBTASK_UPGRADECARD,
		EC_DBTASK_COMBINECARD,

		EC_DBTASK_CHARGECOIN,

		EC_DBTASK_ATTENDLIST,
		EC_DBTASK_ATTEND,
		EC_DBTASK_RECEIVE,
		EC_DBTASK_INVITE,

		EC_DBTASK_ACHIEVEQUEST,
		EC_DBTASK_GETDAILYQUEST,
		EC_DBTASK_UPDATEDAILYQUEST,
		EC_DBTASK_DAILYQUEST,
		EC_DBTASK_GETWEEKQUEST,
		EC_DBTASK_UPDATEWEEKQUEST,
		EC_DBTASK_WEEKQUEST,
		EC_DBTASK_EVENTLIST,
		EC_DBTASK_GETEVENT,
		EC_DBTASK_UPDATEEVENT,
		EC_DBTASK_CLEAREVENT,

		EC_DBTASK_ADDFRIEND,
		EC_DBTASK_REQFRIEND,
		EC_DBTASK_MAXFRIEND,
		EC_DBTASK_DELFRIEND,
		EC_DBTASK_USEFRIEND,
		EC_DBTASK_FRIENDLIST,

		EC_DBTASK_MAXMEMO,
		EC_DBTASK_ADDMEMO,
		EC_DBTASK_DELMEMO,
		EC_DBTASK_GETMEMO,
		EC_DBTASK_MEMOLIST,
		EC_DBTASK_SENDDATE,

		EC_DBTASK_RECOMMEND,

		EC_DBTASK_GAMESTART,
		EC_DBTASK_GAMERESULT,
		EC_DBTASK_GAMEFAILED,

		EC_DBTASK_REWARDCARD,
		EC_DBTASK_LESSCASH,
		EC_DBTASK_LESSMONEY,
		EC_DBTASK_LESSCOIN,
		EC_DBTASK_LESSPOINT,
		EC_DBTASK_LESSITEM,

		EC_DBTASK_NOTICE,		
		EC_DBTASK_SECESSION,
		EC_DBTASK_RANKING,
		EC_DBTASK_RECVCOIN,

		EC_DBTASK_EXPCARD,
		EC_DBTASK_CHEATCARD,
		EC_DBTASK_FINDCARD,
		EC_DBTASK_BLOCK,
		EC_DBTASK_ISFRIEND,
        
		//	각종 유지 DB 정보...
		EC_DBTASK_ADDPURCHASE	= 2000,
		EC_DBTASK_COMPLETEDPURCHASE,
		
		EC_DBTASK_REGID			= 3000,

		EC_DBTASK_MONEY_LOG		= 4000,
		EC_DBTASK_CARD_LOG,

		EC_SERVER_INSPECT		= 5000,
		EC_INVALID_PLATFORM,			//	잘못된 스마트폰의 운영체제
		EC_INVALID_VERSION,				//	잘못 된 클라이언트 버젼
		EC_INVALID_STATUS,				//	잘못된 상태 값
		EC_USER_NAME_NULL,				//	유저의 닉네임이 정해지지 않음
		EC_MAXIMUM_COIN,				//	열쇠의 최대갯수 도달
		EC_INVALID_CATEGORY_TYPE,		//	유효하지 않은 카테고리 타입
		EC_INVALID_FRIEND_TYPE,			//	유효하지 않은 친구 타입
		EC_INVALID_MEMO_TYPE,			//	유효하지 않은 메모 타입
		EC_ROBOT_NOT_FOUND,				//	설정 파일에 로봇이 존재하지 않음
		EC_INVALID_ROBOT,				//	유효하지 않은 로봇
		EC_REWARD_NOT_FOUND,			//	보상 정보가 존재하지 않음
		EC_INVALID_CARD,				//	유효하지 않은 카드
		EC_CARD_NOT_FOUND,				//	카드가 존재하지 않음
		EC_CARD_GRADE_NOT_SAME,			//	카드의 레벨이 일치하지 않음
		EC_CARD_MAX_LEVEL,				//	카드의 레벨이 최대 레벨에 도달함
		EC_INVALID_ATTEND,				//	유효하지 않은 출입정보
		EC_ATTEND_NOT_FOUND,			//	출입정보가 존재하지 않음
		EC_ITEM_NOT_FOUND,				//	아이템이 존재하지 않음
		EC_SHOP_NOT_FOUND,				//	상점아이템 정보가 없음
		EC_INVALID_PRODUCT_ID,			//	유효하지 않은 상품정보
		EC_INVALID_QUEST,				//	유효하지 않은 퀘스트 정보
		EC_ACHIEVE_NOT_FOUND,			//	퀘스트 정보가 유효하지 않음
		EC_ISSET_ACHIEVE_QUEST,			//	이미 설정된 퀘스트
		EC_ISSET_ACHIEVE_QUEST_PREV,	//	이전의 업적이 설정 값을 새로 셋팅함
		EC_DAILY_RESET_TIME,			//	일일 퀘스트 정보 리셋 타임 경과
		EC_DAILY_NOT_FOUND,				//	일일 퀘스트 정보가 존재하지 않음
		EC_ISSET_DAILY_QUEST,			//	일일 퀘스트가 이미 설정되어 있음
		EC_WEEK_RESET_TIME,				//	주간 퀘스트 정보 리셋 타임 경과
		EC_WEEK_NOT_FOUND,				//	주간 퀘스트 정보가 존재하지 않음
		EC_ISSET_WEEK_QUEST,			//	주간 퀘스트가 이미 설정되어 있음
		EC_EVENT_NOT_FOUND,				//	이벤트 퀘스트 정보가 존재하지 않음
		EC_ISSET_EVENT,					//	이벤트 퀘스트가 이미 설정되어 있음
		EC_MISSION_NOT_FOUND,			//	미션 정보가 존재하지 않음
		EC_NO_NEXT_MISSION,				//	해당 월드에 더이상 해금할 미션이 존재하지 않음
		EC_INVALID_MISSION,				//	유효하지 않은 미션
		EC_GAME_STARTED,				//	이미 게임 시작
		EC_NO_COIN,						//	코인이 없음
		EC_SHORT_MONEY,					//	소지금이 부족함
		EC_INVALID_PLAY_ID,				//	출입정보가 유효하지 않음
		EC_LESS_CARD,					//	유저가 사용하는 카드의 갯수가 3장 미만임
		EC_INVALID_AUTHKEY,				//	유효하지 않은 인증
		EC_INVALID_LOGIN,				//	로그인 정보가 유효하지 않음
		EC_ACHIEVE_FAIL,				//	업적 셋팅이 실패함
		EC_QUEST_FAIL,					//	퀘스트 셋팅 실패
		EC_VERIFY_RECEIPT		= 6000,	//	영수증 검증 실패

		//	결제대행업체에서 내려오는 에러 코드
		EC_PAYMENTS_KAKAO		= 6001,
	};

	///////////////////////////////////////////////////////////////////////////
	//	서브미션의 보상 타입
	public enum ESubMissionRewardType
	{
		eSRT_None = 0,
	};

	///////////////////////////////////////////////////////////////////////////
	//	서브미션 타입
	public enum ESubMissionType
	{
		eSMT_None = 0,
		eSMT_Timer,					//!< 타이머 서브미션
		eSMT_FireAction,			//!< 발사액션 서브미션
		eSMT_LastHP,				//!< 마지막HP 서브미션
		eSMT_KillEnemy,				//!< 적 죽이기 서브미션
		eSMT_GetRCoin,				//!< 알씨 획득 서브미션
		eSMT_BumpObstacle,			//!< 장애물 충돌 서브미션
		eSMT_Jump,					//!< 2단 혹은 3단 점프 서브미션
		eSMT_UseCharacter,			//!< 특정 캐릭터 사용 서브미션
	};

	//	유저 상태
	public enum EUIState
	{
		eUIS_None = 0,
		eNotSet = eUIS_None,
		eUIS_Logo,
		eUIS_Prologue,
		eUIS_Title,
		eUIS_Home,
		eUIS_Loading,
		eUIS_InGameLoading,
		eUIS_InGameHUD,
		eUIS_Result
	};

	///////////////////////////////////////////////////////////////////////////
	//	OnShowProgress에 공통으로 전달되는 함수
	public delegate void ProgressDlgCallback();

	///////////////////////////////////////////////////////////////////////////
	//	유저 ID 타입
	public enum EUserIDType
	{
		eUT_Game = 1,				//	게임 계정
		eUT_Kakao,					//	카카오톡 계정
	}

	///////////////////////////////////////////////////////////////////////////
	//	메모타입
	public enum MEMO_TYPE
	{
		MT_NONE = 0,
		MT_MEMO,
		MT_NOTICE,
		MT_EVENT,

		MT_SEND_POINT,		//	우정포인트 보내기
		MT_INVITE,			//	게임 초대합니다

		MT_PRESENT,
	
		MT_REQ_FRIEND,
		MT_ADD_FRIEND,
		MT_DEL_FRIEND,

		MT_EVENT_CARD,
		MT_EVENT_CASH,
		MT_EVENT_MONEY,
		MT_EVENT_POINT,

		MT_SCR_CARD,
		MT_SCR_CASH,
		MT_SCR_MONEY,
		MT_SCR_POINT,
		MT_EVENT_COIN,
		MT_TOTAL
	};

	///////////////////////////////////////////////////////////////////////////
	//	퀘스트 ID
	enum QUEST_ID
	{
		QUEST_ID_NONE = 0,		//	CQuestIDSheet에서 0번째 0으로 됨 ==> 쓰레기 파일이므로 필요없음

		QUEST_ID_PLAYCOUNT,		//	일일 미션 --> 플레이 횟수
		QUEST_ID_ZONEMASTER,	//	지역별 정복자

		QUEST_ID_CASHACQUIRE,	//	불멸의 부자 --> 젬스톤 획득
		QUEST_ID_CASHCONSUME,	//	한방에 한뭉텅이 --> 젬스톤 소비
		QUEST_ID_MONEYACQUIRE,	//	금고를 털어라 --> 머니 획득 횟수
		QUEST_ID_MONEYCONSUME,	//	주식 대박! --> 머니 소비 횟수
		
		QUEST_ID_PLAYROCKMAN,	//	     끝없는 전쟁 --> 록맨 사용
		QUEST_ID_PLAYBOMBMAN,	//	끝장 씨름 대회 --> 봄맨 사용
		QUEST_ID_PLAYGUTSMAN,	//	마음대로 쏟아라 --> 갓츠맨 사용
		QUEST_ID_PLAYFIREMAN,	//	되돌아온 얼음여왕 --> 파이어맨 사용
		QUEST_ID_PLAYELECMAN,	//	역습의 기회 --> 엘렉맨 사용
		QUEST_ID_PLAYICEMAN,	//	끝없는 강하 경쟁 --> 아이스맨 사용
		QUEST_ID_PLAYCUTMAN,	//	보스의 역습 --> 컷맨 사용
		QUEST_ID_PLAYTIMEMAN,	//	잃어버린 조각을 찾아라 --> 타임맨 사용
		QUEST_ID_PLAYOILMAN,	//	최고의 수호자 --> 오일맨 사용

		QUEST_ID_CARDEXP,		//	초보수집가 --> 경험치 획득 횟수
		QUEST_ID_CARDGRADE_1,	//	나는야 아이템 컬렉터 --> 1등급 랜덤 카드 획득
		QUEST_ID_CARDGRADE_2,	//	단단한 컬렉션 --> 2등급 랜덤 카드 획득
		QUEST_ID_CARDGRADE_3,	//	화려한 수집 보존력 --> 3등급 랜덤 카드 획득
		QUEST_ID_CARDGRADE_4,	//	수집품을 찾아라 --> 4등급 랜덤 카드 획득
		QUEST_ID_CARDGRADE_5,	//	아이템 사냥꾼 --> 5등급 랜덤 카드 획득
		QUEST_ID_CARDUPGRADE,	//	빛나는 강화 도전 --> 카드 강화 횟수
		QUEST_ID_CARDUPGRADE_SUCC,	//	강화꾼 --> 강화 성공
		QUEST_ID_CARDCOMBINE,	//	합성! --> 카드 합성 횟수

		QUEST_ID_KILLENEMY,		//	짜임새 있는 파괴 장인 --> 하급 몬스터 처치
		QUEST_ID_KILLBOSS,		//	완성된 학살자 --> 보스 몬스터 처치
		QUEST_ID_USEATTR,		//	정령 사용하는 사용자 --> 정령 사용 횟수

		QUEST_ID_USESKILL,		//	스킬 달인 --> 스킬 사용 횟수

		QUEST_ID_RECVHELP,		//	어려운 사정이 있었군요 --> 도움 보내기 횟수
		QUEST_ID_SENDPOINT,		//	힘든 사정이 있었군요 --> 도움 주기 횟수

		QUEST_ID_CARDACQUIRE,	//	추가 퀘스트 --> 카드 획득 횟수

		QUEST_ID_TOTAL,			//	추가 옵션
	};

	///////////////////////////////////////////////////////////////////////////
	//	로봇 타입
	enum ROBOT_TYPE
	{
		RT_ROCKMAN = 0,
		RT_BOMBMAN,
		RT_GUTSMAN,
		RT_FIREMAN,
		RT_ELECMAN,
		RT_ICEMAN,
		RT_CUTMAN,
		RT_TIMEMAN,
		RT_OILMAN,
		RT_TOTAL
	};

	///////////////////////////////////////////////////////////////////////////
	//	스테이지 타입
	enum STAGE_TYPE
	{
		ST_NONE = 0,
		ST_BOSS,
		ST_WOOD,
		ST_TOTAL
	};

	///////////////////////////////////////////////////////////////////////////
	//	로그인 상태 (진행 순서대로 : NetworkBridge.Disconnect 에서 > eLS_GetUserInfo 비교)
	public enum ELoginState
	{
		eLS_None = 0,
		eLS_GetGateInfo,
		eLS_InitPlatform,
		eLS_GetGoogleUserInfo,
		eLS_LoginGoogle,
		eLS_GetUserInfoForPlatform,
		eLS_GetFriendInfoForPlatform,
		eLS_LoginForPlatform,
		eLS_WaitTouch,
		eLS_ConnectGameServer,
		eLS_GetGateInfoFromServer,
		eLS_PatchAssetBundle,
		eLS_ApplyAssetBundle,
		eLS_Login,
		eLS_CreateUserName,
		eLS_GetUserInfo,
		eLS_RegisterPushID,
		eLS_Completed,
	};

	///////////////////////////////////////////////////////////////////////////
	//	구매(보상) 타입 : EPriceType 과 같은 값
	public enum EBuyType
	{
		eBT_LCell = 1,
		eBT_RCoin,
		eBT_Heart,
		eBT_ECan = 5,
		eBT_MemoryCardRandom,
		eBT_MemoryCardFixed,
		eBT_MemoryCardTicket,
		eBT_Exp,
	};

	///////////////////////////////////////////////////////////////////////////
	//	정보 다이얼로그 타입
	public enum EInfoDlgType
	{
		eIDT_Text = 0,
		eIDT_IconText,
		eIDT_SpinIconText,
		eIDT_Reward,
		eIDT_UpgradeSuccess,
		eIDT_UpgradeFailure,
		eIDT_DynamicText,
		eIDT_UpgradeExp,
	};

	///////////////////////////////////////////////////////////////////////////
	//	친구 목록 타입
	public enum EFriendType
	{
		eFT_Kakao = 1,
		eFT_InviteKakao,
		eFT_Game,
		eFT_Find,
	};

	///////////////////////////////////////////////////////////////////////////
	//	로봇, 카드 선택 카테고리 (1 : 내로봇,  2 : 파트너 로봇)
	public enum CATEGORY_TYPE
	{
		GT_MAIN = 1,
		GT_PART,
	};

	///////////////////////////////////////////////////////////////////////////
	//	이벤트 퀘스트 조건 타입 (EventQuestInfo.m_nType)
	public enum EQuestConditionType
	{
		ePlayMissionParam = 4,		//!< 이벤트 미션 플레이 : m_nConditionParam 이 미션 ID
	};

	///////////////////////////////////////////////////////////////////////////
	//	EVENT_UISTATE 로 전달되는 UI 상태 (EUIState 값)
	public enum EScriptUIState
	{
		eSUS_Town = EUIState.eUIS_Home,
	};

	///////////////////////////////////////////////////////////////////////////
	//	HUD 키 (비트 플래그)
	public enum EHudKey
	{
		eHK_LeftArrow		= 0x0001,
		eHK_RightArrow		= 0x0002,
		eHK_Jump			= 0x0004,
		eHK_DownArrow		= 0x0008,
		eHK_Click			= 0x0010,
		eHK_AttrAction		= 0x0020,
		eHK_FireMyCard		= 0x0040,
		eHK_FireMyCard02	= 0x0080,
		eHK_FireFriendCard	= 0x0100,
	};

	///////////////////////////////////////////////////////////////////////////
	//	메모리카드 스킬 타입 (MemoryCardInfo 테이블의 스킬 ID)
	//	1 ~ 50 : 캐릭터 카드 스킬 (Character.CardSkill), 51 : Character.ADDHP_SKILL
	//	100 ~ : 플레이어 액션 (Player), 151 ~ : 드랍/액션 (GameManager)
	public enum EMemoryCardSkillType
	{
		eMST_EnergeRecovery = 1,
		eMST_Shield,
		eMST_MoveSpeedUp,
		eMST_AttackUp,
		eMST_JumpBooster,
		eMST_Invincible,
		eMST_EnemyKill,
		eMST_EnemyCoin,
		eMST_CoinMagnet,
		eMST_StopTime,
		eMST_InvincibleDash,
		eMST_Friend,
		eMST_AttackUp40,
		eMST_AttackUp60,

		eMST_EnergeRecoveryRate = 51,

		eMST_OneKill = 100,
		eMST_DashBooster,

		eMST_ItemDropRate = 151,
		eMST_ActionItemDropRate,
		eMST_HPItemDropRate,
		eMST_ActionEnergeUpRate,
	};

	///////////////////////////////////////////////////////////////////////////
	//	대화창 캐릭터 이미지
	public enum ECharacterImage
	{
		eCI_None = 0,
		eCI_DrRight,
		eCI_RollChan,
	};

	//	대화창 캐릭터 이미지 위치
	public enum ECharacterImagePosition
	{
		ePP_None = 0,
		ePP_Left,
		ePP_Right,
	};
}