//////////////////////////////////////////////////////////////////////
//	패킷 타입 : NetworkDef.HEADER 의 값
//	SendPacket( ushort ) 에는 상수 변환으로, m_recvFunc( Hashtable ) 에는 수신 타입( int )과 같은 키로 쓰인다.
public static class PacketInfo
{
	/// <summary>
	/// These are const ints rather than enum values, so they can be compared directly with the int
	/// type read off a received packet and used as case labels with no cast at each use.
	/// </summary>
	public const int CG_GATE_INFO         = (int)NetworkDef.HEADER.CG_GATE_INFO;
	/// <summary>
	/// Two short names here map to longer HEADER names: CG_LOGIN reads CG_USER_LOGIN, and CG_LOGOUT
	/// below reads CG_USER_LOGOUT; every other entry keeps its HEADER name unchanged.
	/// </summary>
	public const int CG_LOGIN             = (int)NetworkDef.HEADER.CG_USER_LOGIN;
	public const int CG_LOGOUT            = (int)NetworkDef.HEADER.CG_USER_LOGOUT;
	public const int CG_USER_RECONNECT    = (int)NetworkDef.HEADER.CG_USER_RECONNECT;
	public const int CG_USER_NAME         = (int)NetworkDef.HEADER.CG_USER_NAME;
	public const int CG_USER_DATA         = (int)NetworkDef.HEADER.CG_USER_DATA;
	public const int CG_USER_MATCH        = (int)NetworkDef.HEADER.CG_USER_MATCH;
	public const int CG_USER_INFO         = (int)NetworkDef.HEADER.CG_USER_INFO;
	public const int CG_USER_CHARGE       = (int)NetworkDef.HEADER.CG_USER_CHARGE;
	public const int CG_USER_UPDATE       = (int)NetworkDef.HEADER.CG_USER_UPDATE;
	public const int CG_BUY_ROBOT         = (int)NetworkDef.HEADER.CG_BUY_ROBOT;
	public const int CG_SEL_ROBOT         = (int)NetworkDef.HEADER.CG_SEL_ROBOT;
	/// <summary>
	/// As Hashtable keys these box to int, and a boxed int equals only another boxed int, so a
	/// lookup must use an int key, not a ushort or HEADER value with the same number.
	/// </summary>
	public const int CG_CARD_LIST         = (int)NetworkDef.HEADER.CG_CARD_LIST;
	public const int CG_ADD_CARD          = (int)NetworkDef.HEADER.CG_ADD_CARD;
	public const int CG_DEL_CARD          = (int)NetworkDef.HEADER.CG_DEL_CARD;
	public const int CG_SEL_CARD          = (int)NetworkDef.HEADER.CG_SEL_CARD;
	public const int CG_BUY_CARD          = (int)NetworkDef.HEADER.CG_BUY_CARD;
	public const int CG_SELL_CARD         = (int)NetworkDef.HEADER.CG_SELL_CARD;
	public const int CG_UPGRADE_CARD      = (int)NetworkDef.HEADER.CG_UPGRADE_CARD;
	public const int CG_COMBINE_CARD      = (int)NetworkDef.HEADER.CG_COMBINE_CARD;
	public const int CG_MISSION_LIST      = (int)NetworkDef.HEADER.CG_MISSION_LIST;
	public const int CG_CHARGE_COIN       = (int)NetworkDef.HEADER.CG_CHARGE_COIN;
	public const int CG_ACHIEVE_QUEST     = (int)NetworkDef.HEADER.CG_ACHIEVE_QUEST;
	public const int CG_DAILY_QUEST       = (int)NetworkDef.HEADER.CG_DAILY_QUEST;
	public const int CG_WEEK_QUEST        = (int)NetworkDef.HEADER.CG_WEEK_QUEST;
	public const int CG_EVENT_LIST        = (int)NetworkDef.HEADER.CG_EVENT_LIST;
	public const int CG_CLEAR_EVENT       = (int)NetworkDef.HEADER.CG_CLEAR_EVENT;
	public const int CG_FRIEND_LIST       = (int)NetworkDef.HEADER.CG_FRIEND_LIST;
	public const int CG_ADD_FRIEND        = (int)NetworkDef.HEADER.CG_ADD_FRIEND;
	public const int CG_DEL_FRIEND        = (int)NetworkDef.HEADER.CG_DEL_FRIEND;
	public const int CG_MEMO_LIST         = (int)NetworkDef.HEADER.CG_MEMO_LIST;
	public const int CG_SEND_MEMO         = (int)NetworkDef.HEADER.CG_SEND_MEMO;
	public const int CG_RECV_MEMO         = (int)NetworkDef.HEADER.CG_RECV_MEMO;
	public const int CG_DEL_MEMO          = (int)NetworkDef.HEADER.CG_DEL_MEMO;
	public const int CG_NOTIFICATION      = (int)NetworkDef.HEADER.CG_NOTIFICATION;
	public const int CG_RECOMMEND_LIST    = (int)NetworkDef.HEADER.CG_RECOMMEND_LIST;
	/// <summary>
	/// Passing one of these to SendPacket(ushort) relies on an implicit constant conversion, which
	/// the compiler accepts only when the value lies within 0 to 65535; a HEADER value outside that
	/// range would fail to compile at the call.
	/// </summary>
	public const int CG_GAME_START        = (int)NetworkDef.HEADER.CG_GAME_START;
	public const int CG_GAME_RESULT       = (int)NetworkDef.HEADER.CG_GAME_RESULT;
	public const int CG_REQ_ATTEND        = (int)NetworkDef.HEADER.CG_REQ_ATTEND;
	public const int CG_REG_REGID         = (int)NetworkDef.HEADER.CG_REG_REGID;
	public const int CG_USER_RECEIVE      = (int)NetworkDef.HEADER.CG_USER_RECEIVE;
	public const int CG_USER_INVITE       = (int)NetworkDef.HEADER.CG_USER_INVITE;
	public const int CG_BROADCASTING      = (int)NetworkDef.HEADER.CG_BROADCASTING;
	public const int CG_ADMIN_NOTICE      = (int)NetworkDef.HEADER.CG_ADMIN_NOTICE;
	public const int CG_MEMBER_SECESSION  = (int)NetworkDef.HEADER.CG_MEMBER_SECESSION;
	public const int CG_EXP_CARD          = (int)NetworkDef.HEADER.CG_EXP_CARD;
	public const int CG_RANKING_LIST      = (int)NetworkDef.HEADER.CG_RANKING_LIST;
	public const int CG_OPEN_MISSION      = (int)NetworkDef.HEADER.CG_OPEN_MISSION;
	public const int CG_SEND_ITEM         = (int)NetworkDef.HEADER.CG_SEND_ITEM;
	public const int CG_LIVE_CHECK        = (int)NetworkDef.HEADER.CG_LIVE_CHECK;
	public const int CG_DEBUG_CMD         = (int)NetworkDef.HEADER.CG_DEBUG_CMD;
	/// <summary>
	/// The three receipt headers use the same int pattern; the Google one goes with the purchase
	/// data and signature kept in GooglePurchaseInfo.
	/// </summary>
	public const int CB_RECEIPT_GOOGLE    = (int)NetworkDef.HEADER.CB_RECEIPT_GOOGLE;
	public const int CB_RECEIPT_APPLE     = (int)NetworkDef.HEADER.CB_RECEIPT_APPLE;
	/// <summary>
	/// Each line only reads a HEADER member, so a new packet type needs its HEADER member first.
	/// </summary>
	public const int CB_RECEIPT_NAVER     = (int)NetworkDef.HEADER.CB_RECEIPT_NAVER;
}
