using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The start: RockManLobby as the host loads it runs LoadUI -> UIRoot -> every panel registers and hides,
// then the logo, then the title: the native side answers the gate info, the notice list and the load balancer are
// read from the web addresses, and the code waits for a touch.
public class LobbyStartTests
{
	[Fact]
	public void LobbyStartsAtTheTitleWithOnlyTheTitleShown()
	{
		using (GameRun run = new GameRun())
		{
			run.ToTitle();
			// The broadcast panel stays up alongside the title.
			Assert.Equal(new List<CommonDef.EPanelID> { CommonDef.EPanelID.ePID_Title, CommonDef.EPanelID.ePID_Broadcast },
				GameRun.Shown());                                  // the logo is over, every other panel hidden
			Assert.Equal(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_WAITTOUCH"),
				Look.FindActive("TitlePanel/MsgLbl").GetComponent<UILabel>().text);
			Assert.Equal(GameServer.HttpResponder.Notices.Length, GlobalObj.noticeList.Count);
			Assert.True(UICamera.AcceptsTouch);

			System.IO.TextWriter console = System.Console.Out;      // left alone 15 s, the title plays an intro movie
			System.IO.StringWriter movie = new System.IO.StringWriter();
			// The movie call is written to the console. Output is captured here and put back in
			// finally, so later tests keep the real console.
			System.Console.SetOut(movie);
			try { Engine.RunSeconds(15f); } finally { System.Console.SetOut(console); }
			Assert.Contains("Handheld.PlayFullScreenMovie Intro", movie.ToString());
			Assert.Empty(Engine.Exceptions);
		}
	}
}
