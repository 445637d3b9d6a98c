using System;
using System.IO;
using UnityEngine;
using Xunit;

// UserInfo: observers (the panels' AddNotifyObj callbacks) run once per SetNotify, from RockManUIMain.Update once the
// login is complete; the bit flags and robot flag hold what recv_CG_USER_DATA reads from the packet, as the game reads them.
public class UserInfoTests
{
	[Fact]
	public void ObserversRunOncePerChangeFromTheUIMainLoop()
	{
		Engine.Reset();
		string before = Engine.PersistentDataPath;
		string dir = Path.Combine(Path.GetTempPath(), "RockManUser_" + Guid.NewGuid().ToString("N"));
		Engine.PersistentDataPath = dir;
		GlobalObj.myInfo = new UserInfo();
		GlobalObj.loginMng = new LoginManager();
		GlobalObj.panelMng = new PanelManager();
		GlobalObj.networkBridge = new NetworkBridge();

		// the lobby's RCoin label registers itself in Awake
		GameObject lblObj = new GameObject("RCoinLbl");
		lblObj.SetActive(false);
		MainFramePanelMoneyLbl money = lblObj.AddComponent<MainFramePanelMoneyLbl>();
		money.m_valueLbl = lblObj.AddComponent<UILabel>();
		money.m_eType = MainFramePanelMoneyLbl.EType.eT_RCoin;
		lblObj.SetActive(true);
		int calls = 0;
		GlobalObj.myInfo.AddNotifyObj(info => calls++);

		GameObject root = new GameObject("UIRoot");
		root.SetActive(false);
		RockManUIMain main = root.AddComponent<RockManUIMain>();
		main.m_bgmAudioSource = root.AddComponent<AudioSource>();
		main.m_loadingBlind = new GameObject("Blind");
		GameObject cam2D = new GameObject("Camera2D");
		main.m_camera2D = cam2D.AddComponent<Camera>();
		cam2D.AddComponent<UICamera>();
		main.m_cameraEffect = new GameObject("CameraEffect").AddComponent<Camera>();
		root.SetActive(true);

		GlobalObj.myInfo.nRCoin = 1200;
		GlobalObj.myInfo.SetNotify();
		Engine.RunFrames(3);
		Assert.Equal(0, calls);                            // not logged in yet: held back
		GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_Completed);   // LoginCompleted calls SetNotify
		Engine.RunFrames(3);
		Assert.Equal(1, calls);
		Assert.Equal("1200", money.m_valueLbl.text);

		GlobalObj.myInfo.nRCoin = 950;                    // two changes within a frame: one notification
		GlobalObj.myInfo.SetNotify();
		GlobalObj.myInfo.SetNotify();
		Engine.RunFrames(3);
		Assert.Equal(2, calls);
		Assert.Equal("950", money.m_valueLbl.text);
		GlobalObj.Uninit();                                // RockManUIMain.Start opened the DB there
		Engine.PersistentDataPath = before;
		Directory.Delete(dir, true);
	}

	[Fact]
	public void UserDataPacketFillsTheFlagsTheGameReads()
	{
		Engine.Reset();
		GlobalObj.bFirstLogin = false;
		GlobalObj.myInfo = new UserInfo();
		GlobalObj.scriptMng = new UIScriptManager();
		int[,] cards = { { 1, 1 }, { 2, 3 }, { 15, 3 }, { 20, 5 } };   // script cards: id, grade
		for (int i = 0; i < cards.GetLength(0); i++)
		{
			ScriptMemoryCardInfo c = new ScriptMemoryCardInfo();
			c.m_nID = cards[i, 0];
			c.m_nGrade = cards[i, 1];
			GlobalObj.scriptMng.m_listScriptMemoryCardInfo.Add(c);
		}

		// CG_USER_DATA body, in the order recv_CG_USER_DATA reads it
		PacketWriter w = new PacketWriter();
		w.SetInt32(0);
		w.SetInt64(77);
		w.SetStringToUTF8("Rock");
		for (int i = 0; i < 5; i++) w.SetInt32(100 + i);  // LCell RCoin ECan Heart Star
		w.SetInt32(0x105);                                 // robot flag: robots 1, 3 and 9
		w.SetByte(1); w.SetByte(3);
		w.SetInt64(0); w.SetInt64(0);
		w.SetInt32(30); w.SetInt32(0); w.SetBool(false);
		for (int i = 0; i < 4; i++) w.SetInt32(0);         // play count, current/clear mission, attendance
		w.SetInt32(0); w.SetInt32(0);
		for (int i = 0; i < 5; i++) w.SetInt32(0);         // tickets
		byte[] cardFlag = new byte[50];
		cardFlag[0] = 0x06;                                // cards 1, 2
		cardFlag[1] = 0x80;                                // card 15
		cardFlag[49] = 0x80;                               // card 399 (not in the script list)
		byte[] questFlag = new byte[50];
		questFlag[1] = 0x02;                               // quest 9
		foreach (byte b in cardFlag) w.SetByte(b);
		for (int i = 0; i < 50; i++) w.SetByte(0);
		foreach (byte b in questFlag) w.SetByte(b);
		w.SetInt32(0); w.SetInt32(0); w.SetInt32(0); w.SetInt64(0); w.SetInt64(0);
		for (int i = 0; i < 9; i++) w.SetInt32(0);
		w.SetInt64(0);
		for (int i = 0; i < 9; i++) w.SetInt32(0);
		for (int i = 0; i < 44; i++) w.SetInt32(0);        // 11 daily and 11 weekly (value, time)
		for (int i = 0; i < 8; i++) w.SetByte(i == 0 ? (byte)0x01 : (byte)0);
		byte[] body = w.GetData();
		byte[] packet = new byte[12 + body.Length];
		BitConverter.GetBytes((short)body.Length).CopyTo(packet, 0);
		BitConverter.GetBytes((ushort)PacketInfo.CG_USER_DATA).CopyTo(packet, 2);
		body.CopyTo(packet, 12);
		new NetworkBridge().OnRecvPacket(packet);

		UserInfo me = GlobalObj.myInfo;
		Assert.Equal(104, me.nStar);                       // the fields before the flags line up
		Assert.True(me.HasRobot(1) && me.HasRobot(3) && me.HasRobot(9));
		Assert.False(me.HasRobot(2) || me.HasRobot(4));
		Assert.True(me.m_cardFlag.Get(1) && me.m_cardFlag.Get(2) && me.m_cardFlag.Get(15) && me.m_cardFlag.Get(399));
		Assert.False(me.m_cardFlag.Get(0) || me.m_cardFlag.Get(3) || me.m_cardFlag.Get(20));
		Assert.Equal(4, me.m_record.nCardAcq);             // Sum over the whole flag
		Assert.Equal(new[] { 1, 0, 2, 0, 0 }, me.m_record.nCardGradeCnt);
		Assert.True(me.m_questFlag.Get(9));
		Assert.Equal(1, me.m_questFlag.Sum());
		Assert.True(me.m_eventFlag.Get(0));

		// Set (as MakeFlag / a reward click do) touches only its own bit
		me.m_questFlag.Set(10, true);
		me.m_questFlag.Set(9, false);
		Assert.False(me.m_questFlag.Get(9));
		Assert.True(me.m_questFlag.Get(10));
		Assert.Equal(0x04, me.m_questFlag.m_flag[1]);
	}
}
