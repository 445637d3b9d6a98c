/*
 * Builds the rank panel's tab row and a ranking list tied to each tab, and switches which list is
 * visible. Init creates one tab and one RankPanelRankList, parents the list under the RankPanel,
 * binds it to the tab, then selects that tab. Tab clicks arrive through
 * EVENT_NOTIFY_CLICK_RANKPANELTAB. They record the panel's current tab, set the column header and
 * make only the matching list opaque.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankPanelTabList : MonoBehaviour 
{
    public GameObject m_GridObj = null;
    public GameObject m_ItemPfb = null;
    public GameObject m_rankListPfb;

    [SerializeField] private UILabel    m_colNameLbl;

    private RankPanel m_rankPanel;

    private XF_ListControl           m_listCtrl = new XF_ListControl();
    private List<RankPanelRankList>  m_listRankList = new List<RankPanelRankList>();

	void Awake () {
        SwEventManager.instance.AddListener("EVENT_NOTIFY_CLICK_RANKPANELTAB", new SwEvent_dg<object>(OnClickTabBtn));

        m_listCtrl.Init(gameObject, m_GridObj);
	}

    public void Init(RankPanel panel)
    {
        m_rankPanel = panel;

        GameObject obj = (GameObject)Instantiate(m_ItemPfb);
        obj.GetComponent<RankPanelTab>().Init("#UI_RANKPANEL_TAB_NAME", "#UI_RANKPANEL_TAB_COL");
        obj.GetComponent<UIToggle>().startsActive = true;
        m_listCtrl.AddItem(obj);

        GameObject rankListObj = (GameObject)Instantiate(m_rankListPfb);
        AddList(rankListObj.GetComponent<RankPanelRankList>());
        rankListObj.GetComponent<RankPanelRankList>().Init(obj.GetComponent<RankPanelTab>());

        // Selects the first tab directly, so its list and header are shown without waiting for a
        // click.
        OnClickTabBtn(m_listCtrl.GetInfo(0).GetComponent<RankPanelTab>());
    }

    void OnEnable()
    {
        if (0 == m_listCtrl.Count)
            return;

        m_listCtrl.Reposition();
    }

    public void AddList(RankPanelRankList list)
    {
        // Lists are placed under the RankPanel rather than this grid, then reset to its origin at
        // unit scale.
        list.gameObject.transform.parent = m_rankPanel.gameObject.transform;
        list.gameObject.transform.LookAt(m_rankPanel.gameObject.transform);

        list.gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        list.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        list.gameObject.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);

        m_listRankList.Add(list);
    }

    public void OnClickTabBtn(object obj)
    {
        RankPanelTab tab = (RankPanelTab)obj;
        // Clicks that arrive after Awake has subscribed but before Init has set the panel are
        // ignored.
        if (null == m_rankPanel)
            return;

        m_rankPanel.m_tab = tab;

        m_colNameLbl.text = tab.GetColName();

        if (0 < m_listRankList.Count)
        {
            for (int i = 0; i < m_listRankList.Count; ++i)
            {
                // Non-matching lists are hidden by UIPanel alpha 0 rather than being deactivated.
                if ( m_listRankList[i].IsTab(tab))
                    m_listRankList[i].GetComponent<UIPanel>().alpha = 1.0f;
                else
                    m_listRankList[i].GetComponent<UIPanel>().alpha = 0.0f;
            }
        }
    }
}
