// Stand-in for the RockMan game server (TCP packets and its two web addresses): not the real server.
// The in-memory record per device id (what CG_USER_DATA and the other answers read), and the store holding them.
// Nothing is saved: a restart forgets every record.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class Card { public long Id; public int Type; public int Level = 1; public int Exp; }

	public class Memo
	{
		public long Id; public byte Type; public long SenderId; public string SenderName = ""; public int SentAt;
		public int Param; public string Title = ""; public string Text = "";
	}

	public class MissionResult { public int Id; public int BestScore; public int BestRate; public byte Flags; }

	public class FriendLink { public long UserId; public int UseTime; public int HeartTime; }

	public class UserRecord
	{
		public string DeviceId;
		public long UserId;
		public string Name = "";						// "" = not chosen yet: the login answers needName
		public int LCell, RCoin, ECan, Heart, Star;
		public int RobotFlag;							// bit (robot type - 1) set = owned
		public byte MyRobot = 1, PartnerRobot = 2;
		public long MyCardId, PartnerCardId;
		public int InvenCnt = 30;
		public int CoinRefreshTime;
		public bool InviteMsg = true;					// options: receive messages
		public int PlayCnt, CurMission, ClearMission, Attendance, AttendanceTime, FriendInvitationCnt;
		public int[] Tickets = new int[5];
		public byte[] CardFlag = new byte[50], MaxLevelCardFlag = new byte[50], QuestFlag = new byte[50];
		public int PlayTime, LCellAcq, LCellUse;
		public long RCoinAcq, RCoinUse;
		public int[] RobotPlayCnt = new int[9];
		public long CardExp;
		public int CardCombine, CardUpgrade, CardUpgradeSucc, EnemyKill, BossKill, AttrUse, SkillUse, RecvHelp, SendHeart;
		public int[] DailyValue = new int[11], DailyTime = new int[11], WeekValue = new int[11], WeekTime = new int[11];
		public DateTime QuestDay;						// the quest day DailyValue and WeekValue were last counted in
		public int[] CardGot = new int[5];				// every card got, by grade (the daily and weekly quests count each card)
		public byte[] EventFlag = new byte[8];
		public int[] RankScore = new int[3], RankBest = new int[3];

		public List<Card> Cards = new List<Card>();
		public List<Memo> Memos = new List<Memo>();
		public List<MissionResult> Missions = new List<MissionResult>();
		public List<FriendLink> Friends = new List<FriendLink>();

		// the game in progress (CG_GAME_START .. CG_GAME_RESULT)
		public int PlayingMission;
		public long PlayingFriend;

		public Card FindCard(long id) { return Cards.Find(c => c.Id == id); }
		public FriendLink FindFriend(long userId) { return Friends.Find(f => f.UserId == userId); }
		public bool HasRobot(int type) { return type >= 1 && (RobotFlag & (1 << (type - 1))) != 0; }
		public Card MyCard { get { return FindCard(MyCardId); } }

		public MissionResult Mission(int id)
		{
			MissionResult m = Missions.Find(x => x.Id == id);
			if (m == null) { m = new MissionResult { Id = id }; Missions.Add(m); }
			return m;
		}

		public static void SetBit(byte[] flag, int index)
		{
			if (index >= 0 && index / 8 < flag.Length) flag[index / 8] |= (byte)(1 << (index % 8));
		}

		public static bool GetBit(byte[] flag, int index)
		{
			return index >= 0 && index / 8 < flag.Length && (flag[index / 8] & (1 << (index % 8))) != 0;
		}
	}

	public class RecordStore
	{
		public readonly object Lock = new object();
		readonly Dictionary<string, UserRecord> m_byDevice = new Dictionary<string, UserRecord>();
		readonly Dictionary<long, UserRecord> m_byId = new Dictionary<long, UserRecord>();
		long m_nextUserId = 1001, m_nextCardId = 1, m_nextMemoId = 1;
		public readonly Random Random = new Random(7);

		// Starting values of a new record (L-cells and R-coins: Server.StartLCell, StartRCoin).
		public int StartLCell, StartRCoin, StartECan = 5, StartHeart = 10;

		public IEnumerable<UserRecord> All { get { return m_byId.Values; } }

		public UserRecord Find(string deviceId) { UserRecord r; return m_byDevice.TryGetValue(deviceId, out r) ? r : null; }
		public UserRecord Find(long userId) { UserRecord r; return m_byId.TryGetValue(userId, out r) ? r : null; }
		public UserRecord FindByName(string name) { return m_byId.Values.FirstOrDefault(r => r.Name == name); }

		public UserRecord GetOrCreate(string deviceId)
		{
			UserRecord r = Find(deviceId);
			if (r != null) return r;
			r = new UserRecord
			{
				DeviceId = deviceId, UserId = m_nextUserId++,
				LCell = StartLCell, RCoin = StartRCoin, ECan = StartECan, Heart = StartHeart,
				RobotFlag = 0x3,							// robot 1 (mine) and robot 2 (partner): the game loads both
				CoinRefreshTime = Now(),
			};
			m_byDevice[deviceId] = r;
			m_byId[r.UserId] = r;
			return r;
		}

		public void Remove(UserRecord r)
		{
			m_byDevice.Remove(r.DeviceId);
			m_byId.Remove(r.UserId);
			foreach (UserRecord o in m_byId.Values) o.Friends.RemoveAll(f => f.UserId == r.UserId);
		}

		public Card NewCard(UserRecord owner, int type, Tables tables)
		{
			Card c = new Card { Id = m_nextCardId++, Type = type, Level = 1, Exp = 0 };
			owner.Cards.Add(c);
			CardRow row = tables.CardByType(type);
			if (row != null) UserRecord.SetBit(owner.CardFlag, row.Id);
			if (row != null && row.Grade >= 1 && row.Grade <= 5) owner.CardGot[row.Grade - 1]++;
			return c;
		}

		public long NewMemoId() { return m_nextMemoId++; }

		public static int Now() { return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
	}
}
