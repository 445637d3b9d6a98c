/*
 * Closes the friend info menu: calls SetNotify on the player's info, shows the down menu, hides
 * this menu and switches the main frame to the friend menu.
 */
using UnityEngine;

public class FriendInfoPanelCloseBtn : MonoBehaviour {

	private void OnClick()
	{
		GlobalObj.myInfo.SetNotify();
		GlobalObj.panelMng.Show( CommonDef.EPanelID.ePID_DownMenu );
		GlobalObj.panelMng.Hide( CommonDef.EPanelID.ePID_FriendInfoMenu );
		
		Panel pPanel;
		pPanel = GlobalObj.panelMng.FindPanel( CommonDef.EPanelID.ePID_MainFrame );
		pPanel.gameObject.GetComponent<MainFramePanel>().SetMenu( CommonDef.EPanelID.ePID_Friend );
	}
}
