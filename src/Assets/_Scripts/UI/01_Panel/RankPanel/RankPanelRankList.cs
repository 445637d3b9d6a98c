/*
 * Shows one ranking table as a fixed pool of 100 row objects. Awake builds the pool once and
 * subscribes to EVENT_UPDATE_RANK. Each event fills the first rows from the received list, hides
 * the remaining rows and re-lays the grid. Init binds the table to a RankPanelTab so that
 * RankPanelTabList can find it through IsTab.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankPanelRankList : MonoBehaviour
{
    [SerializeField] private GameObject		m_GridObj = null;
    [SerializeField] private GameObject		m_ItemPfb = null;

    private RankPanelTab				m_tab = null;
    private List<RankInfo>				m_rankList;

    private XF_ListControl m_listCtrl = new XF_ListControl();

    /// <summary>
    /// The 100 rows created here are the only rows; every OnRank reuses them instead of creating
    /// new ones.
    /// </summary>
    void Awake()
    {
        m_listCtrl.Init(gameObject, m_GridObj);

        SwEventManager.instance.AddListener("EVENT_UPDATE_RANK", new SwEvent_dg<object>(OnRank));

		GameObject item = null;
		for (int i = 0; i < 100; ++i)
		{
            item = (GameObject)Instantiate(m_ItemPfb);
			m_listCtrl.AddItem(item);
		}
	}

	public void Init(RankPanelTab tab)
	{
        m_tab = tab;
    }

    public bool IsTab(RankPanelTab tab)
    {
        if(m_tab == tab)
            return true;

        return false;
    }

    /// <summary>
    /// The payload must be a List&lt;RankInfo&gt;, and ranks are 1-based: with 3 entries, rows 0-2
    /// show ranks 1-3 and rows 3-99 are hidden.
    /// </summary>
    void OnRank(object obj)
    {
        m_rankList = (List<RankInfo>)obj;

        GameObject item = null;
        RankInfo info = null;
        for (int i = 0; i < m_rankList.Count; ++i)
        {
            info = m_rankList[i];

            item = m_listCtrl.GetInfo(i);
            item.GetComponent<RankPanelRankItem>().SetInfo((i + 1), info.m_sNickName, info.m_sScore);

            m_listCtrl.Show(item);
        }

        for (int i = m_rankList.Count; i < 100; ++i)
        {
            item = m_listCtrl.GetInfo(i);
            m_listCtrl.Hide(item);
        }

        m_listCtrl.Reposition();
    }
}
