using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using EPanelID = CommonDef.EPanelID;

// The lobby's other jobs (jobs-lobby §5 B, K, L, M and the ranking), as a person does them after the login: the down
// and up menus, the money labels, the broadcast ticker, the E-can refill, the options kept in RockMan.DB, the
// withdrawal, the first-time tutorial, the back key and its quit dialog, a lost connection, the boss mission's ranking.
public class LobbyMiscTests
{
	/// <summary>
	/// Pressed for one frame; two more frames let the back-key handler act.
	/// </summary>
	static void Escape() { Engine.KeyDown(KeyCode.Escape); Engine.RunFrame(); Engine.KeyUp(KeyCode.Escape); Engine.RunFrames(2); }

	static string LabelOf(string path) { return Look.FindActive(path).GetComponent<UILabel>().text; }

	[Fact]
	public void DownMenuSwitchesSectionsAndTheFrameShowsMoneyAndBroadcasts()
	{
		using (GameRun run = GameRun.Home((store, u) => { u.LCell = 7; u.RCoin = 1234; u.ECan = 5; u.Heart = 12; }))
		{
			// Heart shows the current count over the maximum.
			Assert.Equal(new[] { "7", "1234", "5", "12/1000" }, new[] { "LCell", "RCoin", "ECan", "Heart" }.Select(m => LabelOf("MainFramePanel/" + m + "/ValueLbl")));
			EPanelID[] sections = { EPanelID.ePID_CharShop, EPanelID.ePID_MemoryShop, EPanelID.ePID_ItemShop, EPanelID.ePID_Friend, EPanelID.ePID_Mission };
			string[] buttons = { "RobotShopMenuBtn", "MemoryCardMenuBtn", "ShopMenuBtn", "FriendMenuBtn", "MissionMenuBtn" };
			UISprite title = Look.FindActive("MainFramePanel/Title/TitleSpr").GetComponent<UISprite>();
			for (int i = 0; i < sections.Length; i++)
			{
				run.Click(buttons[i]);
				run.DismissPopups();                               // a section's first-time tutorial
				// The section must show and the other four must be hidden.
				run.RunUntil(() => GameRun.IsShown(sections[i]) && sections.Count(GameRun.IsShown) == 1, 3f, buttons[i] + " shows its section alone");
				// "32415"[i] picks each section's digit: CharShop gives "MainFrame03", Mission
				// gives "MainFrame05".
				run.RunUntil(() => title.spriteName == "MainFrame0" + "32415"[i], 2f, "the frame's title for " + sections[i]);
			}

			// the up menu slides (its toggle plays its tween); its buttons open their popups (PanelOpenBtn)
			Transform upMenu = Look.FindActive("MainFramePanel/UpMenu").transform;
			// Taken before the toggle, so any change shows that the tween ran.
			Vector3 slid = upMenu.localPosition;
			run.Click("UpMenuToggleBtn");
			run.RunUntil(() => upMenu.localPosition != slid, 1f, "the up menu slides");
			run.Click("QuestBtn");
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Quest), 3f, "the quest panel");

			// a server notice comes into the ticker's last line; the frame's broadcast button rolls the log down
			Assert.Equal(1, run.Server.Notice("Server check at 6"));
			string text = string.Format(GlobalObj.GetLocalizeString("#UI_BROADCASTPANEL_MSG_NOTICE"), "Server check at 6");
			// The ticker's line items exist before the notice; waiting only needs their texts to
			// change.
			BroadcastPanelLogItem[] lines = UnityEngine.Object.FindObjectsOfType<BroadcastPanelLogItem>();
			run.RunUntil(() => lines.Any(l => l.GetText() == text), 5f, "the notice in the ticker");
			run.Click("BroadcastBtn");
			Transform log = Look.FindActive("BroadcastPanel/LogPanel").transform;
			// Rolled down means the log has moved to at least −399 on y.
			run.RunUntil(() => log.localPosition.y <= -399f, 3f, "the log rolled down");
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void EmptyECanIsRefilledByTheServerAfterTenMinutes()
	{
		// Refilled 605 s ago, five seconds past the 10 minutes, so one can is due: 3 → 4.
		using (GameRun run = GameRun.Home((store, u) => { u.ECan = 3; u.CoinRefreshTime = GameServer.RecordStore.Now() - 605; }))
		{
			run.RunUntil(() => GlobalObj.myInfo.nECan == 4, 5f, "CG_CHARGE_COIN's answer");
			Assert.Equal(4, run.Record.ECan);
			StatePanelECanLbl ecan = UnityEngine.Object.FindObjectOfType<StatePanelECanLbl>();
			Engine.RunFrames(2);
			// The countdown restarts at 10:00 and may have ticked up to a minute, down to 09:00.
			Assert.Matches("^(10:00|09:[0-5][0-9])$", ecan.m_timeLbl.text);   // the next can's countdown
			// Four cans lit, the fifth dark.
			Assert.Equal(new[] { true, true, true, true, false }, ecan.m_ECanObj.Select(o => o.activeSelf));
		}
	}

