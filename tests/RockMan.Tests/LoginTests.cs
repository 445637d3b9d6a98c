using System.Collections.Generic;
using UnityEngine;
using Xunit;
using EPanelID = CommonDef.EPanelID;

// The login, from the title to Home against the game server stand-in: the touch connects, the gate info and
// the asset-bundle step lead to EVENT_APPLYASSETBUNDLE (UIScriptManager reads the tables), CG_LOGIN says whether the
// device still needs a nickname, CG_USER_DATA fills myInfo, and the UI goes Home.
public class LoginTests
{
	// the terms panel, then the nickname panel
	static void ToNicknamePanel(GameRun run)
	{
		run.ToTitle();
		run.Click("TitleSpr");
		run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_ConditionPolicy), 10f, "a new device is asked to agree to the terms");
		Engine.RunSeconds(0.5f);
		run.Click("AgreeBtn");
		run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_CreateUserName), 5f, "the nickname panel");
		Engine.RunSeconds(0.5f);
	}

	[Fact]
	public void NewDeviceChoosesItsNicknameAndReachesHome()
	{
		using (GameRun run = new GameRun())
		{
			ToNicknamePanel(run);
			run.Type("NameInput", "RockFan");
			run.Click("NameOkBtn");
			Assert.Equal("[ff0000]RockFan[-] " + GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_CHECK_NICKNAME"),
				run.Dialog("the nickname is confirmed first"));
			// The name stays empty on the server until Yes confirms it.
			Assert.Equal("", run.Record.Name);
			run.Click("YesBtn");
			run.RunUntil(GameRun.AtHome, 15f, "Home");

			Assert.Equal("RockFan", run.Record.Name);
			Assert.Equal("RockFan", GlobalObj.myInfo.sName);
			Assert.Equal(run.Record.UserId, GlobalObj.myInfo.lUserID);
			Assert.Equal(run.Record.RCoin, GlobalObj.myInfo.nRCoin);
			Engine.RunSeconds(1f);
			Assert.DoesNotContain(EPanelID.ePID_CreateUserName, GameRun.Shown());
			Assert.DoesNotContain(EPanelID.ePID_Title, GameRun.Shown());

			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void ReturningDeviceLogsStraightIn()
	{
		using (GameRun run = new GameRun((store, device) => store.GetOrCreate(device).Name = "OldFan"))
		{
			run.ToTitle();
			run.Click("TitleSpr");
			bool asked = false;
			run.RunUntil(() =>
			{
				// |= keeps a sighting of the terms or nickname panel from any poll before Home.
				asked |= GameRun.IsShown(EPanelID.ePID_ConditionPolicy) || GameRun.IsShown(EPanelID.ePID_CreateUserName);
				return GameRun.AtHome();
			}, 15f, "Home");
			Assert.False(asked);
			Assert.Equal("OldFan", GlobalObj.myInfo.sName);
		}
	}

	// CreateUserNamePanelBtn.CheckString: a word of Info/UserNameFilter anywhere in the name, or a character outside
	// Hangul/Kana/CJK/digits/Latin letters, gets the invalid-character dialog and nothing is sent; a name the server
	// finds taken comes back as an error that the nickname panel shows.
	[Fact]
	public void BadNicknamesAreRefused()
	{
		using (GameRun run = new GameRun((store, device) => GameRun.Player(store, "Roll")))
		{
			ToNicknamePanel(run);
			string invalid = GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_INVALID_CHAR");
			foreach (string name in new[] { "록맨관리자", "Rock!" })   // a filter word (Hangul letters), a character
			{
				run.Type("NameInput", name);
				run.Click("NameOkBtn");
				Assert.Equal(invalid, run.Dialog("a dialog for " + name));
				run.CloseDialog("OkBtn");
				Assert.True(GameRun.IsShown(EPanelID.ePID_CreateUserName));
			}
			// Neither refused name reached the server.
			Assert.Equal("", run.Record.Name);

			run.Type("NameInput", "Roll");                         // another player's name
			run.Click("NameOkBtn");
			run.Dialog("the nickname is confirmed first");
			// Yes sends the name; the server refuses it because Roll already has it.
			run.CloseDialog("YesBtn");
			UILabel error = Object.FindObjectOfType<CreateUserNamePanel>().m_errorMsgLbl;
			run.RunUntil(() => error.text.Length > 0, 5f, "the server's refusal shows");
			Assert.Equal(GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_NICKNAME_DUPLICATION"), error.text);
			Assert.Equal("", run.Record.Name);
			// The login stays at the nickname step, so another name can be sent.
			Assert.True(GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_CreateUserName));
		}
	}

	// NetworkBridge.OnConnectTimeout on the first login: two more tries without a word, then the timeout dialog and back
	// to waiting for a touch; the next touch connects again.
	[Fact]
	public void ConnectFailureShowsTheDialogAndATouchRetries()
	{
		using (GameRun run = new GameRun())
		{
			run.ToTitle();
			// The port is kept before Stop so the server can come back on it.
			int port = MobileDef.nGameServerPort;
			run.Server.Stop();                                     // the server goes away while the title waits
			run.Click("TitleSpr");
			List<int> tries = new List<int>();                     // NetworkBridge's count of silent retries, frame by frame
			run.RunUntil(() =>
			{
				int n = GameRun.Private<int>(GlobalObj.networkBridge, "m_nReconnectTryCnt");
				// Only changes are recorded, so the list reads as the counter's successive values.
				if (tries.Count == 0 || tries[tries.Count - 1] != n) tries.Add(n);
				return GameRun.IsShown(EPanelID.ePID_InfoDlg);
			}, 10f, "the connect-timeout dialog");
			// The first try, two silent retries, then the count resets to 0 as the dialog shows.
			Assert.Equal(new List<int> { 0, 1, 2, 0 }, tries);
			Assert.Equal(GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_ERROR_CONNECT_TIMEOUT"), run.Dialog("the connect-timeout dialog"));
			Assert.True(GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_WaitTouch));
			Assert.False(GlobalObj.networkBridge.IsConnected());
			run.CloseDialog("OkBtn");

			run.Server.Start(port, null);                          // back on the same port
			run.Click("TitleSpr");
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_ConditionPolicy), 10f, "connected: the terms panel");
		}
	}
}
