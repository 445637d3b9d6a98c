using UnityEngine;
using Xunit;

// recv_CG_USER_DATA, on the server stand-in's packet: the card flag gives the cards collected, by grade through the
// card table (what the card-collector quests count), and the quest flag shows a done achievement as claimed.
public class UserInfoTests
{
	[Fact]
	public void UserDataFlagsCountCollectedCardsAndMarkClaimedQuests()
	{
		using (GameRun run = GameRun.Home((store, u) => { u.PlayCnt = 10;
			// Quest 1 done and claimed; cards 2, 8 and 9 collected.
			GameServer.UserRecord.SetBit(u.QuestFlag, 1); foreach (int id in new[] { 2, 8, 9 }) GameServer.UserRecord.SetBit(u.CardFlag, id); }, popups: false))
		{
			Assert.Equal(3, GlobalObj.myInfo.m_record.nCardAcq);
			// Counts by grade, index 0 for grade 1: one grade-1 card, two grade-2 cards.
			Assert.Equal(new[] { 1, 2, 0, 0, 0 }, GlobalObj.myInfo.m_record.nCardGradeCnt);
			// The login popups would take the click meant for QuestBtn.
			run.DismissPopups();
			run.Click("QuestBtn");
			QuestPanelQuestItem plays = null;                                   // quest 1: 10 plays, done
			run.RunUntil(() => (plays = GlobalObj.questList.m_list.Find(q => q.m_questInfo.m_nID == 1)) != null, 3f, "quest 1 listed");
			// Lets the listed item finish showing before its sprite is checked.
			Engine.RunSeconds(0.5f);
			Assert.True(plays.m_recvRewardSpr.gameObject.activeSelf);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
