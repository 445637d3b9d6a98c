/*
 * Builds the two tabs of the options menu and switches between the two option lists. It does this
 * by setting each list's UIPanel alpha rather than enabling or disabling the objects. Start calls
 * Init, which creates both tabs and shows the option list first.
 */
using UnityEngine;

public class OptionPanelTabs : MonoBehaviour {

	public GameObject m_gridObj = null;
	public GameObject m_itemPfb = null;

	public GameObject[] m_listOptionList;

    private OptionPanelTab m_tab;
	private XF_ListControl m_listCtrl = new XF_ListControl ();

	public void Start()
	{
		Init();
	}
	
	public void Init()
	{
	    m_listCtrl.Init( this.gameObject, m_gridObj);
        GameObject item = null;


        item = (GameObject)Instantiate(m_itemPfb);
        item.GetComponent<OptionPanelTab>().Init(GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_BTN_OPTION"), OnClickTabOption);
        // The first tab starts toggled on, matching the OnClickTabOption call at the end of Init.
        item.GetComponent<UIToggle>().startsActive = true;
        m_tab = item.GetComponent<OptionPanelTab>();
        m_listCtrl.AddItem(item);

        item = (GameObject)Instantiate(m_itemPfb);
        item.GetComponent<OptionPanelTab>().Init(GlobalObj.GetLocalizeString("#UI_OPTIONPANEL_BTN_APPINFO"), OnClickTabAppInfo);
        m_listCtrl.AddItem(item);

        m_listCtrl.Reposition();

        OnClickTabOption();
	}

    void OnClickTabOption()
    {
        // m_listOptionList is indexed by the OptionPanelList.EType values, so the option list must
        // be at index 0 and the app-info list at index 1.
        m_listOptionList[(int)OptionPanelList.EType.eT_Option].GetComponent<UIPanel>().alpha = 1.0f;
        m_listOptionList[(int)OptionPanelList.EType.eT_AppInfo].GetComponent<UIPanel>().alpha = 0.0f;
    }
    void OnClickTabAppInfo()
    {
        m_listOptionList[(int)OptionPanelList.EType.eT_Option].GetComponent<UIPanel>().alpha = 0.0f;
        m_listOptionList[(int)OptionPanelList.EType.eT_AppInfo].GetComponent<UIPanel>().alpha = 1.0f;
    }
}
