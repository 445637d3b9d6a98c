/*
 * Numeric codes for the network layer live here, in two plain enums. HEADER gives one value per
 * message kind, grouped by numeric range. NET_DEFINE holds two size constants.
 */
using UnityEngine;

namespace NetworkDef
{
	//////////////////////////////////////////////////////////////////////
	//	PHP 헤더타입
	enum HEADER
	{
		/// <summary>
		/// The hex values equal the decimal numbers in the comments, so 0x2710 is 10000. From here
		/// on, each member with no initializer is one more than the member before it.
		/// </summary>
		CG_GATE_INFO		= 0x00002710,		//	10000
		CG_USER_LOGIN		= 0x00002711,		//	10001
		CG_USER_LOGOUT,							//	10002
		CG_USER_RECONNECT,						//	10003
		CG_USER_NAME,							//	10004
		CG_USER_DATA,							//	10005
		CG_USER_MATCH,							//	10006
		CG_USER_INFO,							//	10007
		CG_USER_CHARGE,							//	10008
		CG_USER_UPDATE,							//	10009
        
		CG_BUY_ROBOT,							//	10010
		CG_SEL_ROBOT,							//	10011
		CG_CARD_LIST,							//	10012
		CG_ADD_CARD,							//	10013
		CG_DEL_CARD,							//	10014
		CG_SEL_CARD,							//	10015
		CG_BUY_CARD,							//	10016
		CG_SELL_CARD,							//	10017
		CG_UPGRADE_CARD,						//	10018
		CG_COMBINE_CARD,						//	10019

		CG_MISSION_LIST,						//	10020
		CG_CHARGE_COIN,							//	10021

		//	퀘스트
		CG_ACHIEVE_QUEST,						//	10022
		CG_DAILY_QUEST,							//	10023
		CG_WEEK_QUEST,							//	10024
		CG_EVENT_LIST,							//	10025
		CG_CLEAR_EVENT,							//	10026

		//	커뮤니티
		CG_FRIEND_LIST,							//	10027
		CG_ADD_FRIEND,							//	10028
		CG_DEL_FRIEND,							//	10029
		CG_MEMO_LIST,							//	10030
		CG_SEND_MEMO,							//	10031
		CG_RECV_MEMO,							//	10032
		CG_DEL_MEMO,							//	10033
		CG_NOTIFICATION,						//	10034
		CG_RECOMMEND_LIST,						//	10035

		CG_GAME_NOTICE,							//	10036
		CG_GAME_START,							//	10037
		CG_GAME_RESULT,							//	10038
		CG_REQ_ATTEND,							//	10039
		CG_REG_REGID,							//	10040
		CG_USER_RECEIVE,						//	10041
		CG_USER_INVITE,							//	10042
		CG_BROADCASTING,						//	10043
		CG_ADMIN_NOTICE,						//	10044
		CG_MEMBER_SECESSION,					//	10045
		CG_EXP_CARD,							//	10046
		CG_RANKING_LIST,						//	10047
		CG_OPEN_MISSION,						//	10048
		CG_SEND_ITEM,							//	10049
		CG_RECV_ITEM,							//	10050
		CG_LIVE_CHECK,							//	10051 PHP -> CS
		/// <summary>
		/// This member is pinned at 10052, one past CG_LIVE_CHECK. If a member with no initializer
		/// is added anywhere above, CG_LIVE_CHECK also becomes 10052, and C# accepts the duplicate
		/// value without a warning.
		/// </summary>
		CG_DEBUG_CMD = 10052,

		//	SERVER_NOTICE	( 서버발 공지 )
		SN_LOGIN = 20000,
		SN_SHUTDOWN,							//	20001
		SN_REQ_LIVECHECK,						//	20002 CS -> PHP
		SN_RES_LIVECHECK,						//	20003

		//	GAME_GATE		( 게이트 서버간 통신 )
		GG_CREATE_USER = 30000,
		GG_DELETE_USER,							//	30001
		GG_UPDATE_USER,							//	30002
		GG_NOTIFICATION,						//	30003
		GG_BROADCASTING,					    //  30004
		GG_RECV_ITEM,							//	30005

		// CashBill 수신
		CB_RECEIPT_GOOGLE = 60000,				//	구글
		CB_RECEIPT_APPLE,						//	애플
		CB_RECEIPT_NAVER,						//	네이버
	};

	enum NET_DEFINE
	{
		/// <summary>
		/// These are enum members, not ints, so code that uses them as byte counts must cast them
		/// to int.
		/// </summary>
		MAX_HEADER_SIZE = 12,
		MAX_PACKET_SIZE = 8192,
	};
}