	static OptionPanelItem Option(CommonDef.EOptionType type)
	{ return Array.Find(UnityEngine.Object.FindObjectsOfType<OptionPanelItem>(), o => o.m_eOptionType == type); }

	[Fact]
	public void OptionsAreInTheDatabaseAfterARestartAndWithdrawalDeletesTheAccount()
	{
		using (GameRun run = GameRun.Home())
		{
			run.Click("OptionBtn");
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Option), 3f, "the option panel");
			run.Click(Option(CommonDef.EOptionType.eOT_BackgroundMusic).m_rightBtn.gameObject);   // off
			run.Click(Option(CommonDef.EOptionType.eOT_Control).m_leftBtn.gameObject);           // buttons
			run.Click(Option(CommonDef.EOptionType.eOT_ScreenOff).m_leftBtn.gameObject);         // keep the screen on
			Assert.False(GlobalObj.rockManUIMain.m_bgmAudioSource.enabled);
			Assert.True(Option(CommonDef.EOptionType.eOT_BackgroundMusic).m_rightBtn.m_pressedSpr.gameObject.activeSelf);
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			run.Click("OptionCloseBtn");
			// Restart keeps the device and data folder, so RockMan.DB from before is read again.
			run.Restart();
			run.ToTitle();                                         // the items read the options as the lobby starts
			Assert.Equal(new[] { 0, 1, 1 }, new[] { GlobalObj.optionInfo.m_nBGM, GlobalObj.optionInfo.m_nControl,
				GlobalObj.dbMng.GetOption(run.Device, "screen_off", 0) });
			Assert.False(GlobalObj.rockManUIMain.m_bgmAudioSource.enabled);
			Assert.Equal(1, GlobalObj.optionInfo.m_nSound);        // untouched: the default

