/*
 * Provides the options menu buttons and a clipboard helper. ClipboardHelper reads and writes
 * Unity's GUIUtility.systemCopyBuffer through reflection and keeps the PropertyInfo after the
 * first lookup. OptionPanelBtn picks its action from m_eType, set in the Inspector. It can copy
 * the player's numeric ID to the clipboard or open an inquiry page in the browser. It can also ask
 * for confirmation through GlobalObj.infoDlgMng before making a platform or network request.
 */
using UnityEngine;
using System.Reflection;

public class ClipboardHelper
{
	// Get the copy buffer
    static PropertyInfo m_systemCopyBufferProperty = null;
    /// <summary>
    /// Looks up the static non-public property once and caches it in the static field. If the
    /// lookup fails, the field stays null, so the exception is thrown again on every access.
    /// </summary>
    static PropertyInfo GetSystemCopyBufferProperty() 
	{ 
		if (m_systemCopyBufferProperty == null)
		{
			System.Type t = typeof(GUIUtility);
			m_systemCopyBufferProperty = t.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);
			if (m_systemCopyBufferProperty == null)
				throw new System.Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
		}
		
		return m_systemCopyBufferProperty;
	}
	
	public static string clipBoard
	{
		get 
		{
			PropertyInfo property = GetSystemCopyBufferProperty();			
			// Null is passed as the target because the property is static.
			return (string)property.GetValue(null, null);
		}
		set 
		{
			PropertyInfo property = GetSystemCopyBufferProperty();			
			property.SetValue(null, value, null);
		}
	}
}
public class OptionPanelBtn : MonoBehaviour {

    public enum EType
    {
        eT_CopyKakao = 1,
        eT_ServiceCenter,
        eT_LogoutKakao,
        eT_Withdraw,
    }


	public EType m_eType = EType.eT_CopyKakao;
	
	void OnClick()
	{
        // A value outside the four enum members matches no case and does nothing.
        switch (m_eType)
        {
            case EType.eT_CopyKakao:
                GlobalObj.infoDlgMng.ShowDialog("#UI_INFODLG_MSG_COPY_KAKAO_ID", InfoDlgPanel.EBtnStyle.eST_Time);
                // The ID is stored on the clipboard as its decimal string, for example 12345
                // becomes "12345".
                ClipboardHelper.clipBoard = GlobalObj.myInfo.lKakaoID.ToString();
                break;
            case EType.eT_ServiceCenter:
                // The player's name is appended as a "name" query parameter to
                // MobileDef.sInquiryLink.
                Application.OpenURL(MobileDef.sInquiryLink + "?name=" + GlobalObj.myInfo.sName);
                break;
            case EType.eT_LogoutKakao:
                // The confirm handler is passed as the fourth argument, so the request is made
                // only if the dialog invokes it.
                GlobalObj.infoDlgMng.ShowDialog("#UI_INFODLG_MSG_LOGOUT_KAKAO", InfoDlgPanel.EBtnStyle.eST_YesNo, null, new InfoDlgMsg_OnClick(OnKakaoYes), null);
                break;
            case EType.eT_Withdraw:
                GlobalObj.infoDlgMng.ShowDialog("#UI_INFODLG_MSG_WITHDRAW", InfoDlgPanel.EBtnStyle.eST_YesNo, null, new InfoDlgMsg_OnClick(OnYes), null);
                break;
        }
    }
    void OnKakaoYes()
    {
        GlobalObj.platformBridge.ReqLogoutKakao();
    }

    void OnYes()
    {
        GlobalObj.networkBridge.send_CG_MEMBER_SECESSION();
    }
}
