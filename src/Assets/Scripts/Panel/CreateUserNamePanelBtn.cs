/*
 * Confirm button for choosing a user name. A click validates the typed text, asks a yes/no
 * question showing the name, and sends the name to the server only on yes.
 */
using UnityEngine;

public class CreateUserNamePanelBtn : MonoBehaviour 
{
	public UILabel m_inputTextLbl;

	void Start()
	{
		m_inputTextLbl.text = string.Empty;
	}

	void OnClick()
	{
		string temp = m_inputTextLbl.text;

		//.don't send if the value have problem.
		if( CheckString(temp) == false)
			return;

		// The name is wrapped in NGUI color markup ahead of the localized question.
		temp = "[ff0000]" + m_inputTextLbl.text + "[-] " + GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_CHECK_NICKNAME");

		GlobalObj.infoDlgMng.ShowDialog(temp, 
		                                InfoDlgPanel.EBtnStyle.eST_YesNo, 
		                                null, 
		                                OnYes,
		                                null);
	}

	void OnYes()
	{
		// The name is read again when yes is chosen, so the sent text is whatever the label holds
		// at that moment.
		GlobalObj.networkBridge.send_CG_USER_NAME(m_inputTextLbl.text);
	}

	private bool CheckString(string name)
	{
		// Any filter word found as a substring rejects the name before the character checks run.
		for(int i = 0; i < GlobalObj.scriptMng.m_listUserNameFilter.Count ; ++i)
		{
			if( name.Contains(GlobalObj.scriptMng.m_listUserNameFilter[i]))
			{
				GlobalObj.infoDlgMng.ShowDialog("#UI_INFODLG_MSG_INVALID_CHAR", 
				                                InfoDlgPanel.EBtnStyle.eST_Ok,
				                                null,
				                                null,
				                                null);
					return false;
			}
		}

		char[] charArray = name.ToCharArray();
		// Each character must fall in one of the listed ranges, and one outside them, such as '_'
		// or a space, rejects the whole name. For example, 'ab1' passes and 'ab_' fails.
		foreach(char value in charArray)
		{
			//.KOREAN.
			if( 0xAC00 <= value && value <= 0xD7AF)
				continue;

			//.JAPAN.
			if( 0x3040 <= value && value <= 0x309F)
				continue;
			if( 0x30A0 <= value && value <= 0x30FF)
				continue;
			//.CHINA.
			if( 0x4E00 <= value && value <= 0x9FFF)
				continue;
			if( 0x3400 <= value && value <= 0x4DBF)
				continue;
			//.NUMERIC.
			if( '0' <= value && value <= '9')
				continue;
			//.ALPHA.
			if( 'A' <= value && value <= 'Z')
				continue;
			if( 'a' <= value && value <= 'z')
				continue;

			GlobalObj.infoDlgMng.ShowDialog("#UI_INFODLG_MSG_INVALID_CHAR",
			                               InfoDlgPanel.EBtnStyle.eST_Ok,
			                               null,
			                               null,
			                               null);
			return false;
		}

		// An empty name passes both loops and is accepted.
		return true;
	}
}