			// the app-info tab: the service center's page, and the withdrawal
			run.Login();
			run.DismissPopups();
			run.Click("OptionBtn");
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Option), 3f, "the option panel");
			run.Click(Array.Find(UnityEngine.Object.FindObjectsOfType<OptionPanelTab>(),
				t => t.m_nameLbl.text == GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_BTN_APPINFO")).gameObject);
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();                 // Application.OpenURL logs the address
			Console.SetOut(log);
			// The console is restored in finally, so a failing click leaves no redirected output
			// for later tests.
			try { run.Click("ServiceCenterBtn"); } finally { Console.SetOut(console); }
			// The name comes from Home's seed, "RockFan".
			Assert.Contains("Application.OpenURL: " + MobileDef.sInquiryLink + "?name=RockFan", log.ToString());
			run.Click("WithdrawBtn");
			Assert.Equal(GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_WITHDRAW"), run.Dialog("the withdrawal is asked first"));
			run.Click("YesBtn");
			run.RunUntil(() => Engine.QuitRequested, 5f, "CG_MEMBER_SECESSION's answer quits");
			// After the withdrawal, the server holds no record for the device.
			Assert.Null(run.Record);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void TutorialPagesShowOnceForEachSection()
	{
		using (GameRun run = GameRun.Home(null, popups: false))
		{
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Tutorial), 5f, "the mission panel's tutorial at Home");
			Engine.RunSeconds(0.5f);
			Assert.NotNull(Look.FindActive("TutorialPanel/Pages/Mission1"));
			run.Click("TutorialNextBtn");
			Assert.Equal(new[] { false, true }, new[] { "Mission1", "Mission2" }.Select(p => Look.FindActive("TutorialPanel/Pages/" + p) != null));
			run.Click("TutorialNextBtn");
			run.RunUntil(() => !GameRun.IsShown(EPanelID.ePID_Tutorial), 3f, "the last page closes the tutorial");
			// The key is 1 once the mission tutorial has been seen; it keeps the tutorial from
			// returning.
			Assert.Equal(1, ResourceManager.instance.LoadInt("TUTORIAL_MISSIONPANEL_KEY"));
			run.DismissPopups();

			run.Click("FriendMenuBtn");
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Tutorial) && Look.FindActive("TutorialPanel/Pages/Friend1") != null, 3f, "the friend panel's tutorial");
			run.DismissPopups();
			run.Click("MissionMenuBtn");
			// Two seconds for a tutorial to appear if it were going to.
			Engine.RunSeconds(2f);
			Assert.False(GameRun.IsShown(EPanelID.ePID_Tutorial));   // seen already
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void BackKeyGoesToMissionsThenAsksToQuitAndYesQuits()
	{
		using (GameRun run = GameRun.Home())
		{
			run.Click("FriendMenuBtn");
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Friend), 3f, "the friend panel");
			run.DismissPopups();                                   // its first-time tutorial
			Escape();                                              // not on the missions: back to them
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Mission) && !GameRun.IsShown(EPanelID.ePID_Friend), 3f, "the missions");
			Escape();
			Assert.Equal(GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_APPLICATION_QUIT"), run.Dialog("Escape on the missions: the quit dialog"));
			Escape();                                              // Escape on a dialog is its No
			run.RunUntil(() => !GameRun.IsShown(EPanelID.ePID_InfoDlg), 3f, "Escape closes the dialog");
			Assert.False(Engine.QuitRequested);
			Escape();
			run.Dialog("the quit dialog again");
			run.Click("YesBtn");
			// Checked right away: the Yes answer quits within the click's two frames.
			Assert.True(Engine.QuitRequested);
		}
	}

	// The server goes away: the receive thread finds the connection closed at once, the dialog's OK reconnects
	// to the server back on its port and CG_USER_RECONNECT names the device again.
	[Fact]
	public void LostConnectionIsReportedAndOkReconnects()
	{
		using (GameRun run = GameRun.Home())
		{
			// The port is read before the stop, so the new server listens where the client
			// reconnects.
			int port = MobileDef.nGameServerPort;
			run.Server.Stop();
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_InfoDlg), 5f, "the closed connection");
			Assert.Equal(GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_ERROR_DISCONNECT"), run.Dialog("the disconnect dialog"));
			GameServer.Server again = new GameServer.Server { Output = null };
			try
			{
				again.Start(port, null);
				run.Click("OkBtn");
				// The new server starts with an empty store, so a record for the device can only
				// come from the reconnect.
				run.RunUntil(() => { lock (again.Store.Lock) return again.Store.Find(run.Device) != null; }, 5f, "CG_USER_RECONNECT");
				Assert.True(GlobalObj.networkBridge.IsConnected());
			}
			finally { again.Stop(); }
		}
	}

	[Fact]
	public void BossMissionRankButtonShowsTheServersRanking()
	{
		// Scores in slot 2 put the seeded player between Blues and Roll: 7000, 6000, 5000.
		using (GameRun run = GameRun.Home((store, u) => { GameRun.Player(store, "Blues").RankBest[2] = 7000; GameRun.Player(store, "Roll").RankBest[2] = 5000;
			u.RankBest[2] = 6000; }))
		{
			run.Click("RankBtn");                                  // the event (type 4) brings the boss mission 10101
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Rank), 5f, "the rank panel");
			Engine.RunSeconds(0.5f);                               // its fade-in
			RankPanelRankItem[] rows = Look.FindActive("RankPanel/RankPanelRankList/Grid").GetComponentsInChildren<RankPanelRankItem>();
			Assert.Equal(new[] { "1 Blues 7000", "2 RockFan 6000", "3 Roll 5000" }, rows.Select(Row));
			// The MyInfo row repeats the player's own place and score.
			Assert.Equal("2 RockFan 6000", Row(Look.FindActive("RankPanel/MyInfo").GetComponent<RankPanelRankItem>()));
			Assert.Equal("Boss mission ranking", LabelOf("RankPanel/TabList/Grid/RankPanelTab/NameLbl"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	static string Row(RankPanelRankItem item)
	{ return string.Join(" ", new[] { "m_rankLbl", "m_nameLbl", "m_scoreLbl" }.Select(f => GameRun.Private<UILabel>(item, f).text)); }
}
