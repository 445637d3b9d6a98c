using System;
using UnityEngine;
using Xunit;
using EPanelID = CommonDef.EPanelID;

// In a mission: a person's swipes, taps, keys, HUD buttons and cards move, jump, shoot and
// fire skills; coins fill the energy label; the boss mission's talk waits for a click, its boss stops the run until
// killed, stage 4 follows and ends it; the random mission opens after 1-1 and hurts. (1-1 with no input and pause +
// exit: MissionRunTests.)
public class InGameTests
{
	// The mission of that label, running, with those cards equipped and a friend (Roll) lending friendCard on Ready.
	static GameRun StartMission(string label, int clearMission = 0, int myCard = 0, int partnerCard = 0, int friendCard = 0)
	{
		return GameRun.StartMission(label, (store, u) =>
		{
			// The mission after the last one cleared is the current one.
			if (clearMission != 0) { u.ClearMission = clearMission; u.CurMission = clearMission + 1; }
			// Card ids 9001–9003 are fixed and distinct; the slot fields refer to a card by its
			// id.
			if (myCard != 0) { u.Cards.Add(new GameServer.Card { Id = 9001, Type = myCard }); u.MyCardId = 9001; }
			if (partnerCard != 0) { u.Cards.Add(new GameServer.Card { Id = 9002, Type = partnerCard }); u.PartnerCardId = 9002; }
			if (friendCard == 0) return;
			GameServer.UserRecord roll = GameRun.Player(store, "Roll", u);
			roll.Cards.Add(new GameServer.Card { Id = 9003, Type = friendCard });
			roll.MyCardId = 9003;
		}, friendCard != 0);
	}

	// A finger on the screen (HudPanelController's slide control, the default option), as the host's `swipe dx dy`.
	static void Swipe(float dx, float dy)
	{
		// No target object: the touch lands on the screen and moves by dx, dy.
		Look.Touch(null, ok => { }, dx, dy);
		Engine.RunFrames(4);
	}

	// A HUD button held for a frame (its OnPress sets the key Player.KeyProc reads), then released.
	static void Press(string name)
	{
		GameObject go = Look.FindActive(name);
		Assert.True(Engine.RunUntil(() => UICamera.CanTouch(go), 5f), "touch on " + name);
		// The press is held for exactly one frame; the HUD sets the key on press, and
		// Player.KeyProc reads it in that frame.
		Engine.Post(() => UICamera.SimulatePress(go, true));
		Engine.RunFrame();
		Engine.Post(() => UICamera.SimulatePress(go, false));
		Engine.RunFrame();
	}

	static Vector3 PlayerPos { get { return GameManager.m_oPlayer.transform.position; } }

	static string Label(string name) { return Look.FindActive(name)?.GetComponent<UILabel>()?.text; }

	// The slots hold card 3001 (skill 8, every enemy killed) and 2003 (skill 7, invincible); the friend's 4003 (13).
	[Fact]
	public void SwipesKeysTapsAndCardsMoveJumpShootAndFireSkills()
	{
		using (GameRun run = StartMission("1-1", 0, 3001, 2003, 4003))
		{
			Swipe(-200, 0);                                        // left lane
			Engine.RunFrames(30);
			// Compared to one decimal place: the left lane sits 2.4 left of the centre.
			Assert.Equal(-2.4f, PlayerPos.x, 1);
			// A key held for one frame moves one lane right, from −2.4 to 0.
			Engine.KeyDown(KeyCode.RightArrow); Engine.RunFrame(); Engine.KeyUp(KeyCode.RightArrow);   // keyboard: centre
			Engine.RunFrames(30);
			Assert.Equal(0f, PlayerPos.x, 1);
			Swipe(0, 200);                                         // up: a jump
			run.RunUntil(() => PlayerPos.y > 2f, 1f, "the robot in the air");
			run.RunUntil(() => PlayerPos.y < 0.1f && GameManager.m_sCharacter.GetState() == 4, 3f, "landed, running");
			Assert.Equal(1, GameManager.m_sPlayData.nJump);        // the jump sub-mission's count
			run.RunUntil(() =>                                     // the HUD's attack button (once not hurt)
			{
				if (GameManager.m_sCharacter.GetState() == 4) Press("ActionBtn");
				else Engine.RunFrame();
				return GameManager.m_sCharacter.GetState() == 8;
			}, 3f, "an attack from ActionBtn");

			// the memory cards on the HUD: each fires its skill once; the kills charge the attribute gauge, whose tap
			// is the robot's skill
			Character robot = GameManager.m_sCharacter;
			int kills = GameManager.GetPlayData(3);
			run.Click("MyCard");
			Assert.True(robot.IsBuff(Buff.ENEMYKILL));
			run.Click("PartnerCard");
			Assert.True(robot.IsBuff(Buff.INVINCIBLE));
			Assert.Equal(2, GameManager.m_sPlayData.nCard);
			run.Click("FriendCard");
			Assert.True(robot.IsBuff(Buff.ADDABILITY));
			Assert.Equal(1, GameManager.m_sPlayData.nFriend);
			Assert.False(UICamera.CanTouch(Look.FindActive("FriendCard")));   // once a mission
			// More than one kill since MyCard fired: the card's own kills, not a single chance
			// kill.
			run.RunUntil(() => GameManager.GetPlayData(3) > kills + 1, 5f, "the card's kills");
			run.RunUntil(() => GameRun.Private<int>(GameManager.m_sPlayer, "m_nActGage") >= Player.MAX_ACTION, 10f, "the gauge full");
			// The gauge is tapped only once the robot is running again.
			run.RunUntil(() => robot.GetState() == 4, 3f, "running");
			run.Click("AttrActionGage");
			Assert.Equal(1, GameManager.m_sPlayData.nSkill);
			Assert.True(GameRun.Private<int>(GameManager.m_sPlayer, "m_nActGage") < Player.MAX_ACTION);

			// then taps shoot ahead in the centre lane until an enemy there dies: its score, on the HUD
			bool shot = false;
			int dead = GameManager.GetPlayData(3), score = GameManager.m_sPlayData.nScore;
			run.RunUntil(() =>
			{
				// A swipe with no movement is a tap: a shot ahead in the current lane.
				Swipe(0, 0);
				Engine.RunFrames(6);
				// Kept across loop passes, since a bullet may be gone before the kill is seen.
				shot |= UnityEngine.Object.FindObjectsOfType<Bullet>().Length > 0;
				return GameManager.GetPlayData(3) > dead;
			}, 20f, "an enemy shot dead");
			Assert.True(shot);
			Assert.True(GameManager.m_sPlayData.nScore > score);
			// The HUD updates its labels after the data does, so each label is waited for.
			run.RunUntil(() => Label("ScoreLbl") == GameManager.m_sPlayData.nScore.ToString(), 3f, "the score on the HUD");
			Assert.True(GameManager.m_sPlayData.nCoin > 0);                                   // the coins run through
			run.RunUntil(() => Label("EnergyLbl") == GameManager.m_sPlayData.nCoin.ToString(), 3f, "the coins on the HUD");

			Assert.Empty(Engine.Exceptions);
		}
	}

