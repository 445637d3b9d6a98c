/*
 * Turns a failed server packet into a dialog for the user. Two packet types get their own handling
 * whatever the error code; every other packet is handled by error code, with known codes mapped to
 * localized message keys and any other code shown through a generic format string that includes
 * the number. Two codes attach a button callback: one fires the quit-game event, the other opens
 * the download link and shows the same dialog again.
 */
using UnityEngine;

public class ErrorProcess 
{
	public void OnPacketError( int packetID, int nError )
	{
		switch( (NetworkDef.HEADER)packetID )
		{
		case NetworkDef.HEADER.CG_USER_NAME:
			Panel pPanel = GlobalObj.panelMng.FindPanel( CommonDef.EPanelID.ePID_CreateUserName );
			// A failed user-name packet is always reported as a duplicate nickname on the
			// name-creation panel, whatever nError holds; FindPanel is expected to return that
			// panel, as its result is used directly.
			pPanel.gameObject.GetComponent<CreateUserNamePanel>().SetErrorMsg( "#UI_INFODLG_MSG_NICKNAME_DUPLICATION" );
			break;
		case NetworkDef.HEADER.CG_USER_CHARGE:
			// A failed purchase packet always gets the generic buy error, whatever nError holds.
			GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_ERROR_BUY", InfoDlgPanel.EBtnStyle.eST_Ok );
			break;
		default:
			switch( nError )
			{
			case 5041:
				// Pressing Ok here calls OnYes, which fires EVENT_QUIT_GAME.
				GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_ERROR_DUPLICATION",
				                                 InfoDlgPanel.EBtnStyle.eST_Ok,
				                                 new InfoDlgMsg_OnClick( OnYes ) );
				break;
			case 1050:
				GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_ERROR_ALREADY_REQUEST_FRIEND", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 5002:	// EC_INVALID_VERSION
				GlobalObj.infoDlgMng.ShowDialog( "#EC_INVALID_VERSION", 
				                                 InfoDlgPanel.EBtnStyle.eST_Ok, 
				                                 new InfoDlgMsg_OnClick( OnDownloadLink ) );
				break;
			case 1005:	// EC_DBTASK_LOGIN
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_LOGIN", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 1023:	// EC_DBTASK_MAXCARD
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_MAXCARD", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 1051:	// EC_DBTASK_MAXFRIEND
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_MAXFRIEND", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 1055:	// EC_DBTASK_MAXMEMO
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_MAXMEMO", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 1060:	// EC_DBTASK_SENDDATE
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_SENDDATE", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 1066:	// EC_DBTASK_LESSCASH
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_LESSCASH", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 1067:	// EC_DBTASK_LESSMONEY
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_LESSMONEY", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 1068:	// EC_DBTASK_LESSCOIN
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_LESSCOIN", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 1069:	// EC_DBTASK_LESSPOINT
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_LESSPOINT", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 1070:	// EC_DBTASK_LESSITEM
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_LESSITEM", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 1077:	// EC_DBTASK_FINDCARD
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_FINDCARD", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 1078:	// EC_DBTASK_BLOCK
				GlobalObj.infoDlgMng.ShowDialog( "#EC_DBTASK_BLOCK", InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			case 5000:
			case 5001:
			case 5003:
			case 5004:
			case 5005:
			case 5006:
			case 5007:
			case 5008:
			case 5009:
			case 5010:
			case 5011:
			case 5012:
			case 5013:
			case 5014:
			case 5015:
			case 5016:
			case 5017:
			case 5018:
			case 5019:
			case 5020:
			case 5021:
			case 5022:
			case 5023:
			case 5024:
			case 5025:
			case 5026:
			case 5027:
			case 5028:
			case 5029:
			case 5030:
			case 5031:
			case 5032:
			case 5033:
			case 5034:
			case 5035:
			case 5036:
			case 5037:
			case 5038:
			case 5039:
			case 5040:
			case 1079:
			case 2000:
			case 2001:
			case 6000:
				// The key is built from the enum name: the code is cast to ERROR_CODE and prefixed
				// with '#', so a listed code with no ERROR_CODE member yields its digits instead,
				// e.g. "#5000".
				GlobalObj.infoDlgMng.ShowDialog( "#" + (CommonDef.ERROR_CODE)nError, InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			default:
				string szFormat = GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_ERROR");
				// The code is the single format argument, so the localized text shows it wherever
				// its first placeholder sits.
				GlobalObj.infoDlgMng.ShowDialog( string.Format(szFormat, nError), InfoDlgPanel.EBtnStyle.eST_Ok );
				break;
			}
			break;
		}
	}

	//////////////////////////////////////////////////////////////////////////
	private static void OnYes()
	{
		SwEventManager.instance.FireEvent( true, "EVENT_QUIT_GAME" );
	}

	/// <summary>
	/// Re-shows the version dialog with itself as the callback after opening the link, so the
	/// dialog keeps returning and each Ok press opens the link again.
	/// </summary>
	private static void OnDownloadLink()
	{
		Application.OpenURL(MobileDef.sADDownloadLink); 
		GlobalObj.infoDlgMng.ShowDialog( "#EC_INVALID_VERSION",
		                                 InfoDlgPanel.EBtnStyle.eST_Ok,
		                                 new InfoDlgMsg_OnClick( OnDownloadLink ) );
	}
}
