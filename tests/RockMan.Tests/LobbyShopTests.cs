using System;
using System.Linq;
using UnityEngine;
using Xunit;
using EPanelID = CommonDef.EPanelID;
using Card = GameServer.Card;
using Lbl = MainFramePanelMoneyLbl.EType;

// Robots, memory cards and the shop (jobs-lobby §5 E, F, G), done from Home by taps as a person does them, checked on
// the server's record, in myInfo and on the labels.
public class LobbyShopTests
{
	// The texts of the dialog once it is up (its message, a reward's value, the cards it shows).
	static string Dialog(GameRun run)
	{
		run.RunUntil(() => GameRun.IsShown(EPanelID.ePID_InfoDlg), 5f, "a dialog");
		Engine.RunSeconds(0.5f);
		// Only labels that are active and hold text are joined, with " / " between them, so a
		// yes/no dialog reads "message / 예 / 아니오".
		return string.Join(" / ", UnityEngine.Object.FindObjectOfType<InfoDlgPanel>().GetComponentsInChildren<UILabel>()
			.Where(l => l.gameObject.activeInHierarchy && l.text != "").Select(l => l.text));
	}

	// A result dialog whose OK shows once its animation (spin, gauge) is over: its texts, then OK.
	static string Result(GameRun run)
	{
		run.RunUntil(() => Look.FindActive("InfoDlgPanel/OkBtn") != null, 10f, "the result's OK");
		// The finally closes the dialog even when reading it throws, so the next step never starts
		// with a dialog still open.
		try { return Dialog(run); } finally { run.CloseDialog("OkBtn"); }
	}

