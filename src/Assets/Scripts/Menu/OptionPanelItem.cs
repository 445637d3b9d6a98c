/*
 * Drives one row of the option list. A row is either a two-button on/off style choice or a
 * read-only value label. After Init has set the row's option type, Start calls UpdateOption.
 * UpdateOption reads the stored value from GlobalObj.dbMng, using the device's unique identifier
 * as the key, then applies it to the buttons and the game state. A button click writes 1 (left) or
 * 0 (right) through SetOption and then calls UpdateOption again, so the stored value is always
 * re-read before it is applied. Rows of the value-only types have no stored setting, so SetOption
 * and UpdateOption do nothing for them.
 */
using UnityEngine;

public class OptionPanelItem : MonoBehaviour {

	public UILabel m_nameLbl;


	public GameObject m_checkBoxObj;
	public UILabel m_leftLbl;
	public UILabel m_rightLbl;
	
	public GameObject m_valueObj;
	public UILabel m_valueLbl;
	

	public XF_Button m_leftBtn;
	public XF_Button m_rightBtn;

	public CommonDef.EOptionType m_eOptionType;
	
	/// <summary>
	/// The button callbacks are wired here so that clicks reach this row as soon as it exists.
	/// </summary>
	void Awake()
	{
		m_leftBtn.Init( OnClickLeftBtn );
		m_rightBtn.Init( OnClickRightBtn );
	}
	/// <summary>
	/// This relies on Init having already set m_eOptionType. OptionPanelList calls Init right after
	/// Instantiate, before Start runs.
	/// </summary>
	void Start()
	{
		UpdateOption( );
	}
	
	/// <summary>
	/// Toggle types show the check box and take their labels from left and right. The two info
	/// types show the value object and take _value. Any other type leaves the row unchanged apart
	/// from m_eOptionType.
	/// </summary>
	public void Init( CommonDef.EOptionType eType, string left, string right, string _value)
	{
		m_eOptionType = eType;
		
		switch (m_eOptionType) 
		{
		case CommonDef.EOptionType.eOT_RecvMsg:
			m_checkBoxObj.SetActive( true );
			m_valueObj.SetActive( false );
			m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_OPTION_ITEM1");
			m_leftLbl.text = left;
			m_rightLbl.text = right;
			break;
		case CommonDef.EOptionType.eOT_ScreenOff:
			m_checkBoxObj.SetActive( true );
			m_valueObj.SetActive( false );
			m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_OPTION_ITEM2");
			m_leftLbl.text = left;
			m_rightLbl.text = right;
			break;
		case CommonDef.EOptionType.eOT_Vibration:
			m_checkBoxObj.SetActive( true );
			m_valueObj.SetActive( false );
			m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_OPTION_ITEM3");
			m_leftLbl.text = left;
			m_rightLbl.text = right;
			break;
		case CommonDef.EOptionType.eOT_BackgroundMusic:
			m_checkBoxObj.SetActive( true );
			m_valueObj.SetActive( false );
			m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_OPTION_ITEM4");
			m_leftLbl.text = left;
			m_rightLbl.text = right;
			break;
		case CommonDef.EOptionType.eOT_Sound:
			m_checkBoxObj.SetActive( true );
			m_valueObj.SetActive( false );
			m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_OPTION_ITEM5");
			m_leftLbl.text = left;
			m_rightLbl.text = right;
			break;
        case CommonDef.EOptionType.eOT_Control:
            m_checkBoxObj.SetActive(true);
            m_valueObj.SetActive(false);
            m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_OPTION_ITEM6");
            m_leftLbl.text = left;
            m_rightLbl.text = right;
            break;
        case CommonDef.EOptionType.eOT_HudPosition:
            m_checkBoxObj.SetActive(true);
            m_valueObj.SetActive(false);
            m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_OPTION_ITEM7");
            m_leftLbl.text = left;
            m_rightLbl.text = right;
            break;
		case CommonDef.EOptionType.eOT_GameVersion:
			m_checkBoxObj.SetActive( false );
			m_valueObj.SetActive( true );
			m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_APPINFO_ITEM1");
			m_valueLbl.text = _value;
			break;
        case CommonDef.EOptionType.eOT_KakaoUserID:
            m_checkBoxObj.SetActive(false);
            m_valueObj.SetActive(true);
            m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_APPINFO_ITEM2");
            m_valueLbl.text = _value;
            break;
		}
	}
	
