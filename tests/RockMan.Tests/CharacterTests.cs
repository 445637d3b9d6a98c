using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// Character.RecvDamage (the player's RockMan): damage minus defence (card defence added), never negative; no damage
// while INVINCIBLE (card skill 7, until BuffProc runs its time out), while a shield (card skill 2) is up (it takes
// the hit), while blinking after a hit (until RenderProc runs the blink out), while knocked down or dead; a frozen
// robot takes half from freeze shots. The RockMan is built inactive (no model/animations): only the fields the rule
// reads are set; RecvInit is the game's own set-up call.
public class CharacterTests
{
	static void Set(Character c, string field, object value)
	{
		typeof(Character).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, value);
	}

	static Damage Hit(float damage, bool skipBlink = true, int pro = 0)
	{
		Damage d = new Damage();
		d.fDamage = damage;
		d.fAlpha = 0.5f;
		d.bSkip = skipBlink;
		d.nPro = pro;
		return d;
	}

	[Fact]
	public void DamageRule()
	{
		Engine.Reset();
		GameManager.m_nGBuff = 0;
		GameManager.SetMode(PlayerMode.RUNNING);
		GameManager.m_oEffectList = new List<GameObject>();
		for (int i = 0; i < 20; i++) GameManager.m_oEffectList.Add(new GameObject("Effect" + i));
		GlobalObj.gameStartInfo = new GameStartInfo();
		GlobalObj.HPGage = new GameObject("HPGage").AddComponent<GameStatePanelHPGage>();

		GameObject go = new GameObject("RockMan");
		go.SetActive(false);
		RockMan rm = go.AddComponent<RockMan>();
		CharInfo info = new CharInfo();
		info.nIndex = 1;
		info.fHP = 10f;      // max HP 100
		info.fDE = 8f;
		rm.RecvInit(info);
		Set(rm, "m_fBuff", new float[16]);
		Set(rm, "m_nHP", 100);
		Set(rm, "m_nCurState", Character.ATTACK_STATE);   // hit while attacking: no knock-back animation

		Assert.True(rm.RecvDamage(Hit(30.4f)));           // round(30.4 - 8)
		Assert.Equal(78, rm.GetHP());
		Assert.True(rm.RecvDamage(Hit(5f)));              // below defence: 0, not a heal
		Assert.Equal(78, rm.GetHP());

		// a hit that blinks (bSkip false) makes the next ones miss until the blink (fAlpha 0.5 s) has run out
		Assert.True(rm.RecvDamage(Hit(18f, false)));
		Assert.Equal(68, rm.GetHP());
		Assert.False(rm.RecvDamage(Hit(18f)));
		Assert.Equal(68, rm.GetHP());
		for (int i = 0; i < 26; i++) rm.RenderProc();
		Assert.True(rm.RecvDamage(Hit(18f)));
		Assert.Equal(58, rm.GetHP());

		// shield card: takes one hit and goes down
		rm.CardSkill(2, 0f);
		Assert.False(rm.RecvDamage(Hit(50f)));
		Assert.Equal(58, rm.GetHP());
		Assert.True(rm.RecvDamage(Hit(18f)));
		Assert.Equal(48, rm.GetHP());

		// invincible card for 0.5 s: no damage until BuffProc (one call a frame) ends the buff
		rm.CardSkill(7, 0.5f);
		Assert.True(GameManager.IsGameBuff(GameBuff.INVINCIBLE));
		Assert.False(rm.RecvDamage(Hit(50f)));
		Assert.Equal(48, rm.GetHP());
		for (int i = 0; i < 31; i++) rm.BuffProc();
		Assert.False(GameManager.IsGameBuff(GameBuff.INVINCIBLE));
		Assert.True(rm.RecvDamage(Hit(18f)));
		Assert.Equal(38, rm.GetHP());

		// friend card (ADDABILITY) adds its defence (and its HP)
		ScriptMemoryCardInfo friend = new ScriptMemoryCardInfo();
		friend.m_fAttrDefence = 4f;
		friend.m_nAttrMaxEnergy = 0;
		GlobalObj.gameStartInfo.lMemoryCardSlot[2] = friend;
		rm.CardSkill((int)Buff.ADDABILITY, 10f);
		Assert.True(rm.RecvDamage(Hit(30f)));             // 30 - (8 + 4)
		Assert.Equal(20, rm.GetHP());

		// frozen (STOP state + FREEZE buff): a freeze shot does half of (damage - defence)
		Set(rm, "m_nCurState", Character.STOP_STATE);
		Set(rm, "m_nBuff", 1 << (int)Buff.FREEZE);
		rm.RecvDamage(Hit(22f, true, (int)SkillProperty.FREEZE));
		Assert.Equal(15, rm.GetHP());                      // round((22 - 12) * 0.5)

		// knocked down or dead: direct hits are ignored
		Set(rm, "m_nBuff", 0);
		Set(rm, "m_nCurState", Character.BACKWARD_STATE);
		Assert.False(rm.RecvDamage(Hit(18f)));
		Set(rm, "m_nCurState", Character.DEAD_STATE);
		Assert.False(rm.RecvDamage(Hit(18f)));
		Assert.Equal(15, rm.GetHP());
	}
}
