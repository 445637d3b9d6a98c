using UnityEngine;
using Xunit;

// GameManager.GetCardData sums the two equipped cards' level-scaled abilities and routes their skills (151-154 to the
// drop/action rates, others to the character's card skill).
public class GameManagerTests
{
	static ScriptMemoryCardInfo Card(int level, float scale, int skill, float skillParam)
	{
		ScriptMemoryCardInfo c = new ScriptMemoryCardInfo();
		c.m_nLevel = level;
		c.m_nAttrMaxEnergy = (int)(1 * scale);
		c.m_fAttrAttack = 2 * scale;
		c.m_fAttrDefence = 3 * scale;
		c.m_fAttrAttackSpeed = 4 * scale;
		c.m_fAttrAccelelation = 5 * scale;
		c.m_fAttrJump = 6 * scale;
		c.m_fAttrReactivity = 7 * scale;
		c.m_fAttrPower = 8 * scale;
		c.m_fAttrOverload = 9 * scale;
		c.m_nSkillID = skill;
		c.m_fSkillParam = skillParam;
		return c;
	}

	[Fact]
	public void CardDataSumsBothSlotsAndRoutesSkills()
	{
		Engine.Reset();
		GameObject go = new GameObject("GameManager");
		go.SetActive(false);                               // no Awake: it loads the whole stage
		GameManager gm = go.AddComponent<GameManager>();
		GlobalObj.gameStartInfo = new GameStartInfo();
		GameManager.m_fItemDrop = GameManager.m_fHPDrop = GameManager.m_fAction = 0f;

		// main card level 2 (skill 5 -> the character's card), partner card level 3 (skill 153 -> drop rates)
		GlobalObj.gameStartInfo.lMemoryCardSlot[0] = Card(2, 10f, 5, 1.5f);
		GlobalObj.gameStartInfo.lMemoryCardSlot[1] = Card(3, 1f, 153, 2f);
		CardData d = new CardData();
		gm.GetCardData(ref d);
		Assert.Equal(10 * 2 + 1 * 3, d.fHP);
		Assert.Equal(20f * 2 + 2f * 3, d.fAT);
		Assert.Equal(30f * 2 + 3f * 3, d.fDE);
		Assert.Equal(40f * 2 + 4f * 3, d.fAS);
		Assert.Equal(50f * 2 + 5f * 3, d.fAC);
		Assert.Equal(60f * 2 + 6f * 3, d.fJH);
		Assert.Equal(70f * 2 + 7f * 3, d.fRA);
		Assert.Equal(80f * 2 + 8f * 3, d.fAP);
		Assert.Equal(90f * 2 + 9f * 3, d.fOR);
		Assert.Equal(5, d.nSkill);
		Assert.Equal(3f, d.fParam);                        // skill param scales with level
		Assert.Equal(0, d.nSubSkill);
		Assert.Equal(6f, GameManager.m_fItemDrop);
		Assert.Equal(6f, GameManager.m_fHPDrop);

		// main card 154 (action gauge, not level-scaled), no partner card: only the main card counts, and the
		// previous result in the struct is cleared
		GameManager.m_fItemDrop = GameManager.m_fHPDrop = 0f;
		GlobalObj.gameStartInfo.lMemoryCardSlot[0] = Card(2, 1f, 154, 1.5f);
		GlobalObj.gameStartInfo.lMemoryCardSlot[1] = null;
		gm.GetCardData(ref d);
		Assert.Equal(4f, d.fAT);
		Assert.Equal(0, d.nSkill);
		Assert.Equal(0f, d.fParam);
		Assert.Equal(1.5f, GameManager.m_fAction);
		Assert.Equal(0f, GameManager.m_fItemDrop);

		// one slot (the partner robot's card data): that card's values, not a sum
		CardData p = new CardData();
		GlobalObj.gameStartInfo.lMemoryCardSlot[1] = Card(3, 1f, 7, 2f);
		gm.GetCardData(1, ref p);
		Assert.Equal(6f, p.fAT);
		Assert.Equal(7, p.nSkill);
		Assert.Equal(6f, p.fParam);
	}
}
