using System.Collections;
using UnityEngine;

/**
* @class	InfoDlgPanel
*
* @brief	System message panel class.
*/
public class InfoDlgPanel : Panel
{
	//-------------------------------------------------------
	// Enum
	//-------------------------------------------------------
	public enum EBtnStyle
	{
		eST_None,
		eST_Ok,			//!< Ok button style.
		eST_YesNo,		//!< [Yes] and [No] button style.
		eST_Link,		//!< Use hyperlink button
		eST_Time,		//!< Use time close button
	}
	
	//-------------------------------------------------------
	// Member variable
	//-------------------------------------------------------
	public InfoDlgPanelDisplayForm	m_displayForm;
	public GameObject[]				m_btnList;
	private InfoDlgMsg				m_msgInfo = new InfoDlgMsg();
	
	//-------------------------------------------------------
	// initialization
	//-------------------------------------------------------
	/*
	* Awake
	* @param		nothing
	* @return		nothing
	*/
	protected override void Awake()
	{
		base.Awake();
		//! Event registration
		SwEventManager.instance.AddListener("EVENT_INFODLG_CANCEL", new SwEvent_void( OnInfoDlgCancel ) );
		// Dialogs queued in infoDlgMng cannot be shown before this registration.
		GlobalObj.infoDlgMng.Init( this );
	}
	
	/*
	* Start
	* @param		nothing
	* @return		nothing
	*/
	protected override void Start()
	{
		base.Start();
	}
	
	/*
	* OnPanelEnable
	* @param		nothing
	* @return		nothing
	*/
	protected override void OnPanelEnable()
	{
		base.OnPanelEnable();
	}
	
	/*
	* OnPanelDisable
	* @param		nothing
	* @return		nothing
	*/
	protected override void OnPanelDisable()
	{
		base.OnPanelDisable();
	}
	
	//-------------------------------------------------------
	// Init
	//-------------------------------------------------------
	public void Init(InfoDlgMsg msg)
	{
		m_msgInfo = msg;
		SetBtn();
		m_displayForm.Init( this, m_msgInfo );
	}

	//! ボタン有効設定
	private void SetBtn()
	{
		//! ボタンの表示・非表示設定.
		switch ( m_msgInfo.m_eBtnStyle )
		{
		// m_btnList indices are 0 = OK, 1 = Yes, 2 = No, so the array needs three entries.
		// eST_Link leaves all buttons as they were.
		case EBtnStyle.eST_Ok:
			m_btnList[0].SetActive( true );
			m_btnList[0].GetComponent< InfoDlgPanelBtn >().SetName( m_msgInfo.m_sOkBtnName );
			m_btnList[1].SetActive( false );
			m_btnList[2].SetActive( false );
			break;

		case EBtnStyle.eST_YesNo:
			m_btnList[0].SetActive( false );
			m_btnList[1].SetActive( true );
			m_btnList[2].SetActive( true );
			m_btnList[1].GetComponent< InfoDlgPanelBtn >().SetName( m_msgInfo.m_sYesBtnName );
			m_btnList[2].GetComponent< InfoDlgPanelBtn >().SetName( m_msgInfo.m_sNoBtnName );
			break;

		case EBtnStyle.eST_Link:
			break;
			
		case EBtnStyle.eST_Time:
		case EBtnStyle.eST_None:
			m_btnList[0].SetActive( false );
			m_btnList[1].SetActive( false );
			m_btnList[2].SetActive( false );
			break;
		}
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		// Init runs before the panel is shown, so this sees the current message. An eST_Time
		// dialog closes itself after one second.
		if ( m_msgInfo.m_eBtnStyle == EBtnStyle.eST_Time )
		{
			StartCoroutine( CoTimeClose() );
		}
	}

	IEnumerator CoTimeClose()
	{
		yield return new WaitForSeconds( 1.0f );

		//! 閉じる処理
		GlobalObj.panelMng.Hide( CommonDef.EPanelID.ePID_InfoDlg );
	}

	//! ボタン有効設定
	public void SetEnableBtn( bool state )
	{
		//! ボタンの表示・非表示設定.
		switch ( m_msgInfo.m_eBtnStyle )
		{
		// Only the buttons of the current style change. eST_Time and eST_None are left alone.
		case EBtnStyle.eST_Ok:
			m_btnList[0].SetActive( state );
			break;
			
		case EBtnStyle.eST_YesNo:
			m_btnList[1].SetActive( state );
			m_btnList[2].SetActive( state );
			break;
			
		case EBtnStyle.eST_Link:
			break;
		}
	}
	
