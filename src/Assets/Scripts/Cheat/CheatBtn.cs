/*
 * Clicking sends the attached label's current text to the server as a debug command.
 */
using UnityEngine;

public class CheatBtn : MonoBehaviour 
{
	public UILabel m_cmd;

	void OnClick()
	{
		GlobalObj.networkBridge.send_CG_DEBUG_CMD(m_cmd.text);
	}
}
