/*
 * A list entry that shows a debug command set by SetCmd and sends that command to the server when
 * clicked.
 */
using UnityEngine;

public class CheatPanelItem : MonoBehaviour
{
	public UILabel m_descLbl;
	private string	m_cmd;

	public void SetCmd(string cmd)
	{
		m_descLbl.text = cmd;
		m_cmd = cmd;
	}

	void OnClick()
	{
		GlobalObj.networkBridge.send_CG_DEBUG_CMD(m_cmd);
	}
}