	// 10101 (listed while the server's event quest names it): event 1 SAYs and waits for NextBtn; event 2 shows the
	// CutMan boss and stops the run (STANDING) until it dies; event 3 runs on and LOADMAPFILE 4 appends stage 4,
	// whose Event004 holds the only ENDGAME: the clear proves stage 4 ran.
	[Fact]
	public void BossMissionTalksFightsTheBossAndEndsInStage4()
	{
		using (GameRun run = StartMission("Boss mission", 101, 5002))
		{
			Assert.Equal(new[] { 3 }, GlobalObj.gameStartInfo.m_listStage.ToArray());
			GameObject next = null;
			run.RunUntil(() => (next = Look.FindActive("NextBtn")) != null && UICamera.CanTouch(next), 10f, "the talk's next button");
			Assert.Equal(GlobalObj.GetLocalizeString("#UI_PROLOGUE_MSG_12"), Label("DefaultMsgLbl"));
			// The event flag stays false while the talk waits for NextBtn.
			Assert.False(ScriptManager.m_bEvent);                  // the script waits for the click
			run.Click(next);
			run.RunUntil(() => !GameRun.IsShown(EPanelID.ePID_ProgressDlg), 2f, "the talk closes");

			Character boss = null;
			run.RunUntil(() => (boss = Array.Find(UnityEngine.Object.FindObjectsOfType<Character>(), c => c.CompareTag("Enemy"))) != null, 10f, "the boss");
			run.RunUntil(() => GameManager.IsMode(PlayerMode.STANDING), 5f, "the run stops before the boss");
			Assert.True(Look.FindActive("BossHPGage") != null);
			// The distance at the stop: the boss fight must not add to it.
			float stop = GameManager.m_fDistance;
			run.Click("MyCard");                                   // card 5002: attack +60 % for 10 s
			run.RunUntil(() =>
			{
				float dx = boss.transform.position.x - PlayerPos.x;    // follow the boss's lane and shoot
				// Lanes are 2.4 apart, so any offset beyond 1.2 (half a lane) puts the boss in
				// another lane; a swipe moves toward it, otherwise the swipe is a tap that shoots.
				Swipe(dx < -1.2f ? -200 : dx > 1.2f ? 200 : 0, 0);
				Engine.RunFrames(6);
				return GameManager.GetPlayData(5) == 1;
			}, 60f, "the boss dead");
			Assert.Equal(stop, GameManager.m_fDistance, 1);           // no step forward while it lived

			run.RunUntil(() => Application.loadedLevelName == "RockManLobby", 40f, "the mission ends");
			Assert.True(GlobalObj.gameEndInfo.bMissionResult);
			Assert.Equal(1, GlobalObj.gameEndInfo.nBossKillCnt);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// 102 is listed once 101 is cleared; a first play runs its stage 2 (a GameInfo row with the random road 999).
	// With no input its obstacles and shooting enemies hurt the robot, not to death.
	[Fact]
	public void RandomMissionOpensAfter101AndRunsToItsEnd()
	{
		using (GameRun run = StartMission("1-2", 101))
		{
			Assert.Equal(102, GlobalObj.gameStartInfo.nMission);
			Assert.Equal(new[] { 2 }, GlobalObj.gameStartInfo.m_listStage.ToArray());
			run.RunUntil(() => Application.loadedLevelName == "RockManLobby", 60f, "the mission ends");
			Assert.True(GlobalObj.gameEndInfo.bMissionResult);
			// Hurt but alive: 1 ≤ HP ≤ max − 1.
			Assert.InRange(GlobalObj.gameEndInfo.nLastHP, 1, GlobalObj.gameEndInfo.nMaxHP - 1);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