	/// <summary>
	/// Only changes the displayed text; nothing is stored.
	/// </summary>
	public void SetValue( string _value)
	{
		m_valueLbl.text = _value;
	}
	
	
	/// <summary>
	/// Each toggle type maps to its own key under the device identifier; info types write nothing.
	/// </summary>
	void SetOption( int _value )
	{
		switch (m_eOptionType) 
		{
		case CommonDef.EOptionType.eOT_RecvMsg:
			GlobalObj.dbMng.SetOption( SystemInfo.deviceUniqueIdentifier.ToString(), "recv_msg", _value);
			break;
		case CommonDef.EOptionType.eOT_ScreenOff:
			GlobalObj.dbMng.SetOption( SystemInfo.deviceUniqueIdentifier.ToString(), "screen_off", _value);
			break;
		case CommonDef.EOptionType.eOT_Vibration:
			GlobalObj.dbMng.SetOption( SystemInfo.deviceUniqueIdentifier.ToString(), "vibration", _value);
			break;
		case CommonDef.EOptionType.eOT_BackgroundMusic:
			GlobalObj.dbMng.SetOption( SystemInfo.deviceUniqueIdentifier.ToString(), "background_music", _value);
			break;
		case CommonDef.EOptionType.eOT_Sound:
			GlobalObj.dbMng.SetOption( SystemInfo.deviceUniqueIdentifier.ToString(), "sound", _value);
			break;
        case CommonDef.EOptionType.eOT_Control:
            GlobalObj.dbMng.SetOption(SystemInfo.deviceUniqueIdentifier.ToString(), "control", _value);
            break;
        case CommonDef.EOptionType.eOT_HudPosition:
            GlobalObj.dbMng.SetOption(SystemInfo.deviceUniqueIdentifier.ToString(), "hud_position", _value);
            break;
		}
	}
	/// <summary>
	/// The third argument to GetOption is the default used when nothing is stored. That default is
	/// 1 for message receipt, vibration, music and sound, and 0 for screen-off, control and HUD
	/// position.
	/// </summary>
	void UpdateOption()
	{
		int _value = 0;
		switch (m_eOptionType) 
		{
		case CommonDef.EOptionType.eOT_RecvMsg:
			_value = GlobalObj.dbMng.GetOption( SystemInfo.deviceUniqueIdentifier.ToString(), "recv_msg" , 1);
			SetBtn(_value);
			// The setting is sent to the server only while connected; when offline only the
			// buttons are updated and bInviteMsg is left as it was.
			if( GlobalObj.networkBridge.IsConnected() )
			{
				if( _value == 1 )
				{
					GlobalObj.myInfo.bInviteMsg = true;
					GlobalObj.networkBridge.send_CG_USER_RECEIVE(true);
				}
				else
				{
					GlobalObj.myInfo.bInviteMsg = false;
					GlobalObj.networkBridge.send_CG_USER_RECEIVE(false);
				}
			}
			break;
		case CommonDef.EOptionType.eOT_ScreenOff:
			_value = GlobalObj.dbMng.GetOption( SystemInfo.deviceUniqueIdentifier.ToString(), "screen_off", 0);
			SetBtn(_value);
			// A value of 1 keeps the screen awake; any other value restores the device's own sleep
			// setting.
			if( _value == 1 )
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
			}
			else
			{
				Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}
			break;
		case CommonDef.EOptionType.eOT_Vibration:
			_value = GlobalObj.dbMng.GetOption( SystemInfo.deviceUniqueIdentifier.ToString(), "vibration", 1);
			SetBtn(_value);
			break;
		case CommonDef.EOptionType.eOT_BackgroundMusic:
			_value = GlobalObj.dbMng.GetOption( SystemInfo.deviceUniqueIdentifier.ToString(), "background_music", 1);
			// The value is copied into GlobalObj.optionInfo before audio is switched, so other
			// code reading m_nBGM sees the current choice.
			GlobalObj.optionInfo.m_nBGM = _value;
			SetBtn(_value);
			if( _value == 1 )
			{
				GlobalObj.SetBGM( true );
			}
			else
			{
				GlobalObj.SetBGM( false );
			}
			break;
		case CommonDef.EOptionType.eOT_Sound:
			_value = GlobalObj.dbMng.GetOption( SystemInfo.deviceUniqueIdentifier.ToString(), "sound", 1);
			GlobalObj.optionInfo.m_nSound = _value;
			SetBtn(_value);
			if( _value == 1 )
			{
				GlobalObj.SetSound( true );
			}
			else
			{
				GlobalObj.SetSound( false );
			}
			break;
        case CommonDef.EOptionType.eOT_Control:
            _value = GlobalObj.dbMng.GetOption(SystemInfo.deviceUniqueIdentifier.ToString(), "control", 0);
            SetBtn(_value);
            // m_nControl is set before GlobalObj.hud.Init() is called, so the HUD is rebuilt after
            // the new value is in place.
            GlobalObj.optionInfo.m_nControl = _value;
            GlobalObj.hud.Init();
            break;
        case CommonDef.EOptionType.eOT_HudPosition:
            _value = GlobalObj.dbMng.GetOption(SystemInfo.deviceUniqueIdentifier.ToString(), "hud_position", 0);
            GlobalObj.optionInfo.m_nHudPos = _value;
            SetBtn(_value);
            break;
		}
	}
	
	/// <summary>
	/// Only 1 presses the left button; 0 or any other stored number presses the right one.
	/// </summary>
	void SetBtn( int _value )
	{
		if( _value == 1 )
		{
			m_leftBtn.SetPressed(true);
			m_rightBtn.SetPressed(false);
		}
		else
		{
			m_leftBtn.SetPressed(false);
			m_rightBtn.SetPressed(true);
		}
	}
	
	public void OnClickLeftBtn( GameObject btnObj ) 
	{
		// Example: on the screen-off row, the left button stores 1, then UpdateOption reads 1,
		// presses the left button and sets NeverSleep.
		SetOption(1);
		UpdateOption();
    }
    public void OnClickRightBtn(GameObject btnObj)
    {
		SetOption(0);
		UpdateOption();
    }
}
