/*
 * On click, passes this button's upgrade-panel style as an int to the memory shop panel, then
 * hides the card info panel.
 */
using UnityEngine;

public class MemoryCardInfoPanelUpgradeBtn : MonoBehaviour {
	public									MemoryCardPanelUpgradePanel.EStyle			m_eBtnType			= MemoryCardPanelUpgradePanel.EStyle.eS_Upgrade;

	//------------------------------------------------------
	private void		OnClick()
	{
		GlobalObj.panelMng.SendParam( CommonDef.EPanelID.ePID_MemoryShop, (int)m_eBtnType );
		GlobalObj.panelMng.Hide( CommonDef.EPanelID.ePID_MemoryCardInfo );
	}
}
