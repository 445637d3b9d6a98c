// Stand-in for the RockMan game server (TCP packets and its two web addresses): not the real server.
// One handler per request type: reads the request in the client's send_* layout, changes the sender's record, and
// answers in the layout the client's recv_* reads (result 0 first). Prices and rewards come from the tables.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public partial class Server
	{
		// Buy and reward types (CommonDef.EPriceType / EBuyType).
		const int LCELL = 1, RCOIN = 2, HEART = 3, CASH = 4, ECAN = 5, CARD_RANDOM = 6, CARD_FIXED = 7, CARD_TICKET = 8;
		const int MAX_ECAN = 5, ECAN_SECONDS = 600;

		void Handle(Session s, ushort type, byte[] body)
		{
			PacketReader r = new PacketReader(body);
			UserRecord u = s.User;
			switch (type)
			{
				case PacketType.CG_GATE_INFO: GateInfo(s, r); return;
				case PacketType.CG_USER_LOGIN: Login(s, r, type); return;
				case PacketType.CG_USER_RECONNECT: Login(s, r, type); return;
				case PacketType.CB_RECEIPT_GOOGLE: Answer(s, type, ErrorCode.EC_VERIFY_RECEIPT); return;	// billing: every receipt is refused
				case PacketType.CG_LIVE_CHECK: Answer(s, type, 0); return;
				case PacketType.CG_USER_LOGOUT: Answer(s, type, 0); return;
			}
			if (u == null)
			{
				Answer(s, type, ErrorCode.EC_INVALID_LOGIN);
				return;
			}
			int[] before = QuestCounters(u);
			switch (type)
			{
				case PacketType.CG_USER_NAME: UserName(s, u, r); break;
				case PacketType.CG_USER_DATA: UserData(s, u); break;
				case PacketType.CG_USER_MATCH: Send(s, type, Ok().Int32(0)); break;		// no Kakao ids here
				case PacketType.CG_USER_UPDATE: UserUpdate(s, u, r); break;
				case PacketType.CG_USER_INFO: UserInfo(s, u, r); break;
				case PacketType.CG_USER_CHARGE: UserCharge(s, u, r); break;
				case PacketType.CG_BUY_ROBOT: BuyRobot(s, u, r); break;
				case PacketType.CG_SEL_ROBOT: SelRobot(s, u, r); break;
				case PacketType.CG_SEL_CARD: SelCard(s, u, r); break;
				case PacketType.CG_BUY_CARD: BuyCard(s, u, r); break;
				case PacketType.CG_SELL_CARD: SellCard(s, u, r); break;
				case PacketType.CG_UPGRADE_CARD: UpgradeCard(s, u, r); break;
				case PacketType.CG_COMBINE_CARD: CombineCard(s, u, r); break;
				case PacketType.CG_CHARGE_COIN: ChargeCoin(s, u); break;
				case PacketType.CG_ACHIEVE_QUEST: Quest(s, u, r, type, Tables.Quests, null, null); break;
				case PacketType.CG_DAILY_QUEST: Quest(s, u, r, type, Tables.DailyQuests, u.DailyTime, u.DailyValue); break;
				case PacketType.CG_WEEK_QUEST: Quest(s, u, r, type, Tables.WeekQuests, u.WeekTime, u.WeekValue); break;
				case PacketType.CG_EVENT_LIST: Send(s, type, EventList()); break;
				case PacketType.CG_CLEAR_EVENT: UserRecord.SetBit(u.EventFlag, r.Int32()); Answer(s, type, 0); break;
				case PacketType.CG_FRIEND_LIST: Send(s, type, FriendList(u)); break;
				case PacketType.CG_ADD_FRIEND: AddFriend(s, u, r); break;
				case PacketType.CG_DEL_FRIEND: DelFriend(s, u, r); break;
				case PacketType.CG_MEMO_LIST: MemoList(s, u, r); break;
				case PacketType.CG_SEND_MEMO: SendMemo(s, u, r); break;
				case PacketType.CG_RECV_MEMO: RecvMemo(s, u, r); break;
				case PacketType.CG_DEL_MEMO: { long id = r.Int64(); u.Memos.RemoveAll(m => m.Id == id); Answer(s, type, 0); break; }
				case PacketType.CG_RECOMMEND_LIST: Recommend(s, u); break;
				case PacketType.CG_GAME_START: GameStart(s, u, r); break;
				case PacketType.CG_GAME_RESULT: GameResult(s, u, r); break;
				case PacketType.CG_REQ_ATTEND: Attend(s, u); break;
				case PacketType.CG_REG_REGID: Answer(s, type, 0); break;
				case PacketType.CG_USER_RECEIVE: u.InviteMsg = r.Bool(); Answer(s, type, 0); break;
				case PacketType.CG_MEMBER_SECESSION: Store.Remove(u); s.User = null; Answer(s, type, 0); break;
				case PacketType.CG_EXP_CARD: ExpCard(s, u, r); break;
				case PacketType.CG_RANKING_LIST: Ranking(s, u, r); break;
				case PacketType.CG_OPEN_MISSION: OpenMission(s, u, r); break;
				case PacketType.CG_DEBUG_CMD: Answer(s, type, 0); break;
				default: Log("no handler for " + PacketType.Name(type)); break;
			}
			CountQuests(u, before);
		}

		#region Helpers
		static PacketWriter Ok() { return new PacketWriter().Int32(0); }
		void Answer(Session s, ushort type, int result) { Send(s, type, new PacketWriter().Int32(result)); }
		static int Now() { return RecordStore.Now(); }

		// Takes a price (the quests' L-cell and R-coin use counts only what the client reports: card draws, upgrades,
		// experience); 0, the error code for "not enough", or for a price not paid here (cash goes through a receipt).
		static int Pay(UserRecord u, int priceType, int price)
		{
			price = Math.Max(0, price);
			switch (priceType)
			{
				case LCELL: if (u.LCell < price) return ErrorCode.EC_DBTASK_LESSCASH; u.LCell -= price; return 0;
				case RCOIN: if (u.RCoin < price) return ErrorCode.EC_DBTASK_LESSMONEY; u.RCoin -= price; return 0;
				case HEART: if (u.Heart < price) return ErrorCode.EC_DBTASK_LESSPOINT; u.Heart -= price; return 0;
				case ECAN: if (u.ECan < price) return ErrorCode.EC_DBTASK_LESSCOIN; u.ECan -= price; return 0;
				default: return ErrorCode.EC_INVALID_PRODUCT_ID;
			}
		}

		// Gives a reward of a buy type; a card reward returns the new card.
		Card Grant(UserRecord u, int buyType, int value)
		{
			switch (buyType)
			{
				case LCELL: u.LCell += value; u.LCellAcq += value; return null;
				case RCOIN: u.RCoin += value; u.RCoinAcq += value; return null;
				case HEART: u.Heart += value; return null;
				case ECAN: u.ECan += value; return null;
				case CARD_RANDOM: return Store.NewCard(u, RandomCardType(value), Tables);
				case CARD_FIXED: return Store.NewCard(u, FixedCardType(value), Tables);
				case CARD_TICKET: u.Tickets[0] += value; return null;
				default: return null;
			}
		}

		// A card type from MemoryCardInfo: of that grade when the table has one, else any.
		int RandomCardType(int grade)
		{
			List<CardRow> rows = Tables.Cards.Where(c => c.Grade == grade).ToList();
			if (rows.Count == 0) rows = Tables.Cards;
			if (rows.Count == 0) return 1;
			return rows[Store.Random.Next(rows.Count)].Type;
		}

		// A fixed card reward names a card type (MemoryCardInfo col 2), or else a card id (col 0).
		int FixedCardType(int value)
		{
			if (Tables.CardByType(value) != null) return value;
			CardRow row = Tables.Cards.Find(c => c.Id == value);
			return row != null ? row.Type : value;
		}

		void RemoveCard(UserRecord u, long id)
		{
			u.Cards.RemoveAll(c => c.Id == id);
			if (u.MyCardId == id) u.MyCardId = 0;
			if (u.PartnerCardId == id) u.PartnerCardId = 0;
		}

		int FixedExp(Card c)
		{
			CardRow row = Tables.CardByType(c.Type);
			return row == null ? 0 : row.MaxExp * c.Level;
		}

		// The fields one friend row carries (CG_FRIEND_LIST / CG_USER_UPDATE), as seen by <me>.
		static PacketWriter FriendFields(PacketWriter w, UserRecord me, UserRecord f)
		{
			FriendLink link = me.FindFriend(f.UserId);
			Card card = f.MyCard;
			return w.Int64(f.UserId).Str(f.Name).Int32(f.Star).Byte(f.MyRobot).Bool(f.InviteMsg).Int32(f.ClearMission)
				.Int32(card != null ? card.Type : 0).Int32(card != null ? card.Level : 0)
				.Time(link != null ? link.UseTime : 0).Time(link != null ? link.HeartTime : 0);
		}

		PacketWriter CardList(int listType, UserRecord u)
		{
			PacketWriter w = Ok().Int32(listType).Int32(u.Cards.Count);
			foreach (Card c in u.Cards) w.Card(c);
			return w;
		}

		static PacketWriter MissionList(UserRecord u)
		{
			PacketWriter w = Ok().Int32(u.Missions.Count);
			foreach (MissionResult m in u.Missions) w.Int32(m.Id).Int32(m.BestScore).Int32(m.BestRate).Byte(m.Flags);
			return w;
		}

		// One attendance event (type 1) and the boss mission 10101's event (type 4, EQuestConditionType.ePlayMissionParam:
		// the mission shows in world 1 with its rank button), running from yesterday for 30 days.
		static PacketWriter EventList()
		{
			int now = Now();
			return Ok().Int32(2)
				.Int32(1).Int32(1).Str("Attendance").Str("Log in every day").Byte(0)
				.Time(now - 86400).Time(now + 30 * 86400).Int32(0).Int32(24).Int32(0).Int32(0)
				.Int32(0).Int32(0).Int32(0).Int32(0)
				.Int32(2).Int32(4).Str("Boss mission").Str("Boss mission ranking").Byte(0)
				.Time(now - 86400).Time(now + 30 * 86400).Int32(0).Int32(24).Int32(0).Int32(10101)
				.Int32(0).Int32(0).Int32(0).Int32(0);
		}

		void Push(UserRecord to, ushort type, PacketWriter w)
		{
			Session other = FindSession(to);
			if (other != null) Send(other, type, w);
		}

		// CG_BROADCASTING to every logged-in player: who got which card and how (BroadcastInfo.EType: 1 reward of a mission,
		// quest or attendance, 2 combine, 3 ticket).
		void Broadcast(int how, UserRecord u, Card card)
		{
			if (card == null) return;
			List<Session> all;
			lock (m_sessions) all = m_sessions.Where(x => x.User != null).ToList();
			foreach (Session x in all) Send(x, PacketType.CG_BROADCASTING, new PacketWriter().Int32(how).Int32(card.Type).Str(u.Name));
		}
		#endregion

		#region Login
		void GateInfo(Session s, PacketReader r)
		{
			r.Int32();
			int app = r.Int32(), platform = r.Int32(), build = r.Int32(), assetBundle = r.Int32();
			// The client's own versions: no asset bundle is downloaded. Billing is this same listener.
			Send(s, PacketType.CG_GATE_INFO, Ok().Int32(0).Int32(app).Int32(platform).Int32(build).Int32(assetBundle)
				.Str("127.0.0.1").Int32(TcpPort).Time(Now()));
		}

		void Login(Session s, PacketReader r, ushort type)
		{
			r.Int32();
			string device = System.Text.Encoding.UTF8.GetString(r.Blob());
			if (device.Length == 0)
			{
				Answer(s, type, ErrorCode.EC_INVALID_LOGIN);
				return;
			}
			s.User = Store.GetOrCreate(device);
			Log("device " + device + " is user " + s.User.UserId + (s.User.Name.Length == 0 ? " (no name yet)" : " \"" + s.User.Name + "\""));
			if (type == PacketType.CG_USER_LOGIN) Send(s, type, Ok().Bool(s.User.Name.Length == 0));
			else Answer(s, type, 0);
		}

		void UserName(Session s, UserRecord u, PacketReader r)
		{
			string name = r.Str().Trim();
			UserRecord other = Store.FindByName(name);
			if (name.Length == 0) { Answer(s, PacketType.CG_USER_NAME, ErrorCode.EC_USER_NAME_NULL); return; }
			if (other != null && other != u) { Answer(s, PacketType.CG_USER_NAME, ErrorCode.EC_DBTASK_USENAME); return; }
			u.Name = name;
			Send(s, PacketType.CG_USER_NAME, Ok().Str(name));
		}

		void UserData(Session s, UserRecord u)
		{
			PacketWriter w = Ok().Int64(u.UserId).Str(u.Name)
				.Int32(u.LCell).Int32(u.RCoin).Int32(u.ECan).Int32(u.Heart).Int32(u.Star).Int32(u.RobotFlag)
				.Byte(u.MyRobot).Byte(u.PartnerRobot).Int64(u.MyCardId).Int64(u.PartnerCardId).Int32(u.InvenCnt)
				.Time(u.CoinRefreshTime).Bool(u.InviteMsg).Int32(u.PlayCnt).Int32(u.CurMission).Int32(u.ClearMission)
				.Int32(u.Attendance).Time(u.AttendanceTime).Int32(u.FriendInvitationCnt);
			foreach (int t in u.Tickets) w.Int32(t);
			w.Raw(u.CardFlag).Raw(u.MaxLevelCardFlag).Raw(u.QuestFlag)
				.Int32(u.PlayTime).Int32(u.LCellAcq).Int32(u.LCellUse).Int64(u.RCoinAcq).Int64(u.RCoinUse);
			foreach (int n in u.RobotPlayCnt) w.Int32(n);
			w.Int64(u.CardExp).Int32(u.CardCombine).Int32(u.CardUpgrade).Int32(u.CardUpgradeSucc).Int32(u.EnemyKill)
				.Int32(u.BossKill).Int32(u.AttrUse).Int32(u.SkillUse).Int32(u.RecvHelp).Int32(u.SendHeart);
			RestartQuests(u);
			for (int i = 0; i < 11; i++) w.Int32(u.DailyValue[i]).Time(u.DailyTime[i]);
			for (int i = 0; i < 11; i++) w.Int32(u.WeekValue[i]).Time(u.WeekTime[i]);
			w.Raw(u.EventFlag);
			Send(s, PacketType.CG_USER_DATA, w);
			// Pushed: my cards and my mission results, which the client has no request for; the event list, which it asks for
			// at Home but tests for the attendance before the answer can come (LoginManager.cs:238-247); my game friends (the
			// client asks for them only after adding one: EVENT_REQUEST_GAMEFRIENDLIST is never fired).
			Send(s, PacketType.CG_CARD_LIST, CardList(1, u));
			Send(s, PacketType.CG_MISSION_LIST, MissionList(u));
			Send(s, PacketType.CG_EVENT_LIST, EventList());
			Send(s, PacketType.CG_FRIEND_LIST, FriendList(u));
		}
		#endregion

		#region User, shop, robots
		void UserUpdate(Session s, UserRecord u, PacketReader r)
		{
			r.Int32();
			int n = r.Int32();
			List<UserRecord> found = new List<UserRecord>();
			for (int i = 0; i < n; i++)
			{
				UserRecord f = Store.Find(r.Int64());
				if (f != null && !found.Contains(f)) found.Add(f);
			}
			PacketWriter w = Ok().Int32(found.Count);
			foreach (UserRecord f in found) FriendFields(w, u, f);
			Send(s, PacketType.CG_USER_UPDATE, w);
		}

		void UserInfo(Session s, UserRecord u, PacketReader r)
		{
			UserRecord f = Store.Find(r.Int64());
			if (f == null) { Answer(s, PacketType.CG_USER_INFO, ErrorCode.EC_DBTASK_USER); return; }
			Send(s, PacketType.CG_CARD_LIST, CardList(2, f));		// the info panel looks the friend's cards up in this list
			Send(s, PacketType.CG_USER_INFO, Ok().Int64(f.UserId).Str(f.Name).Int32(f.ClearMission).Int32(f.Star)
				.Byte(f.MyRobot).Byte(f.PartnerRobot).Int64(f.MyCardId).Int64(f.PartnerCardId));
		}

		void UserCharge(Session s, UserRecord u, PacketReader r)
		{
			int shopId = r.Int32();
			ShopRow item = Tables.ShopItem(shopId);
			int err = 0;
			if (item == null) err = ErrorCode.EC_SHOP_NOT_FOUND;
			else if (item.BuyType == LCELL || item.PriceType == CASH) err = ErrorCode.EC_VERIFY_RECEIPT;	// a paid item: no receipt is confirmed
			else err = Pay(u, item.PriceType, item.Price);
			if (err != 0) { Answer(s, PacketType.CG_USER_CHARGE, err); return; }
			Grant(u, item.BuyType, item.Param[0]);
			Send(s, PacketType.CG_USER_CHARGE, Ok().Int32(shopId).Int32(u.LCell).Int32(u.RCoin).Int32(u.ECan).Int32(u.Heart));
		}

		void BuyRobot(Session s, UserRecord u, PacketReader r)
		{
			int how = r.Int32(), robot = r.Int32();
			RobotRow row = Tables.Robot(robot);
			int err = 0;
			if (robot < 1 || robot > 31 || (row == null && Tables.Robots.Count > 0)) err = ErrorCode.EC_ROBOT_NOT_FOUND;
			else if (u.HasRobot(robot)) err = ErrorCode.EC_INVALID_ROBOT;
			else if (how == 0)
			{
				// unlock: needs one card of each lock type
				if (row != null && row.LockCardTypes.Any(t => t != 0 && !u.Cards.Any(c => c.Type == t))) err = ErrorCode.EC_INVALID_ROBOT;
			}
			else err = Pay(u, LCELL, row != null ? row.PriceLCell : 0);
			if (err != 0) { Answer(s, PacketType.CG_BUY_ROBOT, err); return; }
			u.RobotFlag |= 1 << (robot - 1);
			Send(s, PacketType.CG_BUY_ROBOT, Ok().Int32(u.LCell).Int32(u.RobotFlag));
		}

		void SelRobot(Session s, UserRecord u, PacketReader r)
		{
			int category = r.Int32();
			byte robot = r.Byte();
			if (!u.HasRobot(robot)) { Answer(s, PacketType.CG_SEL_ROBOT, ErrorCode.EC_INVALID_ROBOT); return; }
			if (category == 2) u.PartnerRobot = robot; else u.MyRobot = robot;
			Answer(s, PacketType.CG_SEL_ROBOT, 0);
		}

		void SelCard(Session s, UserRecord u, PacketReader r)
		{
			int category = r.Int32();
			long id = r.Int64();
			if (id != 0 && u.FindCard(id) == null) { Answer(s, PacketType.CG_SEL_CARD, ErrorCode.EC_CARD_NOT_FOUND); return; }
			if (category == 2) u.PartnerCardId = id; else u.MyCardId = id;
			Answer(s, PacketType.CG_SEL_CARD, 0);
		}
		#endregion

		#region Memory cards
		void BuyCard(Session s, UserRecord u, PacketReader r)
		{
			int shopId = r.Int32();
			ShopRow item = Tables.ShopItem(shopId);
			int err = 0, ticket = 0;
			if (item == null) err = ErrorCode.EC_SHOP_NOT_FOUND;
			else if (item.BuyType != CARD_RANDOM && item.BuyType != CARD_FIXED) err = ErrorCode.EC_INVALID_PRODUCT_ID;
			else if (u.Cards.Count >= u.InvenCnt) err = ErrorCode.EC_DBTASK_MAXCARD;
			else if (shopId >= 1 && shopId <= 5 && u.Tickets[shopId - 1] > 0) { ticket = shopId; u.Tickets[shopId - 1]--; }
			else err = Pay(u, item.PriceType, item.Price);
			if (err != 0) { Answer(s, PacketType.CG_BUY_CARD, err); return; }
			Card card = Store.NewCard(u, item.BuyType == CARD_FIXED ? FixedCardType(item.Param[0]) : RandomCardType(item.Param[0]), Tables);
			if (item.PriceType == LCELL) u.LCellUse += item.Price;		// the row's price, a ticket's draw too (recv_CG_BUY_CARD)
			if (item.PriceType == RCOIN) u.RCoinUse += item.Price;
			// the client adds the card when its reward dialog is closed (InfoDlgPanel.ProcessReward): no card list after it
			Send(s, PacketType.CG_BUY_CARD, Ok().Int32(shopId).Int32(u.LCell).Int32(u.RCoin).Int32(u.Heart).Int32(ticket).Card(card));
			if (ticket != 0) Broadcast(3, u, card);
		}

		void SellCard(Session s, UserRecord u, PacketReader r)
		{
			Card c = u.FindCard(r.Int64());
			if (c == null) { Answer(s, PacketType.CG_SELL_CARD, ErrorCode.EC_CARD_NOT_FOUND); return; }
			CardRow row = Tables.CardByType(c.Type);
			RemoveCard(u, c.Id);
			Grant(u, RCOIN, row != null ? row.SellPrice * c.Level : 0);
			Send(s, PacketType.CG_SELL_CARD, Ok().Int32(u.RCoin));
		}

		void UpgradeCard(Session s, UserRecord u, PacketReader r)
		{
			Card c = u.FindCard(r.Int64());
			long target = r.Int64();
			CardRow row = c != null ? Tables.CardByType(c.Type) : null;
			int err = 0;
			if (c == null || target == c.Id) err = ErrorCode.EC_CARD_NOT_FOUND;
			else if (row != null && c.Level >= row.MaxLevel) err = ErrorCode.EC_CARD_MAX_LEVEL;
			else err = Pay(u, RCOIN, row != null ? row.UpgradeCost * c.Level : 0);
			if (err != 0) { Answer(s, PacketType.CG_UPGRADE_CARD, err); return; }
			RemoveCard(u, target);
			c.Level++;
			c.Exp = 0;
			if (row != null && c.Level >= row.MaxLevel) UserRecord.SetBit(u.MaxLevelCardFlag, row.Id);
			u.CardUpgrade++;
			u.CardUpgradeSucc++;
			u.RCoinUse += row != null ? row.UpgradeCost : 0;				// the client counts the card's upgrade cost once

			Send(s, PacketType.CG_UPGRADE_CARD, Ok().Bool(true).Int32(u.RCoin).Int64(c.Id).Int32(c.Type).Int32(c.Level).Int32(c.Exp));
		}

		void CombineCard(Session s, UserRecord u, PacketReader r)
		{
			Card a = u.FindCard(r.Int64()), b = u.FindCard(r.Int64());
			if (a == null || b == null || a == b) { Answer(s, PacketType.CG_COMBINE_CARD, ErrorCode.EC_CARD_NOT_FOUND); return; }
			CardRow ra = Tables.CardByType(a.Type), rb = Tables.CardByType(b.Type);
			int err = Pay(u, RCOIN, ra != null ? ra.UpgradeCost * a.Level : 0);	// the upgrade panel's price at card A's level
			if (err != 0) { Answer(s, PacketType.CG_COMBINE_CARD, err); return; }
			int grade = Math.Max(ra != null ? ra.Grade : 1, rb != null ? rb.Grade : 1) + 1;
			if (Tables.Cards.Count > 0) grade = Math.Min(grade, Tables.Cards.Max(x => x.Grade));
			RemoveCard(u, a.Id);
			RemoveCard(u, b.Id);
			Card card = Store.NewCard(u, RandomCardType(grade), Tables);
			u.CardCombine++;
			Send(s, PacketType.CG_COMBINE_CARD, Ok().Bool(true).Int32(u.RCoin).Card(card));
			Broadcast(2, u, card);
		}

		// Feeding up to four cards into one for experience (MemoryCardPanelComposePanel's sums and cost).
		void ExpCard(Session s, UserRecord u, PacketReader r)
		{
			Card target = u.FindCard(r.Int64());
			List<Card> sources = new List<Card>();
			for (int i = 0; i < 4 && r.Remaining >= 8; i++)
			{
				Card c = u.FindCard(r.Int64());
				if (c != null && c != target && !sources.Contains(c)) sources.Add(c);
			}
			if (target == null) { Answer(s, PacketType.CG_EXP_CARD, ErrorCode.EC_CARD_NOT_FOUND); return; }
			CardRow row = Tables.CardByType(target.Type);
			float sum = 0, prev = 0;
			foreach (Card c in sources)
			{
				CardRow sr = Tables.CardByType(c.Type);
				if (sr == null) continue;
				sum += sr.Grade * 200f;
				int forLevel = 0;
				for (int l = 1; l < c.Level; l++) forLevel += sr.MaxExp * l;
				prev += c.Exp + forLevel;
			}
			int gain = (int)(sum + prev * 0.2f);
			int fixedExp = FixedExp(target);
			gain = Math.Max(0, Math.Min(gain, fixedExp - target.Exp));
			int cost = (row != null && fixedExp > 0) ? row.UpgradeCost * target.Level * gain / fixedExp : 0;
			int err = Pay(u, RCOIN, cost);
			if (err != 0) { Answer(s, PacketType.CG_EXP_CARD, err); return; }
			foreach (Card c in sources) RemoveCard(u, c.Id);
			target.Exp += gain;
			u.CardExp += gain;
			u.RCoinUse += cost;
			Send(s, PacketType.CG_EXP_CARD, Ok().Int32(u.RCoin).Int64(target.Id).Int32(target.Exp));
		}
		#endregion

		#region E-Can, quests, attendance, missions
		void ChargeCoin(Session s, UserRecord u)
		{
			// one can for each full 600 s since the refill clock, up to the most; the clock moves on by what was given
			int cans = Math.Min(MAX_ECAN - u.ECan, (Now() - u.CoinRefreshTime) / ECAN_SECONDS);
			if (cans > 0)
			{
				u.ECan += cans;
				u.CoinRefreshTime += cans * ECAN_SECONDS;
			}
			Send(s, PacketType.CG_CHARGE_COIN, Ok().Int32(u.ECan));
		}

		void Quest(Session s, UserRecord u, PacketReader r, ushort type, List<QuestRow> table, int[] times, int[] values)
		{
			int id = r.Int32();
			int index = table.FindIndex(q => q.Id == id);
			if (index < 0) { Answer(s, type, ErrorCode.EC_INVALID_QUEST); return; }
			if (times == null && UserRecord.GetBit(u.QuestFlag, id)) { Answer(s, type, ErrorCode.EC_ISSET_ACHIEVE_QUEST); return; }
			if (times == null) UserRecord.SetBit(u.QuestFlag, id);
			else if (index + 1 < times.Length) times[index + 1] = Now();		// slot 1 for the first row (QuestPanelList.InitToday)
			Card card = Grant(u, table[index].RewardType, table[index].RewardParam);
			PacketWriter w = Ok().Int32(id).Int32(u.LCell).Int32(u.RCoin).Int32(u.ECan).Int32(u.Heart);
			if (card != null) w.Card(card); else w.Int64(0);
			if (times != null) w.Time(Now());
			Send(s, type, w);
			if (card != null) Send(s, PacketType.CG_CARD_LIST, CardList(1, u));
			Broadcast(1, u, card);
		}

		// The record's count for each quest condition (CommonDef.QUEST_ID); cards as the daily and weekly quests count them,
		// each card got (QuestManager.AddMemoryCard), where the achievements count kinds.
		static int[] QuestCounters(UserRecord u)
		{
			int[] n = new int[32];
			n[1] = u.PlayCnt; n[3] = u.LCellAcq; n[4] = u.LCellUse; n[5] = (int)u.RCoinAcq; n[6] = (int)u.RCoinUse;
			u.RobotPlayCnt.CopyTo(n, 7);
			n[16] = (int)u.CardExp;
			u.CardGot.CopyTo(n, 17);
			n[22] = u.CardUpgrade; n[23] = u.CardUpgradeSucc; n[24] = u.CardCombine; n[25] = u.EnemyKill; n[26] = u.BossKill;
			n[27] = u.AttrUse; n[28] = u.SkillUse; n[29] = u.RecvHelp; n[30] = u.SendHeart; n[31] = u.CardGot.Sum();
			return n;
		}

		// Adds what a request raised to the values of the daily and weekly rows of that condition, at the slots the client
		// reads them from (slot 1 for the first row), as the client adds each event's increase (QuestPanelQuestItem.UpdateInfo).
		void CountQuests(UserRecord u, int[] before)
		{
			RestartQuests(u);
			int[] after = QuestCounters(u);
			foreach (var (table, values) in new[] { (Tables.DailyQuests, u.DailyValue), (Tables.WeekQuests, u.WeekValue) })
				for (int i = 0; i < table.Count && i + 1 < values.Length; i++)
					if (table[i].Condition > 0 && table[i].Condition < after.Length)
						values[i + 1] += after[table[i].Condition] - before[table[i].Condition];
		}

		// The daily values start again at 4 o'clock local time, the weekly ones on Monday at 4, where the client resets its
		// quests (GlobalObj.GetTodayQuestInitTime, GetWeekQuestInitTime); the completion times stay, as the client judges them
		// against the same boundaries (QuestPanelQuestItem.MakeFlag).
		static void RestartQuests(UserRecord u)
		{
			DateTime day = DateTime.Now.AddHours(-4).Date, week = day.AddDays(-(((int)day.DayOfWeek + 6) % 7));
			if (u.QuestDay != day) Array.Clear(u.DailyValue, 0, u.DailyValue.Length);
			if (u.QuestDay < week) Array.Clear(u.WeekValue, 0, u.WeekValue.Length);
			u.QuestDay = day;
		}

		void Attend(Session s, UserRecord u)
		{
			DateTime today = DateTime.Now.Date;
			if (u.AttendanceTime != 0 && DateTimeOffset.FromUnixTimeSeconds(u.AttendanceTime).LocalDateTime.Date == today)
			{
				Answer(s, PacketType.CG_REQ_ATTEND, ErrorCode.EC_INVALID_ATTEND);	// already today
				return;
			}
			int days = Math.Max(1, Tables.AttendRewards.Count);
			u.Attendance = u.Attendance >= days ? 1 : u.Attendance + 1;
			u.AttendanceTime = Now();
			Card card = null;
			if (u.Attendance - 1 < Tables.AttendRewards.Count)
				foreach (RewardRow rw in Tables.AttendRewards[u.Attendance - 1])
				{
					// a card reward names a ShopItem row, as AttendancePanelDayItem reads it (FindShopItem)
					ShopRow shop = rw.Type == CARD_RANDOM || rw.Type == CARD_FIXED ? Tables.ShopItem(rw.Value) : null;
					card = (shop != null ? Grant(u, shop.BuyType, shop.Param[0]) : Grant(u, rw.Type, rw.Value)) ?? card;
				}
			Send(s, PacketType.CG_REQ_ATTEND, Ok().Int32(u.Attendance).Time(u.AttendanceTime));
			if (card != null) Send(s, PacketType.CG_CARD_LIST, CardList(1, u));
			Broadcast(1, u, card);
		}

		void OpenMission(Session s, UserRecord u, PacketReader r)
		{
			int mission = r.Int32(), seconds = r.Int32();
			int err = Pay(u, RCOIN, 20 + (seconds / 10) * 20);		// GlobalObj.GetCoolTimeCost
			if (err != 0) { Answer(s, PacketType.CG_OPEN_MISSION, err); return; }
			Send(s, PacketType.CG_OPEN_MISSION, Ok().Int32(mission).Int32(u.RCoin));
		}

		void GameStart(Session s, UserRecord u, PacketReader r)
		{
			r.Int32();
			long friend = r.Int64();
			int mission = r.Int32(), n = r.Int32(), price = 0;
			for (int i = 0; i < n; i++)
			{
				int id = r.Int32();
				InstantItemRow item = Tables.InstantItems.Find(x => x.Id == id);
				if (item != null) price += item.Price;
			}
			int err = u.ECan < 1 ? ErrorCode.EC_DBTASK_LESSCOIN : u.RCoin < price ? ErrorCode.EC_DBTASK_LESSMONEY : 0;
			if (err != 0) { Answer(s, PacketType.CG_GAME_START, err); return; }
			Pay(u, RCOIN, price);
			if (u.ECan >= MAX_ECAN) u.CoinRefreshTime = Now();		// the refill clock starts when the can is no longer full
			u.ECan--;
			u.PlayCnt++;
			u.CurMission = mission;
			u.PlayingMission = mission;
			u.PlayingFriend = friend;
			FriendLink link = u.FindFriend(friend);
			if (link != null) link.UseTime = Now();
			foreach (int robot in new[] { u.MyRobot, u.PartnerRobot }.Distinct())		// both robots of the game (GameStartInfo.nRobotSlot)
				if (robot >= 1 && robot <= 9) u.RobotPlayCnt[robot - 1]++;
			Send(s, PacketType.CG_GAME_START, Ok().Int32(u.RCoin).Int32(u.ECan).Time(u.CoinRefreshTime).Int32(u.PlayCnt));
		}

		void GameResult(Session s, UserRecord u, PacketReader r)
		{
			r.Int32();
			int stageType = r.Int32();
			bool cleared = r.Bool();
			int score = r.Int32(), rcoin = r.Int32(), seconds = r.Int32(), enemy = r.Int32(), boss = r.Int32(), attr = r.Int32(), skill = r.Int32();
			byte sub = 0;
			for (int i = 0; i < 5; i++) if (r.Bool()) sub |= (byte)(1 << i);

			int mission = u.PlayingMission != 0 ? u.PlayingMission : u.CurMission;
			u.PlayingMission = 0;
			Grant(u, RCOIN, Math.Max(0, rcoin));
			u.PlayTime += seconds; u.EnemyKill += enemy; u.BossKill += boss; u.AttrUse += attr; u.SkillUse += skill;
			if (u.PlayingFriend != 0) u.RecvHelp++;
			u.PlayingFriend = 0;
			if (stageType >= 0 && stageType < 3)
			{
				u.RankScore[stageType] = score;
				u.RankBest[stageType] = Math.Max(u.RankBest[stageType], score);
			}
			if (!cleared)
			{
				Send(s, PacketType.CG_GAME_RESULT, Ok().Bool(false).Int32(u.LCell).Int32(u.RCoin));
				return;
			}

			// equipped cards gain experience, up to what fills their level
			int[] exps = new int[2];
			Card[] used = { u.FindCard(u.MyCardId), u.FindCard(u.PartnerCardId) };
			for (int i = 0; i < 2; i++)
			{
				if (used[i] == null) continue;
				int gain = Math.Max(0, Math.Min(10, FixedExp(used[i]) - used[i].Exp));
				used[i].Exp += gain;
				u.CardExp += gain;
				exps[i] = used[i].Exp;
			}

			MissionResult result = u.Mission(mission);
			MissionRow row = Tables.Mission(mission);
			bool[] given = new bool[5];
			int[] lcell = new int[6], coin = new int[6];
			Card[] cards = new Card[6];
			for (int i = 0; i < 5; i++)
			{
				bool newlyDone = (sub & (1 << i)) != 0 && (result.Flags & (1 << i)) == 0;
				if (!newlyDone || row == null || row.Sub[i].RewardType == 0) continue;
				given[i] = true;
				int t = row.Sub[i].RewardType, v = row.Sub[i].RewardValue;
				if (t == LCELL) lcell[i] = v;
				else if (t == RCOIN) coin[i] = v;
				cards[i] = Grant(u, t, v);
			}
			if (row != null)
			{
				List<int> pool;
				if (row.RewardCardId != 0 && Tables.CardRewards.TryGetValue(row.RewardCardId, out pool) && pool.Count > 0
					&& Store.Random.Next(100) < row.RewardCardProb)
					cards[5] = Store.NewCard(u, pool[Store.Random.Next(pool.Count)], Tables);
				else if (row.RewardRCoinMax > 0)
				{
					coin[5] = Store.Random.Next(row.RewardRCoinMin, Math.Max(row.RewardRCoinMin, row.RewardRCoinMax) + 1);
					Grant(u, RCOIN, coin[5]);
				}
			}
			result.Flags |= sub;
			result.BestScore = Math.Max(result.BestScore, score);
			result.BestRate = 100;
			if (u.ClearMission < mission)
			{
				u.ClearMission = mission;
				MissionRow next = Tables.NextMission(mission);
				if (next != null) u.CurMission = next.Id;
			}

			PacketWriter w = Ok().Bool(true).Int32(u.LCell).Int32(u.RCoin)
				.Int32(u.Star).Int32(exps[0]).Int32(exps[1])
				.Int32(mission).Int32(mission).Int32(result.BestScore).Int32(result.BestRate).Byte(result.Flags);
			foreach (bool g in given) w.Bool(g);
			foreach (int v in lcell) w.Int32(v);
			foreach (int v in coin) w.Int32(v);
			foreach (Card c in cards) w.Card(c);
			Send(s, PacketType.CG_GAME_RESULT, w);
			if (cards.Any(c => c != null)) Send(s, PacketType.CG_CARD_LIST, CardList(1, u));
			foreach (Card c in cards) Broadcast(1, u, c);
		}

		void Ranking(Session s, UserRecord u, PacketReader r)
		{
			int stage = r.Int32();
			PacketWriter w = Ok().Int32(stage);
			List<UserRecord> ranked = new List<UserRecord>();
			if (stage >= 0 && stage < 3)
			{
				ranked = Store.All.Where(x => x.RankBest[stage] > 0).OrderByDescending(x => x.RankBest[stage]).Take(50).ToList();
				w.Int32(ranked.IndexOf(u) + 1).Int32(u.RankScore[stage]).Int32(u.RankBest[stage]);
			}
			w.Int32(ranked.Count);
			foreach (UserRecord x in ranked) w.Int64(x.UserId).Str(x.Name).Int32(x.RankBest[stage]);
			Send(s, PacketType.CG_RANKING_LIST, w);
		}
		#endregion

		#region Friends and memos
		List<UserRecord> Friends(UserRecord u)
		{
			return u.Friends.Select(f => Store.Find(f.UserId)).Where(f => f != null).ToList();
		}

		PacketWriter FriendList(UserRecord u)
		{
			List<UserRecord> list = Friends(u);
			PacketWriter w = Ok().Int32(list.Count);
			foreach (UserRecord f in list) FriendFields(w, u, f);
			return w;
		}

		void MakeFriends(UserRecord a, UserRecord b)
		{
			if (a.FindFriend(b.UserId) == null) a.Friends.Add(new FriendLink { UserId = b.UserId });
			if (b.FindFriend(a.UserId) == null) b.Friends.Add(new FriendLink { UserId = a.UserId });
			a.Memos.RemoveAll(m => m.Type == 7 && m.SenderId == b.UserId);
			b.Memos.RemoveAll(m => m.Type == 7 && m.SenderId == a.UserId);
		}

		void AddFriend(Session s, UserRecord u, PacketReader r)
		{
			UserRecord f = Store.Find(r.Int64());
			if (f == null || f == u) { Answer(s, PacketType.CG_ADD_FRIEND, ErrorCode.EC_DBTASK_USER); return; }
			MakeFriends(u, f);
			Answer(s, PacketType.CG_ADD_FRIEND, 0);
			Push(f, PacketType.CG_NOTIFICATION, Ok().Byte(8));		// MT_ADD_FRIEND: the other side re-reads its friend list
		}

		void DelFriend(Session s, UserRecord u, PacketReader r)
		{
			long id = r.Int64();
			u.Friends.RemoveAll(x => x.UserId == id);
			UserRecord f = Store.Find(id);
			if (f != null) f.Friends.RemoveAll(x => x.UserId == u.UserId);
			Send(s, PacketType.CG_DEL_FRIEND, Ok().Int64(id));
			if (f != null) Push(f, PacketType.CG_NOTIFICATION, Ok().Byte(9).Int64(u.UserId));	// MT_DEL_FRIEND
		}

		void MemoList(Session s, UserRecord u, PacketReader r)
		{
			byte tab = r.Byte();
			// tab 1 (friend) holds the hearts (memo type 4), tab 0 everything else
			List<Memo> list = u.Memos.Where(m => (m.Type == 4 ? 1 : 0) == tab).ToList();
			PacketWriter items = new PacketWriter();
			int n = 0, size = 0;
			foreach (Memo m in list)
			{
				byte[] one = new PacketWriter().Int64(m.Id).Byte(m.Type).Int64(m.SenderId).Str(m.SenderName).Time(m.SentAt)
					.Int32(m.Param).Str(m.Title).Str(m.Text).ToArray();
				if (size + one.Length > Framing.MaxBody - 16) break;
				items.Raw(one);
				size += one.Length;
				n++;
			}
			Send(s, PacketType.CG_MEMO_LIST, Ok().Byte(tab).Int32(n).Raw(items.ToArray()));
		}

		void SendMemo(Session s, UserRecord u, PacketReader r)
		{
			r.Int32();
			UserRecord to = Store.Find(r.Int64());
			byte type = r.Byte();
			string title = r.Str(), text = r.Str();
			if (to == null || to == u) { Answer(s, PacketType.CG_SEND_MEMO, ErrorCode.EC_DBTASK_USER); return; }
			if (type == 7 && (u.FindFriend(to.UserId) != null || to.Memos.Any(m => m.Type == 7 && m.SenderId == u.UserId)))
			{
				Answer(s, PacketType.CG_SEND_MEMO, ErrorCode.EC_DBTASK_REQFRIEND);
				return;
			}
			Memo memo = new Memo { Id = Store.NewMemoId(), Type = type, SenderId = u.UserId, SenderName = u.Name, SentAt = Now(), Title = title, Text = text };
			if (type == 4)
			{
				memo.Param = 1;		// one heart
				FriendLink link = u.FindFriend(to.UserId);
				if (link != null && Now() - link.HeartTime < 86400) { Answer(s, PacketType.CG_SEND_MEMO, ErrorCode.EC_DBTASK_SENDDATE); return; }	// a heart a day
				if (link != null) link.HeartTime = Now();
			}
			else if (type == 7) u.SendHeart += 5;		// the quests' sent points: 5 for a friend request (recv_CG_SEND_MEMO)
			to.Memos.Add(memo);
			Send(s, PacketType.CG_SEND_MEMO, Ok().Byte(type));
			if (type == 7) Push(to, PacketType.CG_NOTIFICATION, Ok().Byte(7));
		}

		void RecvMemo(Session s, UserRecord u, PacketReader r)
		{
			long id = r.Int64();
			Memo m = u.Memos.Find(x => x.Id == id);
			if (m == null) { Answer(s, PacketType.CG_RECV_MEMO, ErrorCode.EC_DBTASK_GETMEMO); return; }
			if (m.Type == 10 && u.Cards.Count >= u.InvenCnt) { Answer(s, PacketType.CG_RECV_MEMO, ErrorCode.EC_DBTASK_MAXCARD); return; }
			Card card = null;
			switch (m.Type)
			{
				case 4: case 13: Grant(u, HEART, m.Param); break;			// heart
				case 6: case 11: Grant(u, LCELL, m.Param); break;			// present, event L-Cell
				case 12: Grant(u, RCOIN, m.Param); break;					// event R-Coin
				case 18: Grant(u, ECAN, m.Param); break;					// event E-Can
				case 10: card = Grant(u, CARD_FIXED, m.Param); break;		// event card (param = card type)
				case 14: case 15: case 16: case 17:							// a shop item by id
					ShopRow item = Tables.ShopItem(m.Param);
					if (item != null) card = Grant(u, item.BuyType, item.Param[0]);
					break;
			}
			u.Memos.Remove(m);
			Send(s, PacketType.CG_RECV_MEMO, Ok().Int64(id).Int32(u.LCell).Int32(u.RCoin).Int32(u.ECan).Int32(u.Heart).Card(card));
			if (card != null) Send(s, PacketType.CG_CARD_LIST, CardList(1, u));
		}

		void Recommend(Session s, UserRecord u)
		{
			List<UserRecord> list = Store.All.Where(x => x != u && x.Name.Length > 0 && u.FindFriend(x.UserId) == null).Take(20).ToList();
			PacketWriter w = Ok().Int32(list.Count);
			foreach (UserRecord x in list) w.Int64(x.UserId).Str(x.Name);
			Send(s, PacketType.CG_RECOMMEND_LIST, w);
		}
		#endregion
	}
}
