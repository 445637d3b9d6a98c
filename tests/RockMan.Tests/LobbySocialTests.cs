using System;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using EPanelID = CommonDef.EPanelID;
using Object = UnityEngine.Object;

// The lobby's social jobs (survey jobs-lobby.md §5 H, I, J) as a person does them from Home against the game server
// stand-in: friends (find, add, heart, delete), the mailbox (a gift memo, a friend request declined), quests,
// attendance, notices and the my-info panel.
public class LobbySocialTests
{
	static FriendPanelItem Friend(string list, string name)
	{
		// FirstOrDefault yields null when no such friend is listed. The path picks one list, as
		// the same name can show in several.
		return Object.FindObjectsOfType<FriendPanelItem>().FirstOrDefault(i => i.m_nameLbl.text == name && Look.PathOf(i.transform).Contains("/" + list + "/"));
	}

	// A reward dialog (InfoDlgPanel's icon form): its text and amount once it is up.
	static string Reward(GameRun run, string what)
	{
		UILabel msg = null;
		// msg is set inside the predicate, so the label found on the last poll is the one read.
		run.RunUntil(() => (msg = Look.FindActive("InfoDlgPanel/Form/Icon/MsgLbl")?.GetComponent<UILabel>()) != null, 5f, what);
		Engine.RunSeconds(0.5f);
		// The text and the amount are joined with one space, as in "message 500".
		return msg.text + " " + Look.FindActive("InfoDlgPanel/Form/Icon/ValueLbl").GetComponent<UILabel>().text;
	}

	static void Confirm(GameRun run, string button, string what)
	{
		run.Dialog(what);
		run.Click(button);
		// A second and a half lets the server's answer come back before the next step.
		Engine.RunSeconds(1.5f);
	}

	// The other player's device accepts the request as its client does (MsgDepositoryPanelMsgItem): login, CG_ADD_FRIEND.
	static void AcceptOnOtherDevice(GameRun run, string device, long from)
	{
		// A separate loopback connection plays the other device, with its own login.
		using (TcpClient other = new TcpClient("127.0.0.1", run.Server.TcpPort))
		{
			NetworkStream stream = other.GetStream();
			foreach (var (type, body) in new[] { (GameServer.PacketType.CG_USER_LOGIN, new GameServer.PacketWriter().Int32(5).Str(device)),
				(GameServer.PacketType.CG_ADD_FRIEND, new GameServer.PacketWriter().Int64(from)) })
			{
				byte[] frame = GameServer.Framing.Frame(type, body.ToArray());
				stream.Write(frame, 0, frame.Length);
				// Each packet's answer is read before the next packet is written and before the
				// socket closes.
				Assert.True(GameServer.Framing.Read(stream, out _, out _));
			}
		}
	}