	//-------------------------------------------------------
	// Button control
	//-------------------------------------------------------
	/*
	* ClickBtn
	* @param		InfoDlgPanelBtn		btn: Button to press.
	* @return		nothing
	*/
	public void ClickBtn( InfoDlgPanelBtn btn )
	{	
		// Ok and Yes run their callback first and grant the reward after it. No runs only its
		// callback. Only Ok resets the display form.
		switch ( btn.m_eBtnType )
		{
		case InfoDlgPanelBtn.EBtnType.eBT_Ok:				//! The case that “Ok” button was pressed.
			//! Call delegate
			if ( m_msgInfo.m_onOK != null )
			{
				m_msgInfo.m_onOK();
			}
			
			//! Process of reward.
			ProcessReward();
			
			//! Reset delail message.
			m_displayForm.Reset();
			
			//! The time which nothing sets takes place, and transition is completed.
			GlobalObj.panelMng.Hide( CommonDef.EPanelID.ePID_InfoDlg );
			break;
			
		case InfoDlgPanelBtn.EBtnType.eBT_Yes:				//! The case that “Yes” button was pressed.
			//! Call delegate
			if ( m_msgInfo.m_onYes != null )
			{
				m_msgInfo.m_onYes();
			}
			
			//! Process of reward.
			ProcessReward();
			
			//! The time which nothing sets takes place, and transition is completed.
			GlobalObj.panelMng.Hide( CommonDef.EPanelID.ePID_InfoDlg );
			break;
			
		case InfoDlgPanelBtn.EBtnType.eBT_No:				//! The case that “No” button was pressed.
			if ( m_msgInfo.m_onNo != null )
			{
				m_msgInfo.m_onNo();
			}
			
			//! The time which nothing sets takes place, and transition is completed.
			GlobalObj.panelMng.Hide( CommonDef.EPanelID.ePID_InfoDlg );
			break;
		}
	}
	
	/*
	* ProcessReward
	* @param		nothing
	* @return		nothing
	*/
	private void ProcessReward()
	{
		// Each currency case adds nRewardParam to the player's total and reports the same amount
		// to the quest manager.
		switch ( m_msgInfo.m_eRewardType )
		{
		//! E缶
		case CommonDef.EBuyType.eBT_ECan:			
			GlobalObj.myInfo.nECan += m_msgInfo.nRewardParam;
			GlobalObj.questMng.UpdateECan(m_msgInfo.nRewardParam, 0);
			break;

		//! R硬貨
		case CommonDef.EBuyType.eBT_RCoin:
			GlobalObj.myInfo.nRCoin += m_msgInfo.nRewardParam;
			GlobalObj.questMng.UpdateRCoin(m_msgInfo.nRewardParam, 0);
			break;
			
		//! L細胞
		case CommonDef.EBuyType.eBT_LCell:
			GlobalObj.myInfo.nLCell += m_msgInfo.nRewardParam;
			GlobalObj.questMng.UpdateLCell(m_msgInfo.nRewardParam, 0);
			break;
		
		//! カード
		case CommonDef.EBuyType.eBT_MemoryCardRandom:
		case CommonDef.EBuyType.eBT_MemoryCardFixed:
			// An upgrade success or exp dialog overwrites level and exp on the held card with the
			// same ID, and skips it if no card has that ID. A failure changes nothing. Any other
			// type adds the reward card to the list and the quest manager.
			if ( m_msgInfo.m_eType == CommonDef.EInfoDlgType.eIDT_UpgradeSuccess ||
				 m_msgInfo.m_eType == CommonDef.EInfoDlgType.eIDT_UpgradeExp )
			{
				MemoryCardInfo cardInfo			= GlobalObj.memoryCardList.Find	( m_msgInfo.m_upgradeCardInfo.lID );
				if ( cardInfo != null )	
				{
					cardInfo.nLevel				= m_msgInfo.m_upgradeCardInfo.nLevel;
					cardInfo.nExp				= m_msgInfo.m_upgradeCardInfo.nExp;
				}
			}
			else
			{
				if ( m_msgInfo.m_eType != CommonDef.EInfoDlgType.eIDT_UpgradeFailure )
				{
					GlobalObj.memoryCardList.Add	( m_msgInfo.m_rewardCardInfo );
					GlobalObj.questMng.AddMemoryCard( m_msgInfo.m_rewardCardInfo );
				}
			}
			// This fires for every card case, upgrade failure included.
			SwEventManager.instance.FireEvent( false, "EVENT_NEWMEMORYCARD" );
			break;

		//! ハート
		case CommonDef.EBuyType.eBT_Heart:
			GlobalObj.myInfo.nHeart += m_msgInfo.nRewardParam;
			GlobalObj.questMng.UpdateHeart(m_msgInfo.nRewardParam, 0);
			break;
		}		
	}

	/// <summary>
	/// The cancel event acts like No: it runs onNo and hides the panel, and grants no reward.
	/// </summary>
	private void OnInfoDlgCancel()
	{
		if ( m_msgInfo.m_onNo != null )
		{
			m_msgInfo.m_onNo();
		}
		
		//! The time which nothing sets takes place, and transition is completed.
		GlobalObj.panelMng.Hide( CommonDef.EPanelID.ePID_InfoDlg );
	}
};





//-------------------------------------------------------
// InfoDlgPanelBtn
//-------------------------------------------------------
/**
* @class	InfoDlgPanelBtn
*
* @brief	Button script attached to InfoDlgPanelBtn
*/
public class InfoDlgPanelBtn : MonoBehaviour
{
	//-------------------------------------------------------
	// member
	//-------------------------------------------------------
	public enum EBtnType
	{
		eBT_Ok,
		eBT_Yes,
		eBT_No,
	};
	/// <summary>
	/// The type set on each button object decides which branch of ClickBtn handles its click.
	/// </summary>
	public EBtnType		m_eBtnType;
	public InfoDlgPanel	m_infoDlgPanel;
	public UILabel		m_nameLbl;
	
	/*
	* OnClick
	* @param		nothing
	* @return		nothing
	*/
	void OnClick()
	{
		m_infoDlgPanel.ClickBtn( this );
	}

	public void SetName(string name)
	{
		m_nameLbl.text = name;
	}
};
