/*
 * Button on the card info panel that either selects or sells the panel's current card, depending
 * on m_eType. Select stores the card as the selected card, fires the equip-update event and closes
 * the info panel; sell asks a yes/no question, and OnYes fires the delete event only when the sell
 * request was sent, closing the panel either way. SetSelectBtn and SetUnequipBtn change only the
 * label.
 */
using UnityEngine;

public class MemoryCardInfoPanelSelectBtn : MonoBehaviour {
	public enum EType
	{
		eT_Select		= 1,
		eT_Sell			= 2,
	}

	public									MemoryCardInfoPanel							m_memoryCardInfoPanel;
	public									UILabel										m_nameLbl;
	public									EType										m_eType				= EType.eT_Select;

	//------------------------------------------------------
	private void		OnClick()
	{
		// Clicks are ignored while the progress panel is showing.
		if( GlobalObj.progressPanel.IsShow() )		return;
		
		if ( m_eType == EType.eT_Select )
		{
			GlobalObj.uiShareInfo.m_selectedStatePanelMemoryCard.SetMemoryCard( m_memoryCardInfoPanel.m_memoryCard.m_cardInfo );
			SwEventManager.instance.FireEvent( false, "EVENT_NOTIFY_UPDATE_EQUIPMEMORYCARD" );
			GlobalObj.panelMng.Hide( CommonDef.EPanelID.ePID_MemoryCardInfo );
		}
		else if ( m_eType == EType.eT_Sell )
		{
			GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_SELL_MEMORYCARD", InfoDlgPanel.EBtnStyle.eST_YesNo, null, OnYes, null );			
		}
	}

	private void		OnYes()
	{
		if( GlobalObj.networkBridge.send_CG_SELL_CARD( m_memoryCardInfoPanel.m_memoryCard.m_cardInfo.lID ) )
		{
			SwEventManager.instance.FireEvent( false, "EVENT_DELETE_MEMORYCARD", m_memoryCardInfoPanel.m_memoryCard.m_cardInfo.lID );
		}

		GlobalObj.panelMng.Hide( CommonDef.EPanelID.ePID_MemoryCardInfo );
	}

	public void		SetSelectBtn()
	{
		m_nameLbl.text			= GlobalObj.GetLocalizeString("#UI_MEMORYCARDINFOPANEL_SELECTBTN_NAME");
	}

	public void		SetUnequipBtn()
	{
		m_nameLbl.text			= GlobalObj.GetLocalizeString("#UI_MEMORYCARDINFOPANEL_UNEQUIPBTN_NAME");
	}
}
