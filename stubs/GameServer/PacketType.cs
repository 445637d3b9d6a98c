// Stand-in for the RockMan game server (TCP packets and its two web addresses): not the real server.
// Packet type numbers (the client's NetworkDef.HEADER) and the error codes it answers with (CommonDef.ERROR_CODE).
using System.Collections.Generic;

namespace GameServer
{
	public static class PacketType
	{
		public const ushort CG_GATE_INFO = 10000, CG_USER_LOGIN = 10001, CG_USER_LOGOUT = 10002, CG_USER_RECONNECT = 10003,
			CG_USER_NAME = 10004, CG_USER_DATA = 10005, CG_USER_MATCH = 10006, CG_USER_INFO = 10007, CG_USER_CHARGE = 10008,
			CG_USER_UPDATE = 10009, CG_BUY_ROBOT = 10010, CG_SEL_ROBOT = 10011, CG_CARD_LIST = 10012, CG_ADD_CARD = 10013,
			CG_DEL_CARD = 10014, CG_SEL_CARD = 10015, CG_BUY_CARD = 10016, CG_SELL_CARD = 10017, CG_UPGRADE_CARD = 10018,
			CG_COMBINE_CARD = 10019, CG_MISSION_LIST = 10020, CG_CHARGE_COIN = 10021, CG_ACHIEVE_QUEST = 10022,
			CG_DAILY_QUEST = 10023, CG_WEEK_QUEST = 10024, CG_EVENT_LIST = 10025, CG_CLEAR_EVENT = 10026,
			CG_FRIEND_LIST = 10027, CG_ADD_FRIEND = 10028, CG_DEL_FRIEND = 10029, CG_MEMO_LIST = 10030, CG_SEND_MEMO = 10031,
			CG_RECV_MEMO = 10032, CG_DEL_MEMO = 10033, CG_NOTIFICATION = 10034, CG_RECOMMEND_LIST = 10035,
			CG_GAME_NOTICE = 10036, CG_GAME_START = 10037, CG_GAME_RESULT = 10038, CG_REQ_ATTEND = 10039,
			CG_REG_REGID = 10040, CG_USER_RECEIVE = 10041, CG_USER_INVITE = 10042, CG_BROADCASTING = 10043,
			CG_ADMIN_NOTICE = 10044, CG_MEMBER_SECESSION = 10045, CG_EXP_CARD = 10046, CG_RANKING_LIST = 10047,
			CG_OPEN_MISSION = 10048, CG_SEND_ITEM = 10049, CG_RECV_ITEM = 10050, CG_LIVE_CHECK = 10051, CG_DEBUG_CMD = 10052,
			CB_RECEIPT_GOOGLE = 60000, CB_RECEIPT_APPLE = 60001, CB_RECEIPT_NAVER = 60002;

		static readonly Dictionary<int, string> s_names = new Dictionary<int, string>();

		static PacketType()
		{
			foreach (var f in typeof(PacketType).GetFields())
				if (f.IsLiteral) s_names[(ushort)f.GetValue(null)] = f.Name;
		}

		public static string Name(int type)
		{
			string n;
			return s_names.TryGetValue(type, out n) ? n : type.ToString();
		}
	}

	public static class ErrorCode
	{
		public const int EC_DBTASK_USENAME = 1006;		// name already in use: the client shows "nickname duplicate" for any CG_USER_NAME error
		public const int EC_DBTASK_USER = 1008;			// no such user
		public const int EC_DBTASK_MAXCARD = 1023;
		public const int EC_DBTASK_REQFRIEND = 1050;	// "already requested"
		public const int EC_DBTASK_GETMEMO = 1058;		// no such memo
		public const int EC_DBTASK_SENDDATE = 1060;		// a heart to that friend within 24 h
		public const int EC_DBTASK_LESSCASH = 1066;		// L-Cell
		public const int EC_DBTASK_LESSMONEY = 1067;	// R-Coin
		public const int EC_DBTASK_LESSCOIN = 1068;		// E-Can
		public const int EC_DBTASK_LESSPOINT = 1069;	// heart
		public const int EC_USER_NAME_NULL = 5004;
		public const int EC_ROBOT_NOT_FOUND = 5009;
		public const int EC_INVALID_ROBOT = 5010;
		public const int EC_CARD_NOT_FOUND = 5013;
		public const int EC_CARD_MAX_LEVEL = 5015;
		public const int EC_INVALID_ATTEND = 5016;
		public const int EC_SHOP_NOT_FOUND = 5019;
		public const int EC_INVALID_PRODUCT_ID = 5020;	// a shop row not sold by that request, or a price not paid in game money
		public const int EC_INVALID_QUEST = 5021;
		public const int EC_ISSET_ACHIEVE_QUEST = 5023;
		public const int EC_MISSION_NOT_FOUND = 5033;
		public const int EC_INVALID_LOGIN = 5042;
		public const int EC_VERIFY_RECEIPT = 6000;
	}
}
