/*
 * Card list panel in two modes chosen by m_eType: the player's own cards or a friend's. Own mode
 * listens for login, new-card and show-panel events and lets a card be upgraded, combined or
 * composed; friend mode only refreshes its list and opens card details. SendMessageEx opens a
 * sub-panel with the info panel's current card as card A, after which list clicks supply card B;
 * closing a sub-panel restores the full list. Start caches the info panel, which later clicks and
 * params rely on.
 */
using UnityEngine;

public class MemoryCardPanel : Panel
{
	public enum EType
	{
		eT_MyInfo				= 1,
		eT_FriendInfo			= 2,
	}
	public									MemoryCardPanelUpgradePanel					m_upgradePanel;
	public									MemoryCardPanelComposePanel					m_composePanel;
	public									MemoryCardPanelList							m_cardList;

	private									MemoryCardInfoPanel							m_infoPanel;

	public									EType										m_eType				= EType.eT_MyInfo;

	//------------------------------------------------------
	protected override void		Awake()
	{
		base.Awake();

		// The mode is read once here, so it must be set before Awake; listeners are not
		// re-registered if it changes later.
		if( m_eType == EType.eT_MyInfo )
		{
			SwEventManager.instance.AddListener( "EVENT_LOGIN_COMPLETED", OnLoginCompleted );
			SwEventManager.instance.AddListener( "EVENT_NEWMEMORYCARD", OnUpdateMemoryCardList );
			SwEventManager.instance.AddListener( "EVENT_SHOW_UPGRADEPANEL", OnShowUpgradePanel );	
			SwEventManager.instance.AddListener( "EVENT_SHOW_COMPOSEPANEL", OnShowComposePanel );
		}
		else if( m_eType == EType.eT_FriendInfo )
		{
			SwEventManager.instance.AddListener( "EVENT_UPDATE_FRIENDMEMORYCARDLIST", OnUpdateFriendMemoryCardList );
		}
	}

	protected override void		Start()
	{
		base.Start();
		
		Panel panel				= GlobalObj.panelMng.FindPanel( CommonDef.EPanelID.ePID_MemoryCardInfo );
		m_infoPanel				= panel.gameObject.GetComponent<MemoryCardInfoPanel>();
	}

