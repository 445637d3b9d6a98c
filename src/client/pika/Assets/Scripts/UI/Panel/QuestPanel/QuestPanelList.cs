/*
 * Builds the list of quest rows for one category, plus the notice-count badge attached to that
 * category's tab. One of the Init methods must run first: it creates a row per scripted quest,
 * registers each row in the category's global list and creates the badge. CheckQuest later
 * refreshes every row, shows or hides each one, sorts, lays the list out again and recomputes the
 * badge from the quest manager. Between refreshes, a claim fires EVENT_QUEST_COMPLETED and the
 * badge drops by one.
 */
using UnityEngine;

public class QuestPanelQuestList : MonoBehaviour
{
    public GameObject m_gridObj;
    public GameObject m_itemPfb;

    private XF_ListControl m_listCtrl = new XF_ListControl();
    private QuestPanelTab m_tab;
    /// <summary>
    /// Badge value: replaced in CheckQuest and CheckNoticeCnt, and lowered by one in
    /// OnQuestCompleted.
    /// </summary>
    private int m_nNoticeCnt = 0;
    private CommonDef.EQuestCategory m_eCategory;
    private GameObject m_countObj;

    void Awake()
    {
		SwEventManager.instance.AddListener( "EVENT_QUEST_COMPLETED", new SwEvent_dg<object>( OnQuestCompleted ) );
    }

