using System;
using UnityEngine;
using Xunit;
using EPanelID = CommonDef.EPanelID;

// A mission: Home -> mission card -> Ready -> CG_GAME_START -> loading -> the RockMan scene -> the run ->
// GameManager.SetPlayData -> back to the lobby -> the result panel -> CG_GAME_RESULT -> Home with the server's totals.
public class MissionRunTests
{
	const int kRCoin = 1000;

	// 1-1 (cleared before: clearMission 101) with 5 E-cans, the robot bought and main: CG_GAME_START takes one and counts
	// the play, on the server and in myInfo.
	static GameRun StartMission(int clearMission = 0, byte robot = 1)
	{
		// The robot's bit is 1 << (robot - 1); CutMan, robot 7, is bit 6 (64).
		GameRun run = GameRun.StartMission("1-1", (store, u) => { u.ECan = 5; u.RCoin = kRCoin; u.ClearMission = clearMission;
			u.RobotFlag |= 1 << (robot - 1); u.MyRobot = robot; });
		// The start takes one of the 5 E-cans and counts one play.
		Assert.Equal(new[] { 4, 1 }, new[] { run.Record.ECan, run.Record.PlayCnt });
		Assert.Equal(new[] { 4, 1 }, new[] { GlobalObj.myInfo.nECan, GlobalObj.myInfo.nPlayCnt });
		return run;
	}

	// The result panel until its close button (shown when its animation ends), then Home and its reward dialogs.
	static void CloseResult(GameRun run)
	{
		run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Result), 5f, "the result panel");
		GameObject close = null;
		run.RunUntil(() => (close = Look.FindActive("ResultCloseBtn")) != null, 20f, "the result's close button");
		run.Click(close);
		run.RunUntil(GameRun.AtHome, 10f, "Home again");
		run.DismissPopups();                                        // the reward dialogs add their rewards on OK
	}

	// CutMan (robot 7) throws a cutter 12 before the goal (z 270): it comes back during the clear.
	[Fact]
	public void ClearedMissionReachesTheServerAndHome()
	{
		using (GameRun run = StartMission(0, 7))
		{
			// 270 - 12 = 258. The character must be running, so the action button throws.
			run.RunUntil(() => GameManager.m_sCharacter.transform.position.z > 258f && GameManager.m_sCharacter.GetState() == Character.RUN_STATE, 60f, "12 before the goal");
			run.Click("ActionBtn");
			run.RunUntil(() => Application.loadedLevelName == "RockManLobby", 120f, "the mission ends");
			Assert.True(GlobalObj.gameEndInfo.bMissionResult);
			CloseResult(run);

			// 101 is now cleared, and 102 is the next mission.
			Assert.Equal(new[] { 101, 102 }, new[] { run.Record.ClearMission, run.Record.CurMission });
			Assert.Equal(new[] { 101, 102 }, new[] { GlobalObj.myInfo.nClearMission, GlobalObj.myInfo.nCurMission });
			// The total must exceed the coins alone, since the clear adds its reward.
			Assert.True(run.Record.RCoin > kRCoin + GlobalObj.gameEndInfo.nRCoin);   // the coins and the clear reward
			Assert.Equal(run.Record.RCoin, GlobalObj.myInfo.nRCoin);
			Assert.Equal(run.Record.Mission(101).BestScore, GlobalObj.missionResultList.Find(101).m_nScore);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// PausePanel's exit: SetPlayData(false), the failure tab, CG_GAME_RESULT not cleared: only the coins count.
	[Fact]
	public void PauseAndExitEndTheMissionAsAFailure()
	{
		using (GameRun run = StartMission())
		{
			Engine.RunSeconds(3f);
			run.Click("PauseBtn");
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Pause), 5f, "the pause panel");
			Assert.True(GameManager.IsPause());
			run.Click("ExitBtn");
			run.RunUntil(() => Application.loadedLevelName == "RockManLobby", 10f, "back to the lobby");
			Assert.False(GlobalObj.gameEndInfo.bMissionResult);
			CloseResult(run);

			Assert.Equal(0, run.Record.ClearMission);
			// A failure does not advance the current mission.
			Assert.Equal(101, GlobalObj.myInfo.nCurMission);
			// Only the coins picked up during the run are added to the 1000.
			Assert.Equal(kRCoin + GlobalObj.gameEndInfo.nRCoin, run.Record.RCoin);
			Assert.Equal(run.Record.RCoin, GlobalObj.myInfo.nRCoin);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// A cleared mission played again (its start kept in the DB) and left: within its cooldown the next start asks for
	// R-coins; No keeps Ready closed, Yes pays the server's price and opens Ready.
	[Fact]
	public void ReplayWithinTheCooldownAsksToPayRCoins()
	{
		using (GameRun run = StartMission(101))
		{
			run.Click("PauseBtn");
			run.Click("ExitBtn");
			run.RunUntil(() => Application.loadedLevelName == "RockManLobby", 10f, "back to the lobby");
			CloseResult(run);
			MissionPanelMissionItem mission = Array.Find(UnityEngine.Object.FindObjectsOfType<MissionPanelMissionItem>(), m => m.m_missionLbl.text == "1-1");
			run.Click(mission.gameObject);
			run.Click(mission.m_startBtnObj);
			// The pattern fixes the minutes at 4 and leaves the seconds and the price open.
			Assert.Matches("^남은 시간 4분 .*초. R코인 [0-9]+개로 바로 시작하시겠습니까\\?$", run.Dialog("the cooldown's price"));
			run.CloseDialog("NoBtn");
			Assert.False(GameRun.IsShown(EPanelID.ePID_Ready));
			run.Click(mission.m_startBtnObj);
			run.Dialog("the cooldown's price");
			int rcoin = run.Record.RCoin;
			run.CloseDialog("YesBtn");
			run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_Ready), 5f, "Ready");
			// The price paid must be between 20 and 620 R-coins.
			Assert.InRange(rcoin - run.Record.RCoin, 20, 620);
			Assert.Equal(run.Record.RCoin, GlobalObj.myInfo.nRCoin);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
