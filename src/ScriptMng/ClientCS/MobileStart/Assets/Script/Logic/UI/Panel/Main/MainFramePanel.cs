/*
 * Keeps the main frame's title in step with the open panel: each EVENT_PANELENABLE carries a panel
 * id as an int, and only the five menu panels listed in SetMenu are passed on to the title label,
 * so any other id leaves the title unchanged. The title starts on the Mission menu.
 */
using UnityEngine;

public class MainFramePanel : MonoBehaviour
{
    public MainFramePanelTitleLbl m_titleLbl;

    void Awake()
    {
        SwEventManager.instance.AddListener("EVENT_PANELENABLE", OnSetMenu);
    }

    // Use this for initialization
    void Start()
    {
        m_titleLbl.SetMenu(CommonDef.EPanelID.ePID_Mission);
    }

    public void SetMenu(CommonDef.EPanelID panelID)
    {
        switch (panelID)
        {
            case CommonDef.EPanelID.ePID_ItemShop:
            case CommonDef.EPanelID.ePID_CharShop:
            case CommonDef.EPanelID.ePID_Friend:
            case CommonDef.EPanelID.ePID_MemoryShop:
            case CommonDef.EPanelID.ePID_Mission:
                {
                    m_titleLbl.SetMenu(panelID);
                }
                break;
            default:
                break;
        }
    }

    void OnSetMenu(object obj)
    {
        SetMenu((CommonDef.EPanelID)((int)obj));
    }

    #region callback function

    void OnClick_BroadcastBtn()
    {
        SwEventManager.instance.FireEvent(false, "EVENT_SHOW_BROADCAST");
    }

    #endregion callback function
}