	// H: the game-friend tab lists a friend from an earlier session ("Blues"); the find tab recommends the others; inviting "Roll" sends him a
	// request, which his device accepts; the game-friend tab lists him with a heart button, a heart goes to his mailbox and starts the cooldown; Blues is
	// deleted from the list and the server.
	[Fact]
	public void AddAFriendSendAHeartAndDeleteOne()
	{
		GameServer.UserRecord blues = null, rollRecord = null;
		using (GameRun run = GameRun.Home((store, u) => { blues = GameRun.Player(store, "Blues", u); rollRecord = GameRun.Player(store, "Roll"); }))
		{
			run.Click("FriendMenuBtn");
			run.DismissPopups();
			run.RunUntil(() => Friend("GameFriendList", "Blues") != null, 3f, "the game-friend tab lists Blues");
			run.Click("FindFriendTab");
			FriendPanelItem roll = null;
			run.RunUntil(() => (roll = Friend("FindFriendList", "Roll")) != null, 5f, "Roll is recommended");
			Assert.Null(Friend("FindFriendList", "Blues"));                      // already a friend: not recommended
			run.Click(roll.m_inviteBtn.gameObject);
			Confirm(run, "YesBtn", "asked to invite");
			Assert.False(roll.m_inviteBtn.GetComponent<BoxCollider>().enabled);   // 10 s wait
			// me is the server's live record, so the friend added by the other device shows in it.
			GameServer.UserRecord me = run.Record;
			Assert.Contains(rollRecord.Memos, m => m.Type == (byte)CommonDef.MEMO_TYPE.MT_REQ_FRIEND && m.SenderId == me.UserId);
			// Roll's device accepts the request from me's user id.
			AcceptOnOtherDevice(run, rollRecord.DeviceId, me.UserId);
			Assert.NotNull(me.FindFriend(rollRecord.UserId));

			run.Click("GameFriendTab");
			run.RunUntil(() => (roll = Friend("GameFriendList", "Roll")) != null && Friend("GameFriendList", "Blues") != null, 5f, "Roll and Blues listed");
			run.Click(roll.m_sendCoinBtn.gameObject);
			Confirm(run, "YesBtn", "asked to send a heart");
			Assert.Contains(rollRecord.Memos, m => m.Type == (byte)CommonDef.MEMO_TYPE.MT_SEND_POINT && m.SenderId == me.UserId);
			Assert.False(roll.m_sendCoinBtn.GetComponent<BoxCollider>().enabled || roll.m_delBtn.gameObject.activeSelf);   // 24 h cooldown
			run.Click(Friend("GameFriendList", "Blues").m_infoBtn.gameObject);  // Blues' profile: a heart, and a second one the server refuses (1060)
			run.Click("FriendHeartBtn");
			Assert.Equal(GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_SEND_MSG_SUCCESS"), run.Dialog("the first heart sent"));
			run.RunUntil(() => !GameRun.IsShown(EPanelID.ePID_InfoDlg), 5f, "the note closes by itself");
			run.Click("FriendHeartBtn");
			Assert.Equal(GlobalObj.GetLocalizeString("#EC_DBTASK_SENDDATE"), run.Dialog("the second heart refused"));
			run.CloseDialog("OkBtn");
			// Only the first heart reached Blues' mailbox.
			Assert.Single(blues.Memos);
			foreach (string friend in new[] { "Blues", "Roll" })   // closed and opened again: its menu each time
			{
				run.Click("FriendInfoCloseBtn");
				run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_DownMenu), 3f, "the down menu back");
				run.Click(Friend("GameFriendList", friend).m_infoBtn.gameObject);
			}
			run.Click("FriendInfoCloseBtn");

			run.Click(Friend("GameFriendList", "Blues").m_delBtn.gameObject);
			Confirm(run, "YesBtn", "asked to delete");
			run.RunUntil(() => Friend("GameFriendList", "Blues") == null, 3f, "Blues leaves the list");
			Assert.Null(run.Record.FindFriend(blues.UserId));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// I: the gift tab lists a welcome memo; a touch receives its 500 R-coins (dialog, counter, server) and the memo
	// goes; a friend request declined in the message tab is deleted on the server.
	[Fact]
	public void ReceiveTheWelcomeGiftAndDeclineARequest()
	{
		using (GameRun run = GameRun.Home((store, u) => u.Memos.AddRange(new[] {
			new GameServer.Memo { Id = store.NewMemoId(), Type = 12, SenderName = "RockMan", SentAt = GameServer.RecordStore.Now(), Param = 500, Title = "Welcome" },
			new GameServer.Memo { Id = store.NewMemoId(), Type = (byte)CommonDef.MEMO_TYPE.MT_REQ_FRIEND,
				SenderId = GameRun.Player(store, "Blues").UserId, SenderName = "Blues", SentAt = GameServer.RecordStore.Now() } })))
		{
			int rcoin = run.Record.RCoin;
			run.Click("MsgBtn");
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_MsgDepository), 3f, "the mailbox");
			MsgDepositoryPanelTab gifts = Object.FindObjectsOfType<MsgDepositoryPanelTab>().First(t => t.GetTabType() == MsgDepositoryPanelTab.EType.eT_Etc);
			run.Click(gifts.gameObject);
			MsgDepositoryPanelMsgItem welcome = null, request = null;
			run.RunUntil(() => (welcome = Object.FindObjectsOfType<MsgDepositoryPanelMsgItem>().FirstOrDefault(i => i.m_msgInfo.m_nType == 12)) != null
				&& (request = Object.FindObjectsOfType<MsgDepositoryPanelMsgItem>().FirstOrDefault(i => i.m_msgInfo.m_nType == 7)) != null, 5f, "both memos listed");
			run.Click(welcome.gameObject);
			Assert.Equal(GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_RECV_RCOIN") + " 500", Reward(run, "the gift dialog"));
			run.CloseDialog("OkBtn");
			Assert.Equal(rcoin + 500, run.Record.RCoin);
			Assert.Equal(rcoin + 500, GlobalObj.myInfo.nRCoin);
			run.RunUntil(() => Object.FindObjectsOfType<MsgDepositoryPanelMsgItem>().All(i => i.m_msgInfo.m_nType != 12), 3f, "the gift leaves the list");

			run.Click(request.gameObject);
			// Declining removes the request memo; with the gift already taken, the mailbox is
			// empty.
			Confirm(run, "NoBtn", "asked to accept Blues");
			Assert.Empty(run.Record.Memos);
			Assert.Null(run.Record.FindFriend(run.Server.Store.FindByName("Blues").UserId));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// J: the quest panel lists the achievements; ten plays complete quest 1, whose touch claims its reward (flag and
	// R-coins on the server, the dialog's OK adds them here); the daily tab shows its list and reset time, and its R-coin
	// quest the attendance's and quest 1's R-coins on both sides (the server's slot 3 for the third row, as the client
	// reads it at login); claimed, its completion time is in that slot.
	[Fact]
	public void ClaimACompletedQuest()
	{
		// Ten plays complete quest 1.
		using (GameRun run = GameRun.Home((store, u) => { u.PlayCnt = 10; u.AttendanceTime = 0; }))   // today's attendance: 500 R-coins
		{
			int rcoin = run.Record.RCoin;
			run.Click("QuestBtn");
			QuestPanelQuestItem quest = null;
			run.RunUntil(() => (quest = Object.FindObjectsOfType<QuestPanelQuestItem>().FirstOrDefault(q => q.m_questInfo?.m_nID == 1
				&& Look.PathOf(q.transform).Contains("QuestPanel"))) != null, 3f, "quest 1 listed");
			Engine.RunSeconds(0.5f);
			Assert.Equal(GlobalObj.GetLocalizeString("#UI_QUESTPAENL_REWARD"), quest.m_progressLbl.text);
			run.Click(quest.gameObject);
			// Quest 1 pays 500 R-coins.
			Assert.EndsWith(" 500", Reward(run, "the reward dialog"));
			run.CloseDialog("OkBtn");
			Assert.True(GameServer.UserRecord.GetBit(run.Record.QuestFlag, 1));
			Assert.Equal(rcoin + 500, run.Record.RCoin);
			Assert.Equal(rcoin + 500, GlobalObj.myInfo.nRCoin);
			Assert.True(quest.m_recvRewardSpr.gameObject.activeSelf);

			QuestPanelTab daily = Object.FindObjectsOfType<QuestPanelTab>().First(t => t.GetCategory() == CommonDef.EQuestCategory.eQC_Today);
			run.Click(daily.gameObject);
			QuestPanelQuestList list = Object.FindObjectsOfType<QuestPanelQuestList>().First(l => l.IsTab(daily));
			// Switching tabs changes the panels' alpha: the daily list is at 1 and the achievement
			// list at 0.
			Assert.Equal(new[] { 1f, 0f }, new[] { list.GetComponent<UIPanel>().alpha, quest.transform.parent.parent.GetComponent<UIPanel>().alpha });
			Assert.StartsWith(GlobalObj.GetLocalizeString("#UI_QUESTPAENL_QUEST_RESET"), Look.FindActive("QuestPanel/TabList/DescLbl").GetComponent<UILabel>().text);
			QuestPanelQuestItem coins = GlobalObj.todayQuestList.Find(3);
			// 1000 = the attendance's 500 + quest 1's 500, counted in slot 3 on both sides.
			Assert.Equal(new[] { 1000, 1000 }, new[] { coins.m_nValue, run.Record.DailyValue[3] });
			run.Click(coins.gameObject);
			run.CloseDialog("OkBtn");
			Assert.True(run.Record.DailyTime[3] > 0 && GlobalObj.myInfo.m_todayQuestFlag.Get(3));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// J: a new day's first login: the notices (today-off ticked on the first, stored in SQLite, so the next login skips them),
	// then the attendance panel at day 1, whose rewards the server grants; my info shows the record.
	[Fact]
	public void NoticesTodayOffAttendanceDayOneAndMyInfo()
	{
		// The popups are left up, so the test meets the tutorial, the notices and attendance
		// itself.
		using (GameRun run = GameRun.Home((store, u) => { u.Attendance = 0; u.AttendanceTime = 0; }, popups: false))
		{
			// It waits at most 16 × 0.5 s = 8 s, clicking through the tutorial as it shows.
			for (int i = 0; i < 16 && !GameRun.IsShown(EPanelID.ePID_Notice); i++)   // the mission panel's tutorial first
			{
				Engine.RunSeconds(0.5f);
				if (GameRun.IsShown(EPanelID.ePID_Tutorial)) run.Click("TutorialNextBtn");
			}
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Notice), 1f, "the notices");
			Engine.RunSeconds(0.5f);
			run.Click("TodayOffBtn");
			// Each close may bring up the next notice, so the loop runs until none is shown.
			while (GameRun.IsShown(EPanelID.ePID_Notice)) { run.Click("NoticeCloseBtn"); Engine.RunSeconds(0.6f); }
			Assert.False(GlobalObj.ShowNotification());
			Assert.Equal(DateTime.Now.Date, GlobalObj.dbMng.GetNotificationTodayOffDateTime(SystemInfo.deviceUniqueIdentifier).Date);

			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Attendance), 5f, "the attendance panel");
			Assert.Equal(new[] { 1, 1 }, new[] { GlobalObj.myInfo.nAttendance, run.Record.Attendance });
			AttendanceRewardInfo day1 = GlobalObj.scriptMng.m_listAttendanceRewardInfo[0];
			// Starting at 1000 R-coins, day 1 adds its first reward.
			Assert.Equal(1000 + day1.m_rewardInfo[0].m_nValue, run.Record.RCoin);
			run.DismissPopups();
			Assert.Equal(new[] { run.Record.RCoin + "", run.Record.ECan + "" },     // the labels after OK hold the server's totals
				new[] { "RCoin", "ECan" }.Select(m => Look.FindActive("MainFramePanel/" + m + "/ValueLbl").GetComponent<UILabel>().text));

			run.Click("MyInfoBtn");
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_MyInfo), 3f, "my info");
			Assert.Contains(Object.FindObjectsOfType<UILabel>(), l => l.text == "RockFan" && Look.PathOf(l.transform).Contains("MyInfoPanel"));
			Assert.Empty(Engine.Exceptions);
		}
	}
}
