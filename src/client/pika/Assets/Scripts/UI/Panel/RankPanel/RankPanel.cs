/*
 * Rank panel that initializes its tab list with itself on Start, announces its current tab when
 * enabled, and fills in the player's own rank row when given stage type 2.
 */
using UnityEngine;

public class RankPanel : Panel
{
    [SerializeField]
    RankPanelTabList m_tabList;
    [SerializeField]
    RankPanelRankItem m_myInfo;

    public RankPanelTab m_tab;

    private int m_nStageType;

    protected override void Awake()
    {
        base.Awake();

        SwEventManager.instance.AddListener("EVENT_UPDATE_RANK", new SwEvent_dg<object>(OnRank));
    }

    protected override void Start()
    {
        base.Start();
        m_tabList.Init(this);
    }

    protected override void OnPanelEnable()
    {
        base.OnPanelEnable();
        SwEventManager.instance.FireEvent(false, "EVENT_NOTIFY_CLICK_RANKPANELTAB", m_tab);
    }

    /// <summary>
    /// obj1 must be a boxed int. For 2, the tab is renamed with the description of the first event
    /// quest whose type and condition both match, and the player's rank, name and best score are
    /// taken from m_rankInfo at that index. Any other value is only stored.
    /// </summary>
    public override void SendMessageEx(object obj1, object obj2)
    {
        m_nStageType = (int)obj1;
        if (m_nStageType == 2)
        {
            EventQuestInfo info = null;
            for (int i = 0; i < GlobalObj.eventQuestInfoList.m_list.Count; ++i)
            {
                info = GlobalObj.eventQuestInfoList.m_list[i];

                if (info.m_nType == 4)
                {
                    if (info.m_nConditionParam == 10101)
                    {
                        m_tab.SetName(info.m_sDesc);
                        break;
                    }
                }
            }
            // The best score is cast to int before display.
            m_myInfo.SetInfo(GlobalObj.myInfo.m_rankInfo[m_nStageType].nRank, GlobalObj.myInfo.sName, (int)GlobalObj.myInfo.m_rankInfo[m_nStageType].nBestScore);
        }
    }

    void OnRank(object obj)
    {
    }
}
