/*
 * Shows one memory card's details: four attribute gauges built once from a prefab in Awake, the
 * card's skill name, and a set of action buttons. Init takes an owned card with its player data
 * and picks the visible buttons from the friend-info panel state and the card's level, experience
 * and equip status. InitOther, reached through SendMessageEx with a script id, shows script stats
 * only and hides every button. Both rely on Awake having created the attribute items first.
 */
using UnityEngine;

public class MemoryCardInfoPanel : Panel {
	public									MemoryCardPanelMemoryCard					m_memoryCard;				// 메모리 카드

	public									GameObject									m_gridObj;					// 그리드 오브젝트
	public									GameObject									m_itemPfb;					// 아이템 프리팹
	public									GameObject									m_upgradeBtn					= null;
	public									GameObject									m_combineBtn					= null;
	public									GameObject									m_selectBtn						= null;
	public									GameObject									m_sellBtn						= null;
	[SerializeField ]
	private									GameObject									m_composeBtn;
	public									UILabel										m_sellCostLbl					= null;
	public									UILabel										m_skillLbl;					// 스킬 이름

	XF_ListControl											m_listCtrl									= new XF_ListControl();

	private									MemoryCardInfoPanelAttrItem					m_attrMaxSpeed;				// 최대 속도
	private									MemoryCardInfoPanelAttrItem					m_attrMaxEnergy;			// 최대 오버부스트
	private									MemoryCardInfoPanelAttrItem					m_attrAccelelation	;		// 가속도
	private									MemoryCardInfoPanelAttrItem					m_attrJump;					// 점프
	private									MemoryCardInfoPanelAttrItem					m_attrAttack;				// 공격
	private									MemoryCardInfoPanelAttrItem					m_attrDefence;				// 방어
	private									MemoryCardInfoPanelAttrItem					m_attrReactivity;			// 회복
	private									MemoryCardInfoPanelAttrItem					m_attrPower;				// 힘
	private									MemoryCardInfoPanelAttrItem					m_attrOverload;				// 탄충전
	//------------------------------------------------------------------------
	public override void	SendMessageEx( object obj1, object obj2 )
	{
		// obj1 must be a boxed int, the id passed to the script manager; the panel then shows that
		// card without player data.
		ScriptMemoryCardInfo	scriptInfo	= GlobalObj.scriptMng.GetMemoryCardInfo((int)obj1);
		InitOther(scriptInfo);
	}

	protected override void		Awake()
	{
		base.Awake();

        m_listCtrl.Init(m_gridObj, m_gridObj);

		// Each row is instantiated from m_itemPfb, given its localized name and added to the list
		// control. The order of the AddItem calls is the order the rows appear: max energy,
		// attack, max speed, acceleration.
		GameObject obj	= null;
		obj					= (GameObject)Instantiate(m_itemPfb);
		m_attrMaxEnergy		= obj.GetComponent<MemoryCardInfoPanelAttrItem>();
		m_attrMaxEnergy.Init( GlobalObj.GetLocalizeString("#UI_MEMORYCARD_ATTR_MAXENERGY") );
		m_listCtrl.AddItem( obj );

		obj					= (GameObject)Instantiate(m_itemPfb);
		m_attrAttack		= obj.GetComponent<MemoryCardInfoPanelAttrItem>();
		m_attrAttack.Init( GlobalObj.GetLocalizeString("#UI_MEMORYCARD_ATTR_ATTACK") );
		m_listCtrl.AddItem( obj );

		obj					= (GameObject)Instantiate(m_itemPfb);
		m_attrMaxSpeed		= obj.GetComponent<MemoryCardInfoPanelAttrItem>();
		m_attrMaxSpeed.Init( GlobalObj.GetLocalizeString("#UI_MEMORYCARD_ATTR_MAXSPEED") );
		m_listCtrl.AddItem( obj );

		obj					= (GameObject)Instantiate(m_itemPfb);
		m_attrAccelelation	= obj.GetComponent<MemoryCardInfoPanelAttrItem>();
		m_attrAccelelation.Init( GlobalObj.GetLocalizeString("#UI_MEMORYCARD_ATTR_ACCELELATION") );
		m_listCtrl.AddItem( obj );
	}

	protected override void		Start()
	{
		base.Start();
	}

	protected override void		OnPanelEnable()
	{
		base.OnPanelEnable();

        m_listCtrl.Reposition();
	}

	protected override void		OnPanelDisable()
	{
		base.OnPanelDisable();
	}

