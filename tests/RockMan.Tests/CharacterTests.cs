using System.Globalization;
using UnityEngine;
using Xunit;
using EPanelID = CommonDef.EPanelID;

// Character.RecvDamage on the player's RockMan (Prefab/Player/RockMan) in mission 1-1, hit as Bullet and Enemy hit it
// (SendMessage "RecvDamage", before the stage's first enemy comes near): damage less defence (its PlayerInfo row's plus
// both equipped cards', GameManager.GetCardData), never a heal; a second hit in a row knocks the robot down, and down it
// takes no hit; the shield card (MyCard, skill 2) takes one hit; a hit that blinks makes the next ones miss; the
// invincible card (PartnerCard, skill 7) takes every hit for its time; hits until 0 HP kill it, and the mission ends as
// failed. The tables' decimals read alike on a phone that writes them with a comma.
public class CharacterTests
{
	static void Hit(float damage, bool skipBlink = false)
	{
		// bSkip stops the blink; a blinking hit makes the next hits miss.
		Damage d = new Damage { fDamage = damage, fAlpha = 1f, bSkip = skipBlink };
		GameManager.m_oPlayer.SendMessage("RecvDamage", d);
	}

	[Fact]
	public void HitsFollowTheDamageRuleUntilDeathFailsTheMission()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE writes decimals with a comma; restored in finally even when an assertion throws.
		CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
		try
		{
			using (GameRun run = GameRun.StartMission("1-1", (store, u) => { u.Cards.Add(new GameServer.Card { Id = 9001, Type = 1002 }); u.MyCardId = 9001;
				u.Cards.Add(new GameServer.Card { Id = 9002, Type = 2003 }); u.PartnerCardId = 9002; }))
			{
				Character robot = GameManager.m_sCharacter;
				ScriptMemoryCardInfo[] slot = GlobalObj.gameStartInfo.lMemoryCardSlot;
				// 5 from the row plus 0.5 and 0.8 from the cards: 6.3, to 3 decimals.
				Assert.Equal(5f + slot[0].fAttrDefence + slot[1].fAttrDefence, GameRun.Private<float>(robot, "m_fDE"), 3);
				Assert.Equal(new[] { 0.5f, 0.8f, 0.3f + 0.1f + 0.2f }, new[] { slot[0].fAttrDefence, slot[1].fAttrDefence, GameRun.Private<float>(robot, "m_fAS") });
				float de = GameRun.Private<float>(robot, "m_fDE") + GameRun.Private<float>(robot, "m_fAddDE");
				int hp = robot.GetHP();
				// Below defence: HP unchanged, never healed.
				Hit(de - 5f, true);
				Assert.Equal(hp, robot.GetHP());
				// Each costs 10 HP; the second in a row knocks the robot down.
				Hit(de + 10f, true);
				Hit(de + 10f, true);
				Assert.Equal(Character.BACKWARD_STATE, robot.GetState());
				// Down, this one costs nothing: still 20 lost.
				Hit(de + 10f, true);
				Assert.Equal(hp - 20, robot.GetHP());

				run.RunUntil(() => robot.GetState() == Character.RUN_STATE, 3f, "up again");
				run.Click("MyCard");
				// The shield takes this hit; the next costs 10 and blinks, so the third misses.
				Hit(de + 50f);
				Assert.Equal(hp - 20, robot.GetHP());
				Hit(de + 10f);
				Hit(de + 10f);
				Assert.Equal(hp - 30, robot.GetHP());

				run.Click("PartnerCard");
				Engine.RunSeconds(1.5f);                                   // the blink (fAlpha 1 s) over
				Hit(de + 10f);
				Assert.Equal(hp - 30, robot.GetHP());
				// Each hit costs 30 HP once the invincible time runs out; 15 s bounds it.
				run.RunUntil(() => { Hit(de + 30f); return robot.GetState() == Character.DEAD_STATE; }, 15f, "dead");
				Assert.True(GlobalObj.hud.msgMissionFailure.gameObject.activeSelf);
				run.RunUntil(() => Application.loadedLevelName == "RockManLobby", 10f, "back to the lobby");
				Assert.False(GlobalObj.gameEndInfo.bMissionResult);
				ResultPanelFailureTab failure = null;
				run.RunUntil(() => (failure = Object.FindObjectOfType<ResultPanelFailureTab>()) != null, 5f, "the result panel's failure tab");
				Assert.EndsWith(GlobalObj.GetLocalizeString("#UI_RESULTPANEL_MISSION_FAILURE"), failure.m_resultLbl.text);
				Assert.Empty(Engine.Exceptions);
			}
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}
}
