/// <summary>
/// Shows the memory card equipped in one slot, main or partner by m_eBtnType, for the player or a
/// friend, and lets that slot be chosen for the memory shop. All instances share one selected slot
/// in uiShareInfo. Click moves the highlight effect to this slot, and Update hides it whenever the
/// shop is closed. SetMemoryCard equips or unequips a card locally, sends the choice through the
/// network bridge, then calls SetNotify.
/// </summary>
public class StatePanelMemoryCard : UnityEngine.MonoBehaviour
{
	public UISprite m_effectObj = null;

	public MemoryCardPanelMemoryCard m_memoryCard = null;

	public UnityEngine.GameObject m_emptyObj = null;

	public RobotShopPanel.EShopMode m_eBtnType = RobotShopPanel.EShopMode.eSM_MyRobot;

	protected void Awake()
	{
		GlobalObj.myInfo.AddNotifyObj(this.UpdateUserInfo);
		GlobalObj.friendInfo.AddNotifyObj(this.UpdateFriendInfo);

		this.m_effectObj.gameObject.SetActive(false);

		SwEventManager.instance.AddListener("EVENT_NEWMEMORYCARD", this.OnNewMemoryCard);
		SwEventManager.instance.AddListener("EVENT_SELECT_MEMORYCARD_SLOT", this.OnSelectSlot);
	}

	// Use this for initialization
	void Start ()
	{
		this.Click();
	}

	private void OnNewMemoryCard()
	{
		this.UpdateUserInfo(GlobalObj.myInfo);
	}

	private void UpdateUserInfo(UserInfo info)
	{
		ScriptMemoryCardInfo cScriptInfo = null;
		MemoryCardInfo cInfo = null;

		// The slot type picks which equipped id to look up; a card missing from the list, or one
		// with no script data, leaves the slot showing its empty object.
		if(RobotShopPanel.EShopMode.eSM_MyRobot == this.m_eBtnType)
		{
			cInfo = GlobalObj.memoryCardList.Find(info.lMyMemoryCardID);
		}
		else if(RobotShopPanel.EShopMode.eSM_PartnerRobot == this.m_eBtnType)
		{
			cInfo = GlobalObj.memoryCardList.Find(info.lPartnerMemoryCardID);
		}

		if(null == cInfo)
		{
			this.Empty();
			return;
		}

		cScriptInfo = GlobalObj.scriptMng.GetMemoryCardInfo(cInfo.nType);

		if(null != cScriptInfo)
		{
			this.m_emptyObj.SetActive(false);
			this.m_memoryCard.gameObject.SetActive(true);
			this.m_memoryCard.Init(cScriptInfo, cInfo);
		}
		else
		{
			this.Empty();
		}
	}

	private void UpdateFriendInfo(UserInfo info)
	{
		// Friend data only applies while the friend-info panel is showing, and it is looked up in
		// the friend card list.
		if(false == GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_FriendInfo))
		{
			return;
		}

		ScriptMemoryCardInfo cScriptInfo = null;
		MemoryCardInfo cInfo = null;

		if(RobotShopPanel.EShopMode.eSM_MyRobot == this.m_eBtnType)
		{
			cInfo = GlobalObj.friendMemoryCardList.Find(info.lMyMemoryCardID);
		}
		else if(RobotShopPanel.EShopMode.eSM_PartnerRobot == this.m_eBtnType)
		{
			cInfo = GlobalObj.friendMemoryCardList.Find(info.lPartnerMemoryCardID);
		}

		if(null == cInfo)
		{
			this.Empty();
			return;
		}

		cScriptInfo = GlobalObj.scriptMng.GetMemoryCardInfo(cInfo.nType);
		
		this.m_emptyObj.SetActive(false);
		this.m_memoryCard.gameObject.SetActive(true);
		this.m_memoryCard.Init(cScriptInfo, cInfo);
	}

	private void OnClick()
	{
		// Clicks are ignored while the friend-info panel is showing; otherwise the slot is
		// selected before the memory shop opens.
		if(true == GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_FriendInfo))
		{
			return;
		}

		this.Click();

		GlobalObj.panelMng.ShowInHomeState(CommonDef.EPanelID.ePID_MemoryShop, 0.0f, 0); 

		GlobalObj.rockManUIMain.PlaySoundClick();
	}

	private void OnSelectSlot()
	{
		// Only the currently selected slot reacts, which turns its highlight back on.
		if(this == GlobalObj.uiShareInfo.m_selectedStatePanelMemoryCard)
		{
			this.Click();
		}
	}

	public void Click()
	{
		// Turns off the previous slot's highlight before taking over the shared selection, so
		// Click leaves only this slot's effect lit.
		if(null != GlobalObj.uiShareInfo.m_selectedStatePanelMemoryCard)
		{
			GlobalObj.uiShareInfo.m_selectedStatePanelMemoryCard.m_effectObj.gameObject.SetActive(false);
		}

		GlobalObj.uiShareInfo.m_selectedStatePanelMemoryCard = this;
		this.m_effectObj.gameObject.SetActive(true);
	}

	private void Update()
	{
		// Leaving the shop hides the highlight but keeps the selection.
		if(false == GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_MemoryShop))
		{
			if(true == this.m_effectObj.gameObject.activeSelf)
			{
				this.m_effectObj.gameObject.SetActive(false);
			}
		}
	}

	public void SetMemoryCard(MemoryCardInfo cardInfo)
	{
		// Checks run in this order: a card equipped as main is unequipped (id set to 0 and 0
		// sent), then a partner card likewise, and only a card in neither slot is equipped into
		// this slot's category; so choosing the main card from the partner slot removes it instead
		// of moving it.
		if(GlobalObj.myInfo.lMyMemoryCardID == cardInfo.lID)
		{
			GlobalObj.myInfo.lMyMemoryCardID = 0;
			GlobalObj.networkBridge.send_CG_SEL_CARD(CommonDef.CATEGORY_TYPE.GT_MAIN, GlobalObj.myInfo.lMyMemoryCardID);
		}
		else if(GlobalObj.myInfo.lPartnerMemoryCardID == cardInfo.lID)
		{
			GlobalObj.myInfo.lPartnerMemoryCardID = 0;
			GlobalObj.networkBridge.send_CG_SEL_CARD(CommonDef.CATEGORY_TYPE.GT_PART , GlobalObj.myInfo.lPartnerMemoryCardID);
		}
		else
		{
			if(RobotShopPanel.EShopMode.eSM_MyRobot == this.m_eBtnType)
			{
				GlobalObj.myInfo.lMyMemoryCardID = cardInfo.lID;
				GlobalObj.networkBridge.send_CG_SEL_CARD(CommonDef.CATEGORY_TYPE.GT_MAIN, cardInfo.lID);
			}
			else
			{
				GlobalObj.myInfo.lPartnerMemoryCardID = cardInfo.lID;
				GlobalObj.networkBridge.send_CG_SEL_CARD(CommonDef.CATEGORY_TYPE.GT_PART , cardInfo.lID);
			}

			// The equip sound plays only when a card is equipped, not when one is removed.
			GlobalObj.rockManUIMain.PlaySoundEquip();
		}

		// Runs on every branch, after the local id has already been changed.
		GlobalObj.myInfo.SetNotify();
	}

	public void Empty()
	{
		this.m_emptyObj.SetActive(true);
		this.m_memoryCard.gameObject.SetActive(false);
	}
}
