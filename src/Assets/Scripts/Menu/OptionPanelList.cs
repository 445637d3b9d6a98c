/*
 * Builds one scrolling list of OptionPanelItem rows. Each row is instantiated from m_itemPfb and
 * placed in the grid through XF_ListControl. m_eType decides which rows are made. The option list
 * gets toggles for screen-off, music, sound, control style and HUD position. The app-info list
 * gets a single game-version row and hides two account buttons. UpdateState later refreshes the
 * value of a user-ID row if one is in the list.
 */
using UnityEngine;

public class OptionPanelList : MonoBehaviour {

	public GameObject m_gridObj = null;
	public GameObject m_itemPfb = null;
    
    public enum EType
    {
        eT_Option = 0,
        eT_AppInfo = 1,
    }

    public EType m_eType;

    [SerializeField]
    GameObject m_kakaoCopyBtnObj;
    [SerializeField]
    GameObject m_kakaoLogoutBtnObj;

	/// <summary>
	/// Owns the instantiated rows; Awake must bind it to the grid before Start adds items.
	/// </summary>
	XF_ListControl m_listCtrl = new XF_ListControl ();

	void Awake()
	{
		m_listCtrl.Init( this.gameObject, m_gridObj);
	}
	void Start()
	{
		GameObject item = null;
		string left = string.Empty;
		string right = string.Empty;
		string _value = string.Empty;
        
        if (m_eType == EType.eT_Option)
        {
            left = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_ON");
            right = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_OFF");

            // Init is called before AddItem, so each row already knows its type when its own Start
            // reads the stored value.
            item = (GameObject)Instantiate(m_itemPfb);
            item.GetComponent<OptionPanelItem>().Init(CommonDef.EOptionType.eOT_ScreenOff, left, right, _value);
            m_listCtrl.AddItem(item);
            item = (GameObject)Instantiate(m_itemPfb);
            item.GetComponent<OptionPanelItem>().Init(CommonDef.EOptionType.eOT_BackgroundMusic, left, right, _value);
            m_listCtrl.AddItem(item);
            item = (GameObject)Instantiate(m_itemPfb);
            item.GetComponent<OptionPanelItem>().Init(CommonDef.EOptionType.eOT_Sound, left, right, _value);
            m_listCtrl.AddItem(item);
            // This row is created before its labels change, so the control row gets the
            // button/slide texts instead of on/off.
            item = (GameObject)Instantiate(m_itemPfb);

            left = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_CONTROL_BUTTON");
            right = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_CONTROL_SLIDE");
            _value = string.Empty;
            item.GetComponent<OptionPanelItem>().Init(CommonDef.EOptionType.eOT_Control, left, right, _value);
            m_listCtrl.AddItem(item);

            item = (GameObject)Instantiate(m_itemPfb);
            left = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_UI_LEFT");
            right = GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_UI_RIGHT");
            _value = string.Empty;
            item.GetComponent<OptionPanelItem>().Init(CommonDef.EOptionType.eOT_HudPosition, left, right, _value);
            m_listCtrl.AddItem(item);
        }
        else if (m_eType == EType.eT_AppInfo)
        {
            // left and right are cleared because value rows show only _value.
            item = (GameObject)Instantiate(m_itemPfb);
            left = string.Empty;
            right = string.Empty;
            _value = MobileDef.ADVersion.GetString();
            item.GetComponent<OptionPanelItem>().Init(CommonDef.EOptionType.eOT_GameVersion, left, right, _value);
            m_listCtrl.AddItem(item);

            // These buttons are hidden whenever this list shows app information.
            m_kakaoCopyBtnObj.SetActive(false);
            m_kakaoLogoutBtnObj.SetActive(false);
        }

	    // Reposition lays out the rows only after all have been added; ResetPosition then returns
	    // the scroll view to its start.
	    m_listCtrl.Reposition();
		m_listCtrl.ResetPosition();
	}

    /// <summary>
    /// Only the app-info list does any work here; the option list branch is empty.
    /// </summary>
    public void UpdateState()
    {
        if (m_eType == EType.eT_Option)
        {

        }
        else if (m_eType == EType.eT_AppInfo)
        {
            // Stops at the first user-ID row found; if the list has none, nothing changes.
            for (int i = 0; i < m_listCtrl.Count; ++i)
            {
                if (m_listCtrl.GetInfo(i).GetComponent<OptionPanelItem>().m_eOptionType == CommonDef.EOptionType.eOT_KakaoUserID)
                {
                    m_listCtrl.GetInfo(i).GetComponent<OptionPanelItem>().SetValue(GlobalObj.myInfo.lKakaoID.ToString());
                    break;
                }
            }
        }
    }
}
