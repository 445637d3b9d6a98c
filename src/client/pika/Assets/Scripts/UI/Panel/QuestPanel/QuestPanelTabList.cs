/*
 * Builds the quest panel's three tabs (achievement, daily and weekly), each paired with a
 * QuestPanelQuestList parented under m_questPanel. Selecting a tab makes it current and sets the
 * reset-time description. It also shows only the paired list, through UIPanel alpha, and refreshes
 * that list. The reset handlers mark a tab's reset state, and UpdateTabState then deactivates the
 * list of any tab in that state.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestPanelTabList : MonoBehaviour
{
    public GameObject m_gridObj;
    public GameObject m_itemPfb;
    public GameObject m_questListPfb;
    [SerializeField]
    private UILabel m_descLbl;

    public GameObject m_questPanel;

    XF_ListControl m_listCtrl = new XF_ListControl();
    QuestPanelTab m_tab;
    /// <summary>
    /// Lists are kept in creation order and matched to their tabs through IsTab.
    /// </summary>
    List<QuestPanelQuestList> m_listQuestList = new List<QuestPanelQuestList>();

    void Awake()
    {
    }

    /// <summary>
    /// The payload must be a boxed bool. It is stored on the first daily tab found, and then every
    /// list's active state is re-evaluated.
    /// </summary>
    void OnTodayQuestReset(object obj)
    {
        bool bReset = (bool)obj;

        QuestPanelTab tabItem = null;
        for (int i = 0; i < m_listCtrl.Count; ++i)
        {
            tabItem = m_listCtrl.GetInfo(i).GetComponent<QuestPanelTab>();

            if (tabItem.GetCategory() == CommonDef.EQuestCategory.eQC_Today)
            {
                tabItem.SetQuestReset(bReset);
                break;
            }
        }

        UpdateTabState();
    }

    void OnWeekQuestReset(object obj)
    {
        bool bReset = (bool)obj;

        QuestPanelTab tabItem = null;
        for (int i = 0; i < m_listCtrl.Count; ++i)
        {
            tabItem = m_listCtrl.GetInfo(i).GetComponent<QuestPanelTab>();

            if (tabItem.GetCategory() == CommonDef.EQuestCategory.eQC_Week)
            {
                tabItem.SetQuestReset(bReset);
                break;
            }
        }

        UpdateTabState();
    }

    /// <summary>
    /// For each tab, activates the paired list only when the tab is not in reset. For the current
    /// tab it also turns the description label on; nothing here turns it off.
    /// </summary>
    void UpdateTabState()
    {
        QuestPanelTab tab = null;
        for (int i = 0; i < m_listCtrl.Count; ++i)
        {
            tab = m_listCtrl.GetInfo(i).GetComponent<QuestPanelTab>();
            for (int j = 0; j < m_listQuestList.Count; ++j)
            {
                if (m_listQuestList[j].IsTab(tab))
                {
                    m_listQuestList[j].gameObject.SetActive(!tab.IsQuestReset());
                    if (tab == m_tab)
                    {
                        m_descLbl.gameObject.SetActive(true);
                    }
                    break;
                }
            }
        }
    }

	/// <summary>
	/// Runs once: if lists already exist, later calls return immediately. In each block the tab's
	/// Init comes before the list's Init because the list parents its badge under the tab. The
	/// achievement tab starts active and is selected at the end.
	/// </summary>
	public void Init()
	{
        if (0 < m_listQuestList.Count)
        {
            return;
        }
		m_listCtrl.Init( gameObject, m_gridObj );

        GameObject tabItem = null;
        GameObject questListItem = null;

        QuestPanelTab tabClass = null;

        tabItem = (GameObject)MonoBehaviour.Instantiate(m_itemPfb);
        tabItem.GetComponent<QuestPanelTab>().Init(GlobalObj.GetLocalizeString("#UI_QUESTPANEL_TAB_1"), OnClickTabBtn, CommonDef.EQuestCategory.eQC_Achievement);
        tabClass = tabItem.GetComponent<QuestPanelTab>();
        tabItem.GetComponent<UIToggle>().startsActive = true;
        m_tab = tabClass;

        questListItem = (GameObject)MonoBehaviour.Instantiate(m_questListPfb);
        questListItem.GetComponent<QuestPanelQuestList>().InitAchievement(tabClass);

        AddList(questListItem.GetComponent<QuestPanelQuestList>());
        m_listCtrl.AddItem(tabItem);

        tabItem = (GameObject)MonoBehaviour.Instantiate(m_itemPfb);
        tabItem.GetComponent<QuestPanelTab>().Init(GlobalObj.GetLocalizeString("#UI_QUESTPANEL_TAB_2"), OnClickTabBtn, CommonDef.EQuestCategory.eQC_Today);
        tabClass = tabItem.GetComponent<QuestPanelTab>();

        questListItem = (GameObject)MonoBehaviour.Instantiate(m_questListPfb);
        questListItem.GetComponent<QuestPanelQuestList>().InitToday(tabClass);

        AddList(questListItem.GetComponent<QuestPanelQuestList>());
        m_listCtrl.AddItem(tabItem);

        tabItem = (GameObject)MonoBehaviour.Instantiate(m_itemPfb);
        tabItem.GetComponent<QuestPanelTab>().Init(GlobalObj.GetLocalizeString("#UI_QUESTPANEL_TAB_3"), OnClickTabBtn, CommonDef.EQuestCategory.eQC_Week);
        tabClass = tabItem.GetComponent<QuestPanelTab>();

        questListItem = (GameObject)MonoBehaviour.Instantiate(m_questListPfb);
        questListItem.GetComponent<QuestPanelQuestList>().InitWeek(tabClass);

        AddList(questListItem.GetComponent<QuestPanelQuestList>());
        m_listCtrl.AddItem(tabItem);
        m_listCtrl.Reposition();

		OnClickTabBtn(m_tab);
	}

    /// <summary>
    /// Re-selecting the current tab on re-enable refreshes its list. Before Init, m_tab is null and
    /// nothing happens.
    /// </summary>
    void OnEnable()
    {

        if (null != m_tab)
        {
            OnClickTabBtn(m_tab);
        }
    }

    /// <summary>
    /// Places each list under the panel at y = -75 with unit scale before recording it.
    /// </summary>
    public void AddList(QuestPanelQuestList list)
    {
        list.gameObject.transform.parent = m_questPanel.transform;
        list.gameObject.transform.localPosition = new Vector3(0.0f, -75.0f, 0.0f);
        list.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        list.gameObject.transform.localRotation = new Quaternion(0.0f, 0.0f, 0.0f, 0.0f);

        m_listQuestList.Add(list);
    }

    /// <summary>
    /// Unselected lists are hidden by alpha 0 instead of being deactivated. Only the selected list
    /// is refreshed. Achievement tabs get an empty description.
    /// </summary>
    public void OnClickTabBtn(QuestPanelTab tab)
    {
        m_tab = tab;

        if (tab.GetCategory() == CommonDef.EQuestCategory.eQC_Today)
        {
            m_descLbl.text = GlobalObj.GetLocalizeString("#UI_QUESTPAENL_QUEST_RESET") + " " + GlobalObj.GetTodayQuestInitTimeString();
        }
        else if (tab.GetCategory() == CommonDef.EQuestCategory.eQC_Week)
        {
            m_descLbl.text = GlobalObj.GetLocalizeString("#UI_QUESTPAENL_QUEST_RESET") + " " + GlobalObj.GetWeekQuestInitTimeString();
        }
        else
        {
            m_descLbl.text = string.Empty;
        }

        for (int i = 0; i < m_listQuestList.Count; ++i)
        {
            if (m_listQuestList[i].IsTab(tab))
            {
                m_listQuestList[i].GetComponent<UIPanel>().alpha = 1.0f;
                m_listQuestList[i].CheckQuest();
            }
            else
            {
                m_listQuestList[i].GetComponent<UIPanel>().alpha = 0.0f;
            }
        }
    }

    /// <summary>
    /// Recomputes every list's badge from the quest manager without refreshing its rows.
    /// </summary>
    public void CheckNoticeCnt()
    {
        for (int i = 0; i < m_listQuestList.Count; ++i)
        {
            m_listQuestList[i].CheckNoticeCnt();
        }
    }
}
