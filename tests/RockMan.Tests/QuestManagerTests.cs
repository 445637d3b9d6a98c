using UnityEngine;
using Xunit;
using CommonDef;

// QuestManager, driven as NetworkBridge / InfoDlgPanel / the result panel drive it: the events add to the record
// (achievements, GetCnt) and to each daily/weekly quest item (UI/Prefabs/QuestPanelQuestItem, made as QuestPanelList
// makes it); GetNoticeCnt counts the items whose target is reached and whose reward is not taken yet; CheckSubMission
// judges a game result.
public class QuestManagerTests
{
	// quest condition types (CommonDef.QUEST_ID)
	const int PLAYCOUNT = 1, ZONEMASTER = 2, MONEYACQUIRE = 5, MONEYCONSUME = 6, PLAYROCKMAN = 7, CARDGRADE_1 = 17,
		KILLENEMY = 25, KILLBOSS = 26;

	/// <summary>
	/// Made as QuestPanelList makes it and added to its category's list, the list GetNoticeCnt
	/// walks.
	/// </summary>
	static QuestPanelQuestItem Item(EQuestCategory category, int id, int type, int need, int param2 = 0)
	{
		QuestPanelQuestItem q = ((GameObject)Object.Instantiate(Resources.Load("UI/Prefabs/QuestPanelQuestItem"))).GetComponent<QuestPanelQuestItem>();
		ScriptQuestInfo info = new ScriptQuestInfo();
		info.m_nID = id; info.m_nConditionType = type; info.m_nConditionParam1 = need; info.m_nConditionParam2 = param2;
		q.Init(category, info);
		(category == EQuestCategory.eQC_Achievement ? GlobalObj.questList
			: category == EQuestCategory.eQC_Today ? GlobalObj.todayQuestList : GlobalObj.weekQuestList).m_list.Add(q);
		return q;
	}

	static GameEndInfo Result(int seconds, int rcoin, int enemies, int bosses)
	{
		GameEndInfo e = new GameEndInfo();
		e.nSecond = seconds; e.nRCoin = rcoin; e.nEnemyKillCnt = enemies; e.nBossKillCnt = bosses;
		return e;
	}

	[Fact]
	public void EventsCountTowardsQuestsAndCompletedOnesAreNoticed()
	{
		// QuestManager works on GlobalObj state, so every global it reads is replaced with a fresh
		// one.
		Engine.Reset();
		GlobalObj.myInfo = new UserInfo();
		GlobalObj.questMng = new QuestManager();
		GlobalObj.scriptMng = new UIScriptManager();
		GlobalObj.questList = new QuestList();
		GlobalObj.todayQuestList = new QuestList();
		GlobalObj.weekQuestList = new QuestList();
		new GameObject("Localization").AddComponent<Localization>();   // the quest items' labels (the lobby's UIRoot holds it)
		QuestManager qm = GlobalObj.questMng;

		QuestPanelQuestItem money = Item(EQuestCategory.eQC_Achievement, 1, MONEYACQUIRE, 800);
		QuestPanelQuestItem bossDone = Item(EQuestCategory.eQC_Achievement, 2, KILLBOSS, 2);
		GlobalObj.myInfo.m_questFlag.Set(2, true);          // reward already taken
		// Zone 1 needs 3 cleared missions.
		QuestPanelQuestItem zone = Item(EQuestCategory.eQC_Achievement, 3, ZONEMASTER, 3, 1);
		QuestPanelQuestItem spend = Item(EQuestCategory.eQC_Today, 1, MONEYCONSUME, 100);
		QuestPanelQuestItem kills = Item(EQuestCategory.eQC_Today, 2, KILLENEMY, 12);
		QuestPanelQuestItem cards = Item(EQuestCategory.eQC_Today, 3, CARDGRADE_1 + 1, 2);
		QuestPanelQuestItem plays = Item(EQuestCategory.eQC_Week, 1, PLAYCOUNT, 2);
		ScriptMemoryCardInfo grade2 = new ScriptMemoryCardInfo();
		grade2.m_nID = 12; grade2.m_nType = 5012; grade2.m_nGrade = 2;
		GlobalObj.scriptMng.m_listScriptMemoryCardInfo.Add(grade2);
		// The mission table that ZONEMASTER counts in. 103 is not cleared yet and 201 is another
		// zone, so zone 1 stays at 2 of 3.
		foreach (int id in new[] { 100, 101, 102, 103, 201 })
		{
			ScriptMissionInfo m = new ScriptMissionInfo();
			m.m_nID = id;
			GlobalObj.scriptMng.m_listMissionInfo.Add(m);
		}
		GlobalObj.myInfo.nClearMission = 102;

		// two games (recv_CG_GAME_RESULT), a shop purchase and a reward (RCoin), the same card kind twice
		GameStartInfo start = new GameStartInfo();
		// Robots 1 and 3 in the slots for both games.
		start.nRobotSlot[0] = 1; start.nRobotSlot[1] = 3;
		qm.UpdateGameStartInfo(start);
		qm.UpdateGameEndInfo(Result(95, 300, 6, 1));
		qm.UpdateGameStartInfo(start);
		qm.UpdateGameEndInfo(Result(80, 250, 5, 0));
		qm.UpdateRCoin(0, 120);
		qm.UpdateRCoin(250, 0);
		MemoryCardInfo card = new MemoryCardInfo();
		card.nType = 5012;
		qm.AddMemoryCard(card);
		qm.AddMemoryCard(card);

		// 300 + 250 from the two games, plus the 250 reward, is 800: exactly the target.
		Assert.Equal(800, qm.GetCnt(money.m_questInfo));
		Assert.Equal(2, qm.GetCnt(zone.m_questInfo));       // 101, 102 of zone 1 (100 is the zone itself)
		ScriptQuestInfo rockman = new ScriptQuestInfo(); rockman.m_nConditionType = PLAYROCKMAN;
		ScriptQuestInfo iceman = new ScriptQuestInfo(); iceman.m_nConditionType = PLAYROCKMAN + 5;
		Assert.Equal(2, qm.GetCnt(rockman));
		Assert.Equal(0, qm.GetCnt(iceman));
		Assert.Equal(1, GlobalObj.myInfo.m_record.nCardAcq);    // one kind of card
		// Index 1 holds grade 2, the grade of card 5012 in the card table.
		Assert.Equal(1, GlobalObj.myInfo.m_record.nCardGradeCnt[1]);
		// Only the UpdateRCoin(0, 120) spending counts.
		Assert.Equal(120, spend.m_nValue);
		// 6 + 5 enemies; the boss kill is not added here, unlike eSMT_KillEnemy.
		Assert.Equal(11, kills.m_nValue);
		Assert.Equal(2, cards.m_nValue);                     // daily quests count every card got
		Assert.Equal(2, plays.m_nValue);

		// achievement: money reached, boss quest rewarded, zone 2/3; daily: spend and cards reached, kills 11/12
		Assert.Equal(1, qm.GetNoticeCnt(EQuestCategory.eQC_Achievement));
		Assert.Equal(2, qm.GetNoticeCnt(EQuestCategory.eQC_Today));
		Assert.Equal(1, qm.GetNoticeCnt(EQuestCategory.eQC_Week));
		GlobalObj.myInfo.m_weekQuestFlag.Set(1, true);      // weekly reward taken: (a new item) no longer noticed
		GlobalObj.weekQuestList.m_list.Clear();
		// Put at its target, so only the taken-reward flag keeps it from being noticed.
		Item(EQuestCategory.eQC_Week, 1, PLAYCOUNT, 2).SetValue(2);
		// 1 achievement + 2 daily + 0 weekly.
		Assert.Equal(3, qm.GetNoticeCnt());
		Assert.Equal(0, qm.GetNoticeCnt(EQuestCategory.eQC_Event));
	}

