/*
 * Hides the panel m_ePanel through the panel manager when clicked.
 */
using UnityEngine;

public class PanelCloseBtn : MonoBehaviour {

	public CommonDef.EPanelID m_ePanel;
	
	void OnClick()
	{
		GlobalObj.panelMng.Hide( m_ePanel );
	}
}