    /// <summary>
    /// The badge is parented under the tab at offset (25, 10), so m_tab must be assigned first.
    /// Each call creates a new badge object.
    /// </summary>
    void CreateNoticeLbl()
    {
        m_countObj = (GameObject)ResourceManager.instance.Load<GameObject>("UI/Prefabs/NoticeCountLbl");
        m_countObj = (GameObject)MonoBehaviour.Instantiate(m_countObj);
        m_countObj.transform.parent = m_tab.gameObject.transform;
        m_countObj.transform.localPosition = new Vector3(25.0f, 10.0f, 0.0f);
        m_countObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    /// <summary>
    /// The payload must be a boxed EQuestCategory. Claims from other categories are ignored.
    /// </summary>
    void OnQuestCompleted(object obj)
    {
        CommonDef.EQuestCategory eCategory = ( CommonDef.EQuestCategory )obj;

        if( m_eCategory != eCategory )
            return;

        m_nNoticeCnt--;
        m_countObj.GetComponent<NoticeCountLbl>().SetValue(m_nNoticeCnt);
    }

    /// <summary>
    /// Achievement rows get no stored count or flag here; their count comes from the quest manager
    /// at check time.
    /// </summary>
    public void InitAchievement(QuestPanelTab tab)
    {
        m_eCategory = CommonDef.EQuestCategory.eQC_Achievement;
        m_tab = tab;

        m_listCtrl.Init(gameObject, m_gridObj);

        GameObject questItem = null;
        ScriptQuestInfo questInfo = null;

        foreach (var pair in GlobalObj.scriptMng.m_listQuestInfo)
        {
            questInfo = pair.Value;

            questItem = (GameObject)MonoBehaviour.Instantiate(m_itemPfb);
            questItem.GetComponent<QuestPanelQuestItem>().Init(CommonDef.EQuestCategory.eQC_Achievement, questInfo);

			GlobalObj.questList.m_list.Add( questItem.GetComponent<QuestPanelQuestItem>() );
			m_listCtrl.AddItem( questItem );
        }
        m_listCtrl.Reposition();

        CreateNoticeLbl();
        m_countObj.GetComponent<NoticeCountLbl>().SetValue(m_nNoticeCnt);
	}

    public void InitToday(QuestPanelTab tab)
    {
        m_eCategory = CommonDef.EQuestCategory.eQC_Today;
        m_tab = tab;

        m_listCtrl.Init(gameObject, m_gridObj);
        
        GameObject questItem = null;
        ScriptQuestInfo questInfo = null;

        QuestPanelQuestItem itemClass = null;

        // todayQuestInfo is read from index 1 in the dictionary's enumeration order: the nth
        // scripted quest is paired with todayQuestInfo[n]. Both collections must therefore line
        // up, with an entry for every quest. MakeFlag runs after SetCompletedTime so that the bit
        // reflects the stored time.
        int nCount = 1;
        foreach (var pair in GlobalObj.scriptMng.m_listTodayQuestInfo)
        {
            questInfo = pair.Value;

            questItem = (GameObject)MonoBehaviour.Instantiate(m_itemPfb);
            itemClass = questItem.GetComponent<QuestPanelQuestItem>();

            itemClass.Init(CommonDef.EQuestCategory.eQC_Today, questInfo);
            itemClass.SetValue(GlobalObj.todayQuestInfo[nCount].m_nValue);
            itemClass.SetCompletedTime(GlobalObj.todayQuestInfo[nCount].m_dtCompletedTime);
            itemClass.MakeFlag();

            GlobalObj.todayQuestList.m_list.Add(questItem.GetComponent<QuestPanelQuestItem>());
            m_listCtrl.AddItem(questItem);

            ++nCount;
        }
        m_listCtrl.Reposition();
        CreateNoticeLbl();
        m_countObj.GetComponent<NoticeCountLbl>().SetValue(m_nNoticeCnt);
    }

    public void InitWeek(QuestPanelTab tab)
    {
        m_eCategory = CommonDef.EQuestCategory.eQC_Week;
        m_tab = tab;

        m_listCtrl.Init(gameObject, m_gridObj);
        
        GameObject questItem = null;
        ScriptQuestInfo questInfo = null;

        QuestPanelQuestItem itemClass = null;

        // Same 1-based pairing as the daily list, here against weekQuestInfo.
        int nCount = 1;
        foreach (var pair in GlobalObj.scriptMng.m_listWeekQuestInfo)
        {
            questInfo = pair.Value;

            questItem = (GameObject)MonoBehaviour.Instantiate(m_itemPfb);
            itemClass = questItem.GetComponent<QuestPanelQuestItem>();

            itemClass.Init(CommonDef.EQuestCategory.eQC_Week, questInfo);
            itemClass.SetValue(GlobalObj.weekQuestInfo[nCount].m_nValue);
            itemClass.SetCompletedTime(GlobalObj.weekQuestInfo[nCount].m_dtCompletedTime);
            itemClass.MakeFlag();

            GlobalObj.weekQuestList.m_list.Add(questItem.GetComponent<QuestPanelQuestItem>());
            m_listCtrl.AddItem(questItem);

            ++nCount;
        }
        m_listCtrl.Reposition();

        CreateNoticeLbl();
        m_countObj.GetComponent<NoticeCountLbl>().SetValue(m_nNoticeCnt);
    }

    /// <summary>
    /// The event list gets its badge but no rows.
    /// </summary>
    public void InitEvent( QuestPanelTab tab )
    {
        m_eCategory = CommonDef.EQuestCategory.eQC_Event;
        m_tab = tab;

        m_listCtrl.Init(gameObject, m_gridObj);

        CreateNoticeLbl();
        m_countObj.GetComponent<NoticeCountLbl>().SetValue(m_nNoticeCnt);
    }

    public bool IsTab(QuestPanelTab tab)
    {
        return m_tab == tab;
    }

    /// <summary>
    /// Orders claimable rows first, in-progress rows next and claimed rows last.
    /// </summary>
    int SortCompare_completed(GameObject leftObj, GameObject rightObj)
    {
        QuestPanelQuestItem left = leftObj.GetComponent<QuestPanelQuestItem>();
        QuestPanelQuestItem right = rightObj.GetComponent<QuestPanelQuestItem>();

        if (left.IsCompleted() && left.IsReward())
        {
            return -1;
        }
        else if (right.IsCompleted() && right.IsReward())
        {
            return 1;
        }

        if (!left.IsCompleted())
        {
            return -1;
        }
        else if (!right.IsCompleted())
        {
            return 1;
        }

        return 0;
    }

    public void CheckQuest()
    {
        QuestPanelQuestItem item = null;
        // Every row is refreshed before the visibility pass because IsShow reads the completion
        // state of linked rows.
        for (int i = 0; i < m_listCtrl.Count; ++i)
        {
            item = m_listCtrl.GetInfo(i).GetComponent<QuestPanelQuestItem>();
            item.CheckQuest();
        }
        for (int i = 0; i < m_listCtrl.Count; ++i)
        {
            item = m_listCtrl.GetInfo(i).GetComponent<QuestPanelQuestItem>();
            if (item.IsShow())
            {
                m_listCtrl.Show(item.gameObject);
            }
            else
            {
                m_listCtrl.Hide(item.gameObject);
            }
        }

        // Sorting comes before the layout pass so that both the new order and the hidden rows are
        // reflected in positions.
        m_listCtrl.Sort(0, SortCompare_completed);
        m_listCtrl.RecalulateLayout();
        
        m_nNoticeCnt = GlobalObj.questMng.GetNoticeCnt(m_eCategory);
        m_countObj.GetComponent<NoticeCountLbl>().SetValue(m_nNoticeCnt);
    }

    public void CheckNoticeCnt()
    {
        m_nNoticeCnt = GlobalObj.questMng.GetNoticeCnt(m_eCategory);
        m_countObj.GetComponent<NoticeCountLbl>().SetValue(m_nNoticeCnt);
    }
}