	//------------------------------------------------------
	public void		Init( ScriptMemoryCardInfo scriptInfo, MemoryCardInfo cardInfo )
	{
		m_memoryCard.Init( scriptInfo, cardInfo );
		// Writes the owned card's level into the script info object itself, so anything reading
		// m_nLevel from that object afterwards sees this card's level.
		scriptInfo.m_nLevel		= cardInfo.nLevel;

		// The second argument is the gauge maximum; the gauge fills to value over that maximum.
		m_attrMaxEnergy.SetValue( (float)scriptInfo.nAttrMaxEnergy, 50 );
		m_attrAttack.SetValue( scriptInfo.fAttrAttack, 30 );

		// Speed and acceleration are multiplied by 10 before display: fAttrMaxSpeed 2.5 gives the
		// label 25 and a fill of 25 / 40 = 0.625.
		m_attrMaxSpeed.SetValue( scriptInfo.fAttrMaxSpeed*10f, 40 );
		m_attrAccelelation.SetValue( scriptInfo.fAttrAccelelation*10f, 50 );

		// skill
		if( m_skillLbl != null )
		{
			m_skillLbl.text	= m_memoryCard.GetSkillName();
		}
		else if( m_skillLbl != null ){
			m_skillLbl.text = " ";
		}

		// With the friend-info panel open, every action button and the sell cost label are hidden.
		if ( GlobalObj.panelMng.IsShow( CommonDef.EPanelID.ePID_FriendInfo ) )
		{
			m_upgradeBtn.gameObject.SetActive( false );
			m_combineBtn.gameObject.SetActive( false );
			m_selectBtn.gameObject.SetActive( false );
			m_sellBtn.gameObject.SetActive( false );
			m_composeBtn.gameObject.SetActive( false );
			m_sellCostLbl.gameObject.SetActive(false);
		}
		else
		{
			// Starting state for own cards: select, sell and compose shown, upgrade and combine
			// hidden; the checks below switch buttons off or on, and later checks override earlier
			// ones.
			m_upgradeBtn.gameObject.SetActive( false );
			m_combineBtn.gameObject.SetActive( false );
			m_selectBtn.gameObject.SetActive( true );
			m_selectBtn.gameObject.GetComponent<MemoryCardInfoPanelSelectBtn>().SetSelectBtn();
			m_sellBtn.gameObject.SetActive( true );
			m_composeBtn.gameObject.SetActive( true );
			m_sellCostLbl.gameObject.SetActive(true);

			// At max level upgrade and compose are hidden and combine appears only below grade 5;
			// otherwise upgrade is shown and combine stays hidden.
			if ( cardInfo.nLevel == scriptInfo.m_nMaxLevel )
			{
				m_upgradeBtn.gameObject.SetActive( false );
				m_composeBtn.gameObject.SetActive( false );

				if ( scriptInfo.m_nGrade < 5 )
				{
					m_combineBtn.gameObject.SetActive( true );
				}
			}
			else
			{
				m_upgradeBtn.gameObject.SetActive( true );
			}

			// Compose is hidden once nExp reaches what GetFixedExp returns for the card's level.
			if(scriptInfo.GetFixedExp(cardInfo.nLevel) <= cardInfo.nExp)
			{
				m_composeBtn.gameObject.SetActive( false );
			}

			// A card equipped as the player's or the partner's cannot be sold or combined; this
			// runs after the level check, so it cancels a combine button shown there.
			if ( cardInfo.lID == GlobalObj.myInfo.lMyMemoryCardID ||
				 cardInfo.lID == GlobalObj.myInfo.lPartnerMemoryCardID )
			{
				m_sellBtn.gameObject.SetActive( false );
				m_combineBtn.gameObject.SetActive( false );
			}

			// In both modes an equipped card gets the unequip label; any other card keeps the
			// select label set above.
			if( GlobalObj.uiShareInfo.m_selectedStatePanelMemoryCard.m_eBtnType == RobotShopPanel.EShopMode.eSM_MyRobot )
			{
				if ( cardInfo.lID == GlobalObj.myInfo.lMyMemoryCardID )
				{
					m_selectBtn.gameObject.GetComponent<MemoryCardInfoPanelSelectBtn>().SetUnequipBtn();
				}
				else if ( cardInfo.lID == GlobalObj.myInfo.lPartnerMemoryCardID )
				{
					m_selectBtn.gameObject.GetComponent<MemoryCardInfoPanelSelectBtn>().SetUnequipBtn();
				}
			}
			else
			{
				if ( cardInfo.lID == GlobalObj.myInfo.lMyMemoryCardID )
				{
					m_selectBtn.gameObject.GetComponent<MemoryCardInfoPanelSelectBtn>().SetUnequipBtn();
				}
				else if ( cardInfo.lID == GlobalObj.myInfo.lPartnerMemoryCardID )
				{
					m_selectBtn.gameObject.SetActive( true );
					m_selectBtn.gameObject.GetComponent<MemoryCardInfoPanelSelectBtn>().SetUnequipBtn();
				}
			}

			if( m_sellCostLbl != null )
			{
				// The sell cost for the card's level is shown as a whole number, rounded by the #0
				// format.
				m_sellCostLbl.text	= scriptInfo.GetSellCost(cardInfo.nLevel).ToString("#0");
			}
		}
	}

	//------------------------------------------------------
	public void		InitOther( ScriptMemoryCardInfo scriptInfo )
	{
		m_memoryCard.Init( scriptInfo, null );
		scriptInfo.m_nLevel		= 1;

		m_attrMaxEnergy.SetValue( (float)scriptInfo.nAttrMaxEnergy, 50 );
		m_attrAttack.SetValue( scriptInfo.fAttrAttack, 30 );

		m_attrMaxSpeed.SetValue( scriptInfo.fAttrMaxSpeed*10f, 40 );
		m_attrAccelelation.SetValue( scriptInfo.fAttrAccelelation*10f, 50 );

		// skill
		if ( m_skillLbl != null )
		{
			m_skillLbl.text	= m_memoryCard.GetSkillName();
		}
		else if ( m_skillLbl != null )
		{
			m_skillLbl.text	= string.Empty;
		}

		// button
		m_upgradeBtn.gameObject.SetActive( false );
		m_combineBtn.gameObject.SetActive( false );
		m_selectBtn.gameObject.SetActive( false );
		m_sellBtn.gameObject.SetActive( false );
		m_composeBtn.gameObject.SetActive( false );
		m_sellCostLbl.gameObject.SetActive(false);
	}
}
