/*
 * Holds the name-entry confirm button and shows an error message looked up as a localization key.
 */
using UnityEngine;

public class CreateUserNamePanel : MonoBehaviour
{
	public CreateUserNamePanelBtn m_OKBtn;
	public UILabel m_errorMsgLbl;

	public void SetErrorMsg(string errorMsg)
	{
		m_errorMsgLbl.text = GlobalObj.GetLocalizeString(errorMsg);
	}
}
