/*
 * Shows its configured panel through the panel manager's untimed Show when clicked.
 */
using UnityEngine;

public class PanelOpenBtn : MonoBehaviour {
	public CommonDef.EPanelID m_ePanel;

	void OnClick() {
		GlobalObj.panelMng.Show(m_ePanel);
	}
}