	protected override void		OnPanelEnable()
	{
		base.OnPanelEnable();

		if( m_eType == EType.eT_MyInfo )
		{
			m_cardList.Init( this, OnClickCard, GlobalObj.memoryCardList );
			// Each opening starts with both sub-panels closed and every list item shown.
			ShowUpgradePanel( false );
			ShowComposePanel( false );
			SwEventManager.instance.FireEvent( false, "EVENT_SELECT_MEMORYCARD_SLOT" );

			// The tutorial opens only when tutorials are enabled and its saved key is still 0.
			if(MobileDef.bTutorial && ResourceManager.instance.LoadInt("TUTORIAL_MEMORYCARDPANEL_KEY") == 0)
			{	
				GlobalObj.panelMng.ShowSeq( CommonDef.EPanelID.ePID_Tutorial, "TUTORIAL_MEMORYCARDPANEL_KEY", null );				
			}
		}
		else if( m_eType == EType.eT_FriendInfo )
		{
			m_cardList.Init( this, OnClickCard, GlobalObj.friendMemoryCardList );
			
			GlobalObj.friendInfo.SetNotify();

			GlobalObj.panelMng.Hide( CommonDef.EPanelID.ePID_DownMenu );
			GlobalObj.panelMng.Show( CommonDef.EPanelID.ePID_FriendInfoMenu );

			Panel panel				= GlobalObj.panelMng.FindPanel( CommonDef.EPanelID.ePID_MainFrame );
			panel.gameObject.GetComponent<MainFramePanel>().SetMenu( CommonDef.EPanelID.ePID_FriendInfo);
		}
	}
	//------------------------------------------------------
	protected override void		OnPanelDisable()
	{
		base.OnPanelDisable();
	}
	//------------------------------------------------------
	public void		OnClickCard( MemoryCardPanelMemoryCard card )
	{
		GlobalObj.rockManUIMain.PlaySoundClick();

		if( m_eType == EType.eT_MyInfo )
		{
			// The upgrade panel is checked first, so if both sub-panels were active the card goes
			// to the upgrade panel.
			if ( m_upgradePanel.gameObject.activeSelf == true )
			{
				m_upgradePanel.SetMemoryCardB( card.m_scriptCardInfo, card.m_cardInfo );
			}
			else if ( m_composePanel.gameObject.activeSelf == true )
			{	
				// The list switches to its upgrade-exp filter only when the compose panel accepts
				// the card.
				if( m_composePanel.SetMemoryCardB( card.m_scriptCardInfo, card.m_cardInfo ) == true )
					m_cardList.ShowUpgradeExpItem();
			}
			else
			{
				// Init runs before Show so the panel is filled when it appears; if it is already
				// showing, clicking another card just refreshes its contents.
				m_infoPanel.Init( card.m_scriptCardInfo, card.m_cardInfo );
				if ( GlobalObj.panelMng.IsShow( CommonDef.EPanelID.ePID_MemoryCardInfo ) == false )
				{
					GlobalObj.panelMng.Show( CommonDef.EPanelID.ePID_MemoryCardInfo );
				}
			}
		}
		else if( m_eType == EType.eT_FriendInfo )
		{
			m_infoPanel.Init( card.m_scriptCardInfo, card.m_cardInfo );
			if ( GlobalObj.panelMng.IsShow( CommonDef.EPanelID.ePID_MemoryCardInfo ) == false )
			{
				GlobalObj.panelMng.Show( CommonDef.EPanelID.ePID_MemoryCardInfo );
			}
		}
	}
	//------------------------------------------------------
	public override void	SendMessageEx( object obj1, object obj2 )
	{
		OnPanelParam( (int)obj1 );
	}
	//------------------------------------------------------
	private void	OnPanelParam( int param )
	{
		// Friend mode, zero, negative values and values above 3 do nothing. Values 1 and 2 both
		// use the upgrade panel, told the mode through Init, with different list filters; 3 uses
		// the compose panel.
		if( m_eType == EType.eT_MyInfo && 0<param )
		{
			// 1 : 업그레이드, 2 : 조합
			if( param == 1 )
			{
				m_upgradePanel.Init( this, param );
				m_upgradePanel.SetMemoryCardA( m_infoPanel.m_memoryCard.m_scriptCardInfo, m_infoPanel.m_memoryCard.m_cardInfo );
				m_cardList.ShowUpgradeItem();
				ShowUpgradePanel( true );
			}
			else if( param == 2 )
			{
				m_upgradePanel.Init( this, param );
				m_upgradePanel.SetMemoryCardA( m_infoPanel.m_memoryCard.m_scriptCardInfo, m_infoPanel.m_memoryCard.m_cardInfo );
				m_cardList.ShowCombineItem();
				ShowUpgradePanel( true );
			}
			else if( param == 3 )
			{
				m_composePanel.Init( this, param );
				m_composePanel.SetMemoryCardA( m_infoPanel.m_memoryCard.m_scriptCardInfo, m_infoPanel.m_memoryCard.m_cardInfo );
				m_cardList.ShowUpgradeExpItem();
				ShowComposePanel( true );
			}
		}
	}
	//------------------------------------------------------
	private void	OnShowUpgradePanel( object obj )
	{
		// The event payload is unboxed as bool, so a non-bool payload throws InvalidCastException.
		ShowUpgradePanel( (bool)obj );
	}

	public void		ShowUpgradePanel( bool state )
	{
		m_upgradePanel.gameObject.SetActive( state );

		// Closing the sub-panel also clears any list filter it set.
		if ( state == false )
		{
			m_cardList.ShowAllItem();
		}
	}

	private void	OnShowComposePanel( object obj )
	{
		ShowComposePanel( (bool)obj );
	}

	public void		ShowComposePanel( bool state )
	{
		m_composePanel.gameObject.SetActive( state );

		if ( state == false )
		{
			m_cardList.ShowAllItem();
		}
	}

	// Event
	//------------------------------------------------------
	private void	OnLoginCompleted()
	{
		OnUpdateMemoryCardList();
	}

	private void	OnUpdateMemoryCardList()
	{
		m_cardList.UpdateMemoryCardList( GlobalObj.memoryCardList );
	}

	private void	OnUpdateFriendMemoryCardList()
	{
		m_cardList.UpdateMemoryCardList( GlobalObj.friendMemoryCardList );
	}
}