	[Fact]
	public void SubMissionRules()
	{
		QuestManager qm = new QuestManager();
		GameEndInfo e = Result(95, 300, 6, 1);
		e.nAttrActionCnt = 4; e.nLastHP = 30; e.nMaxHP = 100; e.nObstacleCnt = 2; e.nJumpCnt = 9;
		// eSMT_UseCharacter is judged on GlobalObj.gameStartInfo's robot slots.
		GlobalObj.gameStartInfo = new GameStartInfo();
		GlobalObj.gameStartInfo.nRobotSlot[0] = 1; GlobalObj.gameStartInfo.nRobotSlot[1] = 3;
		System.Func<ESubMissionType, int, bool> check = (type, value) =>
		{
			ScriptSubMission s = new ScriptSubMission();
			s.m_nType = (int)type; s.m_nValue = value;
			return qm.CheckSubMission(s, e);
		};
		Assert.True(check(ESubMissionType.eSMT_Timer, 95) && !check(ESubMissionType.eSMT_Timer, 94));   // within the time
		Assert.True(check(ESubMissionType.eSMT_FireAction, 4) && !check(ESubMissionType.eSMT_FireAction, 5));
		Assert.True(check(ESubMissionType.eSMT_LastHP, 30) && !check(ESubMissionType.eSMT_LastHP, 31));  // % of max HP
		Assert.True(check(ESubMissionType.eSMT_KillEnemy, 7) && !check(ESubMissionType.eSMT_KillEnemy, 8)); // enemies + bosses
		Assert.True(check(ESubMissionType.eSMT_GetRCoin, 300) && !check(ESubMissionType.eSMT_GetRCoin, 301));
		Assert.True(check(ESubMissionType.eSMT_BumpObstacle, 2) && !check(ESubMissionType.eSMT_BumpObstacle, 3));
		Assert.True(check(ESubMissionType.eSMT_Jump, 9) && !check(ESubMissionType.eSMT_Jump, 10));
		// 3 is in a slot, 2 is not.
		Assert.True(check(ESubMissionType.eSMT_UseCharacter, 3) && !check(ESubMissionType.eSMT_UseCharacter, 2));
		Assert.False(check(ESubMissionType.eSMT_None, 0));
		e.nMaxHP = 0;                                        // no max HP recorded: never a division by zero
		Assert.False(check(ESubMissionType.eSMT_LastHP, 0));
	}
}
