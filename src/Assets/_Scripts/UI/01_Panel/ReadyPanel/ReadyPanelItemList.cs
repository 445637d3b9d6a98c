/*
 * Builds one ReadyPanelItem row per script instant-item record when EVENT_APPLYASSETBUNDLE fires,
 * and re-lays the grid on each enable once rows exist.
 */
using UnityEngine;

public class ReadyPanelItemList : MonoBehaviour
{
    public ReadyPanel       m_readyPanel;
    public GameObject       m_ItemPfb = null;
    public GameObject       m_ListObj = null;
    public GameObject       m_GridObj = null;

    private XF_ListControl  m_listCtrl = new XF_ListControl();

    private void Awake()
    {
        m_listCtrl.Init(m_ListObj, m_GridObj);

        // Rows come only from this event, so the list is empty until it fires; InitItem does not
        // remove existing rows before adding.
        SwEventManager.instance.AddListener("EVENT_APPLYASSETBUNDLE", new SwEvent_void(InitItem));
    }

    private void InitItem()
    {
        GameObject item = null;
        ScriptInstantItemInfo scriptItem = null;
        for (int i = 0; i < GlobalObj.scriptMng.m_listInstantItemInfo.Count; ++i)
        {
            scriptItem = GlobalObj.scriptMng.m_listInstantItemInfo[i];

            item = (GameObject)Instantiate(m_ItemPfb);
            item.GetComponent<ReadyPanelItem>().Init(scriptItem);
            m_listCtrl.AddItem(item);
        }
    }

    void OnEnable()
    {
        if (0 == m_listCtrl.Count)
            return;

        m_listCtrl.Reposition();
    }
}