	static T[] All<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectsOfType<T>(); }
	/// <summary>
	/// Every tap is followed by half a second of engine time, so the panel it opens has time to
	/// come up before the next lookup.
	/// </summary>
	static void Tap(GameRun run, GameObject go) { run.Click(go); Engine.RunSeconds(0.5f); }
	static void Tap(GameRun run, string name) { run.Click(name); Engine.RunSeconds(0.5f); }
	static RobotShopPanelRobot Robot(int type) { return All<RobotShopPanelRobot>().First(r => r.GetRobotType() == type); }
	static GameObject UnlockBtn(int type) { return Robot(type).transform.Find("RobotUnlockBtn").gameObject; }
	/// <summary>
	/// The same card can show outside the list, for example in a State-panel slot, so only the copy
	/// under "/CardList/" is taken.
	/// </summary>
	static GameObject MyCard(long id) { return All<MemoryCardPanelMemoryCard>().First(c => c.m_cardInfo?.lID == id && Look.PathOf(c.transform).Contains("/CardList/")).gameObject; }
	static GameObject Tab(ShopPanelTab.ETabType t) { return All<ShopPanelTab>().First(x => x.m_eTabType == t).gameObject; }
	/// <summary>
	/// The item's id sits in the private m_priceInfo, which is read by reflection.
	/// </summary>
	static ShopPanelItem Item(int id) { return All<ShopPanelItem>().First(i => GameRun.Private<ScriptShopItemInfo>(i, "m_priceInfo").m_nID == id); }
	static string Label(Lbl t) { return All<MainFramePanelMoneyLbl>().First(m => m.m_eType == t).m_valueLbl.text; }
	/// <summary>
	/// Both id lists are sorted ascending, so they compare equal whatever order the client and
	/// server keep.
	/// </summary>
	static int[] ClientCards() { return Enumerable.Range(0, GlobalObj.memoryCardList.Count).Select(i => (int)GlobalObj.memoryCardList.GetInfo(i).lID).OrderBy(i => i).ToArray(); }
	static int[] ServerCards(GameRun run) { return run.Record.Cards.Select(c => (int)c.Id).OrderBy(i => i).ToArray(); }

	// E: the State panel's robot opens the shop; GutsMan bought with L-cells, FireMan released with its three cards,
	// GutsMan chosen as the main robot, then as the partner from the partner slot (the two swap).
	[Fact]
	public void RobotBoughtReleasedAndChosenFromTheStatePanel()
	{
		// 200 L-cells pay for GutsMan. The three cards, ids 9000 + type (10002, 10003, 11002), are
		// what the FireMan release needs.
		using (GameRun run = GameRun.Home((store, u) => { u.LCell = 200; foreach (int t in new[] { 1002, 1003, 2002 }) u.Cards.Add(new Card { Id = 9000 + t, Type = t }); }))
		{
			Tap(run.DismissPopups(), "StatePanel/MyRobot");
			Tap(run.DismissPopups(), "RobotRightBtn");
			Tap(run, "RobotRightBtn");
			Tap(run, UnlockBtn(3));
			// This is a click, not a tap, because Dialog waits for the confirmation itself.
			run.Click("RobotBuyLCellBtn");
			Assert.Equal("가츠맨을(를) 구매하시겠습니까? / 예 / 아니오", Dialog(run));
			Tap(run, "YesBtn");
			Assert.True(run.Record.HasRobot(3));
			// 200 - 50: GutsMan costs 150 L-cells. myInfo's robot flag must match the server's
			// after the buy.
			Assert.Equal(new[] { 50, 50, run.Record.RobotFlag }, new[] { run.Record.LCell, GlobalObj.myInfo.nLCell, GlobalObj.myInfo.nRobotFlag });
			Assert.Equal("50", Label(Lbl.eT_LCell));
			Assert.False(Robot(3).m_lockObj.activeSelf);

			Tap(run, Robot(3).gameObject);
			Assert.Equal(3, run.Record.MyRobot);
			Assert.True(Robot(3).m_selectedObj.activeSelf);
			Assert.Equal(3, GameRun.Private<int>(Look.FindActive("StatePanel/MyRobot/Mdl").GetComponent<StatePanelRobotMdl>(), "m_nRobotType"));

			Tap(run, "RobotRightBtn");
			Tap(run, UnlockBtn(4));
			Tap(run, "RobotReleaseBtn");
			Assert.Equal(new[] { true, false }, new[] { run.Record.HasRobot(4), Robot(4).m_lockObj.activeSelf });
			// The release costs no L-cells; the count stays at the 50 left after the buy.
			Assert.Equal(50, run.Record.LCell);

			Tap(run, "StatePanel/PartnerRobot");                  // centred on the partner, BombMan; GutsMan is next
			Tap(run, "RobotRightBtn");
			Tap(run, Robot(3).gameObject);
			// GutsMan (3) was the main robot; choosing it as the partner moves BombMan (2) into
			// the main slot, on both sides.
			Assert.Equal(new[] { 2, 3, 2, 3 }, new[] { run.Record.MyRobot, run.Record.PartnerRobot,
				GlobalObj.myInfo.nMyRobotType, GlobalObj.myInfo.nPartnerRobotType });
			Assert.Empty(Engine.Exceptions);
		}
	}

	// F: a card equipped in each State-panel slot; a full card upgraded with another; two max-level cards combined
	// into a new one (added once, though both recv_CG_COMBINE_CARD and the dialog's OK add it); that one fed a card
	// for experience; a card sold: the server's record, myInfo's list and R-coins, the slots, the labels.
	[Fact]
	public void CardsEquippedUpgradedCombinedComposedAndSold()
	{
		// 901 and 906 share type 1001 (906 upgrades 901). 903 and 904 are the level-5 pair that is
		// combined. 905 feeds the new card. 907, a second 1002, is sold.
		int[] types = { 1001, 1002, 1003, 1004, 1005, 1001, 1002 };
		using (GameRun run = GameRun.Home((store, u) => { u.RCoin = 5000; for (int i = 0; i < types.Length; i++)
			u.Cards.Add(new Card { Id = 901 + i, Type = types[i], Exp = i == 0 ? 100 : 0, Level = i == 2 || i == 3 ? 5 : 1 }); }))
		{
			Tap(run.DismissPopups(), "StatePanel/MyCardSlot");
			Tap(run.DismissPopups(), MyCard(901));
			Tap(run, "CardSelectBtn");
			Tap(run, "StatePanel/PartnerCardSlot");
			Tap(run, MyCard(902));
			Tap(run, "CardSelectBtn");
			Assert.Equal(new[] { 901L, 902L }, new[] { run.Record.MyCardId, run.Record.PartnerCardId });
			Assert.Equal(new[] { "에너지 회복 카드", "쉴드 카드" }, new[] { "MyCardSlot", "PartnerCardSlot" }
				.Select(s => Look.FindActive("StatePanel/" + s).GetComponent<StatePanelMemoryCard>().m_memoryCard.m_nameLbl.text));

			Tap(run, MyCard(901));
			Tap(run, "CardUpgradeBtn");
			Tap(run, MyCard(906));
			// This is a click, not a tap: Result waits for the animation and its OK.
			run.Click("UpgradeOkBtn");
			Assert.Contains("강화에 성공했습니다!", Result(run));
			Assert.Equal(new[] { 2, 2 }, new[] { run.Record.FindCard(901).Level, GlobalObj.memoryCardList.Find(901).nLevel });
			// 5000 - 4900: the upgrade costs 100 R-coins.
			Assert.Equal(new[] { 4900, 4900 }, new[] { run.Record.RCoin, GlobalObj.myInfo.nRCoin });

			Tap(run, MyCard(903));
			Tap(run, "CardCombineBtn");
			Tap(run, MyCard(904));
			run.Click("UpgradeOkBtn");
			Assert.Contains("카드를 합성했습니다!", Result(run));
			// The seeded ids run from 901 to 907, so the one card below 900 is the one the server
			// made.
			Card made = run.Record.Cards.Single(c => c.Id < 900);     // one grade up
			Assert.Equal(2, GlobalObj.scriptMng.GetMemoryCardInfo(made.Type).m_nGrade);
			Assert.Equal(new[] { 4400, 4400 }, new[] { run.Record.RCoin, GlobalObj.myInfo.nRCoin });   // the panel's price: 100 x level 5
			Assert.Equal(ServerCards(run), ClientCards());

			Tap(run, MyCard(made.Id));
			Tap(run, "CardComposeBtn");
			Tap(run, MyCard(905));
			run.Click("ComposeOkBtn");
			Result(run);
			// made is the server's own record object, so its Exp already reflects the composing.
			Assert.True(made.Exp > 0);
			Assert.Equal(made.Exp, GlobalObj.memoryCardList.Find(made.Id).nExp);

			int rcoin = run.Record.RCoin;
			Tap(run, MyCard(907));
			run.Click("CardSellBtn");
			Assert.Equal("카드를 판매하시겠습니까? / 예 / 아니오", Dialog(run));
			Tap(run, "YesBtn");
			// Left are the new card (its id below 901, so first), 901 and 902. Combining took 903
			// and 904, composing took 905, the upgrade took 906 and the sale took 907.
			Assert.Equal(new[] { (int)made.Id, 901, 902 }, ServerCards(run));
			Assert.Equal(ServerCards(run), ClientCards());
			// The sale pays 50 R-coins, on the server and in myInfo alike.
			Assert.Equal(new[] { rcoin + 50, rcoin + 50 }, new[] { run.Record.RCoin, GlobalObj.myInfo.nRCoin });
			Assert.Equal((rcoin + 50).ToString(), Label(Lbl.eT_RCoin));
			// Three cards held against a limit of 30.
			Assert.Equal("3 / 30", Look.FindActive("MemoryCardPanel/Cnt/ValueLbl").GetComponent<UILabel>().text);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// G: the shop's tabs; R-coins and E-cans bought with L-cells; a grade-3 card drawn first with the ticket held (told to
	// every player in the broadcast ticker), then with L-cells; the in-app L-cell purchase, which the phone answers
	// unpaid: nothing is charged or given.
	[Fact]
	public void ShopTabsSellCoinsCansAndCardsAndAnUnpaidPurchaseGivesNothing()
	{
		// 40 L-cells pay for the R-coins, the E-cans and one draw. Tickets[2] is the one grade-3
		// ticket.
		using (GameRun run = GameRun.Home((store, u) => { u.LCell = 40; u.Tickets[2] = 1; }))
		{
			Tap(run.DismissPopups(), "ShopMenuBtn");
			Tap(run.DismissPopups(), Tab(ShopPanelTab.ETabType.eTT_R));
			run.Click(Item(11).m_buyBtn.gameObject);
			Assert.Equal("1000 / R코인을 충전했습니다. / 확인", Result(run));
			Tap(run, Tab(ShopPanelTab.ETabType.eTT_ECan));
			run.Click(Item(21).m_buyBtn.gameObject);
			Assert.Equal("5 / E캔을 충전했습니다. / 확인", Result(run));
			// 40 - 25: R-coins and E-cans cost 15 L-cells together. 1000 R-coins added to 1000
			// held make 2000, and 5 E-cans added make 10.
			Assert.Equal(new[] { 25, 2000, 10 }, new[] { run.Record.LCell, run.Record.RCoin, run.Record.ECan });
			Assert.Equal(new[] { 25, 2000, 10 }, new[] { GlobalObj.myInfo.nLCell, GlobalObj.myInfo.nRCoin, GlobalObj.myInfo.nECan });
			Assert.Equal(new[] { "25", "2000", "10" }, new[] { Label(Lbl.eT_LCell), Label(Lbl.eT_RCoin), Label(Lbl.eT_ECan) });

			Tap(run, Tab(ShopPanelTab.ETabType.eTT_MemoryCard));
			ShopPanelItem grade3 = Item(3);
			Assert.Equal("x 1", grade3.m_priceLbl.text);            // the ticket stands for the price
			// The first pass spends the ticket; the second pays 10 L-cells (25 - 10 = 15).
			for (int n = 1; n <= 2; n++)
			{
				run.Click(grade3.m_buyBtn.gameObject);
				Assert.Contains("메모리카드를 얻었습니다.", Result(run));
				Assert.Equal(n, run.Record.Cards.Count);
				Assert.Equal(ServerCards(run), ClientCards());
				// Cards[n - 1] is the card drawn on pass n, since the record adds them in order.
				Assert.Equal(3, GlobalObj.scriptMng.GetMemoryCardInfo(run.Record.Cards[n - 1].Type).m_nGrade);
				Assert.Equal("10", grade3.m_priceLbl.text);             // then the L-cell price again
			}
			Assert.Equal(new[] { 0, 15, 15 }, new[] { run.Record.Tickets[2], run.Record.LCell, GlobalObj.myInfo.nLCell });
			// "RockFan" is the name the player gets in GameRun.Home; the ticker shows the first
			// card, the one the ticket drew.
			string told = string.Format(GlobalObj.GetLocalizeString("#UI_BROADCASTPANEL_MSG_TICKET"), "RockFan", GlobalObj.scriptMng.GetMemoryCardName(run.Record.Cards[0].Type));
			run.RunUntil(() => All<BroadcastPanelLogItem>().Any(l => l.GetText() == told), 8f, "the ticket's card in the ticker");   // CG_BROADCASTING, shown 4 s later

			Tap(run, Tab(ShopPanelTab.ETabType.eTT_LCell));
			Tap(run, Item(31).m_buyBtn.gameObject);
			// The progress panel stays up until the store answers; only then are the totals read.
			run.RunUntil(() => !GlobalObj.progressPanel.IsShow(), 5f, "the store's answer");
			// The unpaid purchase leaves the 15 L-cells as they were.
			Assert.Equal(new[] { 15, 15 }, new[] { run.Record.LCell, GlobalObj.myInfo.nLCell });
			Assert.Equal("15", Label(Lbl.eT_LCell));
			Assert.Empty(Engine.Exceptions);
		}
	}

	// G: a purchase whose receipt the server has not confirmed yet: the login opens the shop on the L-cell tab and the
	// receipt goes to the billing server again.
	[Fact]
	public void APendingReceiptIsSentAgainAtLoginOnTheLCellTab()
	{
		using (GameRun run = new GameRun((store, device) => store.GetOrCreate(device).Name = "RockFan"))
		{
			System.IO.StringWriter log = new System.IO.StringWriter();
			// The server writes this log from its own side while the test polls it, so the writer
			// is wrapped to take both.
			run.Server.Output = System.IO.TextWriter.Synchronized(log);
			GlobalObj.myInfo.lUserID = run.Record.UserId;
			// These two saved values stand for a purchase whose receipt the server has not
			// confirmed.
			ResourceManager.instance.SaveString("BILL_PURCHASEINFO_KEY", "{\"orderId\":\"GPA.1\"}");
			ResourceManager.instance.SaveString("BILL_SIGNATURE_KEY", "c2ln");
			run.Login();
			run.DismissPopups();
			// The server logs the receipt arriving; the test waits for that line.
			run.RunUntil(() => log.ToString().Contains("recv CB_RECEIPT_GOOGLE"), 5f, "the receipt sent again");
			Assert.True(GameRun.IsShown(EPanelID.ePID_ItemShop));
			Assert.Equal(ShopPanelTab.ETabType.eTT_LCell, All<ShopPanelList>().Single(l => l.gameObject.activeSelf).m_tab.m_eTabType);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Not enough L-cells for a robot: the dialog leads to the shop's L-cell tab and nothing is bought; a robot whose
	// cards are missing can't be released; thirty cards: the draw leads to the card list instead.
	[Fact]
	public void WhatThePlayerLacksStopsTheBuyAndLeadsWhereToGetIt()
	{
		using (GameRun run = GameRun.Home((store, u) => { for (int i = 0; i < 30; i++) u.Cards.Add(new Card { Id = 800 + i, Type = 1001 }); }))
		{
			Tap(run.DismissPopups(), "RobotShopMenuBtn");
			Tap(run.DismissPopups(), "RobotRightBtn");
			Tap(run, "RobotRightBtn");
			Tap(run, UnlockBtn(3));
			// The release button's collider is off because FireMan's cards are missing.
			Assert.False(Look.FindActive("RobotReleaseBtn").GetComponent<BoxCollider>().enabled);
			run.Click("RobotBuyLCellBtn");
			Assert.Equal("L셀이 부족합니다. 충전하시겠습니까? / 예 / 아니오", Dialog(run));
			Tap(run, "YesBtn");
			Assert.True(GameRun.IsShown(EPanelID.ePID_ItemShop));
			Assert.Equal(ShopPanelTab.ETabType.eTT_LCell, All<ShopPanelList>().Single().m_tab.m_eTabType);
			// 10 L-cells untouched; 0x3 holds bits 0 and 1 only, robots 1 and 2, so GutsMan was
			// not added.
			Assert.Equal(new[] { 10, 0x3 }, new[] { run.Record.LCell, run.Record.RobotFlag });

			Tap(run.DismissPopups(), Tab(ShopPanelTab.ETabType.eTT_MemoryCard));
			run.Click(Item(1).m_buyBtn.gameObject);
			Assert.Equal("카드 보관함이 가득 찼습니다. 정리하시겠습니까? / 예 / 아니오", Dialog(run));
			Tap(run, "YesBtn");
			Assert.True(GameRun.IsShown(EPanelID.ePID_MemoryShop));
			// A full card list stops the draw: still 30 cards and 1000 R-coins.
			Assert.Equal(new[] { 30, 1000 }, new[] { run.Record.Cards.Count, run.Record.RCoin });
			Assert.Empty(Engine.Exceptions);
		}
	}
}
