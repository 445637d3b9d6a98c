/*
 * Action button under the upgrade and compose sub-panels. Init binds the owning panel and the
 * button type and sets the localized label. m_memoryCardPanel is only set there, so Init must run
 * before an upgrade, combine or compose click. Clicks are ignored while the progress panel is up.
 */
using UnityEngine;

public class MemoryCardPanelBtn : MonoBehaviour {
	public enum EBtnType
	{
		eBT_Close						= 1,
		eBT_Upgrade						= 2,
		eBT_Combine						= 3,
		eBT_Compose						= 4,
	}

	public									UILabel										m_nameLbl;

	private									MemoryCardPanel								m_memoryCardPanel;
    public EBtnType m_eBtnType = EBtnType.eBT_Close;

	//------------------------------------------------------
	public void		Init( MemoryCardPanel memoryCardPanel, EBtnType type )
	{
		m_memoryCardPanel		= memoryCardPanel;
		m_eBtnType				= type;

		switch ( m_eBtnType )
		{
		case EBtnType.eBT_Close:	m_nameLbl.text		= GlobalObj.GetLocalizeString("#UI_MEMORYCARDPANEL_CANCELBTN_NAME");		break;
		case EBtnType.eBT_Upgrade:	m_nameLbl.text		= GlobalObj.GetLocalizeString("#UI_MEMORYCARDPANEL_UPGRADEBTN_NAME");		break;
		case EBtnType.eBT_Combine:	m_nameLbl.text		= GlobalObj.GetLocalizeString("#UI_MEMORYCARDPANEL_COMBINEBTN_NAME");		break;
		case EBtnType.eBT_Compose:	m_nameLbl.text		= GlobalObj.GetLocalizeString("#UI_MEMORYCARDPANEL_COMPOSEBTN_NAME");		break;
		}
	}

	private void	OnClick()
	{
		if( GlobalObj.progressPanel.IsShow() )		return;

		switch ( m_eBtnType )
		{
		case EBtnType.eBT_Close:
			{
				// Close fires both hide events, so in own mode whichever sub-panel is open closes
				// and the list shows every item again through MemoryCardPanel's listeners.
				SwEventManager.instance.FireEvent( false, "EVENT_SHOW_UPGRADEPANEL", false );
				SwEventManager.instance.FireEvent( false, "EVENT_SHOW_COMPOSEPANEL", false );
			}
			break;

		case EBtnType.eBT_Upgrade:
			{
				// Upgrade leaves the sub-panel open; combine and compose close theirs after
				// running.
				m_memoryCardPanel.m_upgradePanel.UpgradeMemoryCard();
			}
			break;

		case EBtnType.eBT_Combine:
			{
				m_memoryCardPanel.m_upgradePanel.CombineMemoryCard();
				SwEventManager.instance.FireEvent( false, "EVENT_SHOW_UPGRADEPANEL", false );
			}
			break;

		case EBtnType.eBT_Compose:
			{
				m_memoryCardPanel.m_composePanel.UpgradeMemoryCard();
				SwEventManager.instance.FireEvent( false, "EVENT_SHOW_COMPOSEPANEL", false );
			}
			break;
		}
	}

	private void	Update()
	{
	}
}
