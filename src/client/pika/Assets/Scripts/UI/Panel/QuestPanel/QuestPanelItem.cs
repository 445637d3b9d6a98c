/*
 * Drives one row of the quest panel: it shows a quest's icon, description, progress and reward,
 * works out whether the quest is in progress, ready to claim or already claimed, and sends the
 * claim request when the row is clicked. Init or InitEvent must run first. After that, CheckQuest
 * or NeedNotice refresh two booleans: m_bCompleted with m_bReward means claimable, and
 * m_bCompleted without it means claimed. Daily and weekly rows also rebuild their global claimed
 * bit from a stored completion time through MakeFlag, and they listen for reset events that put
 * them back in progress.
 */
using UnityEngine;

public class QuestPanelQuestItem : MonoBehaviour
{
    public UISprite m_emblemSpr;
    public UILabel m_descLbl;
    public UILabel m_progressLbl;
    public UILabel m_rewardLbl;
    public UISprite m_rewardSpr;
    public UISprite m_recvRewardSpr;

    /// <summary>
    /// Selects which global bit set, which claim request and which owner list the row uses. It
    /// stays eQC_None until Init or InitEvent runs.
    /// </summary>
    private CommonDef.EQuestCategory m_eQuestType = CommonDef.EQuestCategory.eQC_None;
    public ScriptQuestInfo m_questInfo;
    private EventQuestInfo m_eventInfo;
    /// <summary>
    /// Progress counter compared against m_nConditionParam1. Achievement rows re-read it from the
    /// quest manager on every check; daily and weekly rows get it from SetValue or UpdateInfo.
    /// </summary>
    public int m_nValue = 0;
    /// <summary>
    /// Read only by MakeFlag, to decide whether a daily or weekly claim still falls inside the
    /// current reset window.
    /// </summary>
    private System.DateTime m_dtCompletedTime;

    /// <summary>
    /// Once true, m_bCompleted is cleared only by ResetInfo, so a later lower m_nValue does not
    /// turn a completed row back to in progress.
    /// </summary>
    private bool m_bCompleted = false;
    private bool m_bReward = false;

    /// <summary>
    /// Channels are written as 0-255 values divided by 255 because Unity's Color takes 0-1 floats.
    /// rewardColor is used for claim text and progressingColor for in-progress text.
    /// </summary>
    private static Color rewardColor = new Color(224.0f / 255.0f, 115.0f / 255.0f, 30.0f / 255.0f, 255.0f / 255.0f);
    private static Color progressingColor = new Color(84.0f / 255.0f, 71.0f / 255.0f, 17.0f / 255.0f, 255.0f / 255.0f);

	/// <summary>
	/// Both subscriptions are paired with removals in OnDestroy.
	/// </summary>
	void Awake()
	{
		SwEventManager.instance.AddListener( "EVENT_SET_TODAYQUEST_RESET", new SwEvent_dg<object>( OnTodayQuestReset ) );
		SwEventManager.instance.AddListener( "EVENT_SET_WEEKQUEST_RESET", new SwEvent_dg<object>( OnWeekQuestReset ) );
	}

    /// <summary>
    /// The payload must be a boxed bool. Only a true payload on a daily row that is currently
    /// claimable resets it, and MakeFlag then rewrites its global bit from the stored completion
    /// time.
    /// </summary>
    void OnTodayQuestReset(object obj)
    {
        bool bReset = (bool)obj;

        if(bReset)
        {
            if (m_eQuestType == CommonDef.EQuestCategory.eQC_Today)
            {
                if(m_bReward)
                {
                    ResetInfo();
                    MakeFlag();
                }
            }
        }
    }

    /// <summary>
    /// Weekly counterpart of OnTodayQuestReset, under the same conditions.
    /// </summary>
    void OnWeekQuestReset(object obj)
    {
        bool bReset = (bool)obj;

        if (bReset)
        {
            if (m_eQuestType == CommonDef.EQuestCategory.eQC_Week)
            {
                if (m_bReward)
                {
                    ResetInfo();
                    MakeFlag();
                }
            }
        }
    }

    /// <summary>
    /// Returns the row to in progress with a zero count, takes the progress text from the quest
    /// manager and hides the received marker. It does not touch the global bit; callers run
    /// MakeFlag afterwards.
    /// </summary>
    void ResetInfo()
    {
        m_bCompleted = false;
        m_bReward = false;
        m_nValue = 0;

        m_progressLbl.color = progressingColor;
        m_progressLbl.text = GlobalObj.questMng.GetConditionString(m_questInfo, m_nValue);

        m_recvRewardSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Binds a scripted quest to the row. The progress text uses m_nValue, which is 0 on a fresh
    /// row, giving for example "(0/5)" for a condition of 5.
    /// </summary>
    public void Init(CommonDef.EQuestCategory catagory, ScriptQuestInfo questInfo)
    {
        m_eQuestType = catagory;
        m_questInfo = questInfo;

        m_emblemSpr.spriteName = questInfo.m_sSprName;
        m_emblemSpr.MakePixelPerfect();

        m_descLbl.text = questInfo.m_sDesc;
        m_progressLbl.text = GlobalObj.GetLocalizeString("#UI_QUESTPAENL_REWARD") + " (" + m_nValue + "/" + questInfo.m_nConditionParam1 + ")";

        SetReward(questInfo.m_nRewardType, questInfo.m_nRewardParam1);

        m_recvRewardSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Only the first entry of m_rewardInfo is shown, so the event must carry at least one reward.
    /// </summary>
    public void InitEvent(EventQuestInfo eventInfo)
    {
        m_eQuestType = CommonDef.EQuestCategory.eQC_Event;
        m_eventInfo = eventInfo;

        m_emblemSpr.spriteName = "event";
        m_emblemSpr.MakePixelPerfect();

        m_descLbl.text = eventInfo.m_sDesc;
        m_progressLbl.text = GlobalObj.GetLocalizeString("#UI_QUESTPAENL_REWARD") + " (" + m_nValue + "/" + eventInfo.m_nConditionParam + ")";

        SetReward(eventInfo.m_rewardInfo[0].m_nType, eventInfo.m_rewardInfo[0].m_nValue);

        m_recvRewardSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// nType is cast to EBuyType. Each of the three currencies gets its icon and an amount
    /// formatted with "#,0", for example 12345 shows as 12,345 under an English culture and 0 shows
    /// as 0. Any other type blanks both the icon and the label.
    /// </summary>
    public void SetReward(int nType, int nValue)
    {
        switch ((CommonDef.EBuyType)nType)
        {
            case CommonDef.EBuyType.eBT_ECan:
                m_rewardSpr.spriteName = "Icon05_64";
                m_rewardLbl.text = nValue.ToString("#,0");
                break;
            case CommonDef.EBuyType.eBT_RCoin:
                m_rewardSpr.spriteName = "Icon04_64";
                m_rewardLbl.text = nValue.ToString("#,0");
                break;
            case CommonDef.EBuyType.eBT_LCell:
                m_rewardSpr.spriteName = "Icon03_64";
                m_rewardLbl.text = nValue.ToString("#,0");
                break;
            default:
                m_rewardSpr.spriteName = "";
                m_rewardLbl.text = "";
                break;
        }
    }

    /// <summary>
    /// Refreshes the state for the row's category, then tints the row by the result: claimed rows
    /// go grey and all others go white.
    /// </summary>
    public void CheckQuest()
    {
        switch (m_eQuestType)
        {
            case CommonDef.EQuestCategory.eQC_Achievement:
                CheckQuest(GlobalObj.myInfo.m_questFlag);
                break;
            case CommonDef.EQuestCategory.eQC_Today:
                CheckQuest(GlobalObj.myInfo.m_todayQuestFlag);
                break;
            case CommonDef.EQuestCategory.eQC_Week:
                CheckQuest(GlobalObj.myInfo.m_weekQuestFlag);
                break;
            case CommonDef.EQuestCategory.eQC_Event:
                Check_eQC_Event();
                break;
        }

        {
            // Passing true includes inactive children, so sprites that are currently hidden, such
            // as the received marker, get the tint too.
            UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < sprites.Length; ++i)
            {
                if (IsCompleted() && !IsReward())
                {
                    sprites[i].color = Color.gray;
                }
                else
                {
                    sprites[i].color = Color.white;
                }
            }
        }
    }

    /// <summary>
    /// A set bit for this quest id puts the row in the claimed state: it shows the claim text and
    /// the received marker. Otherwise the count is compared to the threshold. For example, with a
    /// threshold of 5, a count of 5 makes the row claimable, while a count of 3 shows "(3/5)".
    /// </summary>
    public void CheckQuest(BitFlag flag)
    {
        if (flag.Get(m_questInfo.m_nID))
        {
            m_progressLbl.text = GlobalObj.GetLocalizeString("#UI_QUESTPAENL_REWARD");
            m_progressLbl.color = rewardColor;

            m_bCompleted = true;
            m_bReward = false;

            m_recvRewardSpr.gameObject.SetActive(true);
        }
        else
        {
            // Only achievements pull a live count here; daily and weekly rows keep whatever
            // m_nValue was last set.
            if (m_eQuestType == CommonDef.EQuestCategory.eQC_Achievement)
            {
                m_nValue = GlobalObj.questMng.GetCnt(m_questInfo);
            }

            if (!m_bCompleted)
            {
                m_bCompleted = m_questInfo.m_nConditionParam1 <= m_nValue;
                if (m_bCompleted)
                {
                    m_progressLbl.text = GlobalObj.GetLocalizeString("#UI_QUESTPAENL_REWARD");
                    m_progressLbl.color = rewardColor;

                    m_bReward = true;
                }
                else
                {
                    m_progressLbl.text = GlobalObj.GetLocalizeString("#UI_QUESTPAENL_PROGRESSING") + " (" + m_nValue + "/" + m_questInfo.m_nConditionParam1 + ")";
                    m_progressLbl.color = progressingColor;
                }
            }
            else
            {
                m_progressLbl.text = GlobalObj.GetLocalizeString("#UI_QUESTPAENL_REWARD");
                m_progressLbl.color = rewardColor;
            }
        }
    }

    /// <summary>
    /// Applies the same completion test as CheckQuest(flag) but changes no labels. It can still set
    /// m_bCompleted and m_bReward to true, so calling it changes the row's state. It returns false
    /// for hidden rows and claimed rows, and for event rows unless they are already claimable.
    /// </summary>
    public bool NeedNotice()
    {
        if(!IsShow())
        {
            return false;
        }

        if (m_bReward)
        {
            return true;
        }

        switch (m_eQuestType)
        {
            case CommonDef.EQuestCategory.eQC_Achievement:
                if (GlobalObj.myInfo.m_questFlag.Get(m_questInfo.m_nID))
                {
                    return false;
                }
                break;
            case CommonDef.EQuestCategory.eQC_Today:
                if (GlobalObj.myInfo.m_todayQuestFlag.Get(m_questInfo.m_nID))
                {
                    return false;
                }
                break;
            case CommonDef.EQuestCategory.eQC_Week:
                if (GlobalObj.myInfo.m_weekQuestFlag.Get(m_questInfo.m_nID))
                {
                    return false;
                }
                break;
            case CommonDef.EQuestCategory.eQC_Event:
                return false;
        }

        if (m_eQuestType == CommonDef.EQuestCategory.eQC_Achievement)
        {
            m_nValue = GlobalObj.questMng.GetCnt(m_questInfo);
        }

        if (!m_bCompleted)
        {
            m_bCompleted = m_questInfo.m_nConditionParam1 <= m_nValue;
            if (m_bCompleted)
            {
                m_bReward = true;
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }


    public void Check_eQC_Event()
    {
    }

    /// <summary>
    /// Also removes the row from its category's global list so that later lookups, such as the Find
    /// in IsShow, stop returning it. Event rows belong to no list.
    /// </summary>
    public void OnDestroy()
    {
        SwEventManager.instance.RemoveListener( "EVENT_SET_TODAYQUEST_RESET", new SwEvent_dg<object>( OnTodayQuestReset ) );
        SwEventManager.instance.RemoveListener( "EVENT_SET_WEEKQUEST_RESET", new SwEvent_dg<object>( OnWeekQuestReset ) );

        switch (m_eQuestType)
        {
            case CommonDef.EQuestCategory.eQC_Achievement:
                GlobalObj.questList.m_list.Remove(this);
                return;
            case CommonDef.EQuestCategory.eQC_Today:
                GlobalObj.todayQuestList.m_list.Remove(this);
                return;
            case CommonDef.EQuestCategory.eQC_Week:
                GlobalObj.weekQuestList.m_list.Remove(this);
                return;
        }
    }

    public void SetValue(int nValue)
    {
        m_nValue = nValue;
    }

    public void SetCompletedTime(System.DateTime dateTime)
    {
        m_dtCompletedTime = dateTime;
    }

    /// <summary>
    /// Writes this quest's bit in the category's global set: true while the stored completion time
    /// lies in the current window. SetCompletedTime must run first. Achievement and event rows are
    /// left unchanged.
    /// </summary>
    public void MakeFlag()
    {
        bool bFlag = false;

        switch (m_eQuestType)
        {
            case CommonDef.EQuestCategory.eQC_Today:
                bFlag = CheckTodayFlag(m_dtCompletedTime);
                GlobalObj.myInfo.m_todayQuestFlag.Set(m_questInfo.m_nID, bFlag);
                break;
            case CommonDef.EQuestCategory.eQC_Week:
                bFlag = CheckWeekFlag(m_dtCompletedTime);
                GlobalObj.myInfo.m_weekQuestFlag.Set(m_questInfo.m_nID, bFlag);
                break;
        }
    }

    /// <summary>
    /// Subtracting 14400 seconds (4 hours) and then taking that date at 04:00 yields the start of
    /// the 04:00-to-04:00 day that holds the completion. For example, a completion at 02:30 on the
    /// 10th becomes 22:30 on the 9th, so the window starts at 04:00 on the 9th, and the result is
    /// true while local time is before 04:00 on the 10th.
    /// </summary>
    bool CheckTodayFlag(System.DateTime dateTime)
    {
        int time = GlobalObj.DateTimeToUnixTimeStamp(dateTime) - (14400);
        System.DateTime tempTime = GlobalObj.UnixTimeStampToDateTime(time);

        System.DateTime initTime = new System.DateTime(tempTime.Year, tempTime.Month, tempTime.Day, 4, 0, 0, 0);

        System.TimeSpan diff = GlobalObj.GetLocalTime().Subtract(initTime);

        if (diff.TotalHours < 24)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// DayOfWeek minus 1 maps Monday to 0 through Saturday to 5, and Sunday's -1 is wrapped to 6.
    /// Subtracting that many 86400-second days lands on Monday, whose 04:00 starts the 7-day
    /// window. For example, Wednesday 10:00 shifts to Wednesday 06:00, an offset of 2 days, giving
    /// Monday 04:00. A completion on Monday at 03:00 shifts back to Sunday and counts toward the
    /// previous week.
    /// </summary>
    bool CheckWeekFlag(System.DateTime dateTime)
    {
        int time = GlobalObj.DateTimeToUnixTimeStamp(dateTime) - (14400);
        System.DateTime tempTime = GlobalObj.UnixTimeStampToDateTime(time);

        int nDayofWeek = (int)tempTime.DayOfWeek - 1;
        if (nDayofWeek < 0) nDayofWeek += 7;
        time -= nDayofWeek * 86400;

        tempTime = GlobalObj.UnixTimeStampToDateTime(time);
        System.DateTime initTime = new System.DateTime(tempTime.Year, tempTime.Month, tempTime.Day, 4, 0, 0, 0);

        System.TimeSpan diff = GlobalObj.GetLocalTime().Subtract(initTime);

        if (diff.TotalDays < 7)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// A nonzero link id hides the row until the linked row in the achievement list reports
    /// completed; claiming is not required. The row is shown when it has no quest info, when the id
    /// is 0, or when the linked row is not found.
    /// </summary>
    public bool IsShow()
    {
        if (m_questInfo != null && m_questInfo.m_nLinkID != 0)
        {
            QuestPanelQuestItem item = GlobalObj.questList.Find(m_questInfo.m_nLinkID);
            if (null != item)
            {
                if (!item.IsCompleted())
                {
                    return false;
                }
            }
        }

        return true;
    }

    public bool IsCompleted()
    {
        return m_bCompleted;
    }

    public bool IsReward()
    {
        return m_bReward;
    }

    /// <summary>
    /// Clicks do nothing unless the row is claimable. When the send call returns true, the row
    /// turns claimed locally. Only achievements set their global bit here. Achievement, daily and
    /// weekly rows fire EVENT_QUEST_COMPLETED, which the matching list uses to lower its badge by
    /// one; event rows fire nothing.
    /// </summary>
    void OnClick()
    {
        if (m_bReward)
        {
            switch (m_eQuestType)
            {
                case CommonDef.EQuestCategory.eQC_Achievement:
                    if (GlobalObj.networkBridge.send_CG_ACHIEVE_QUEST(m_questInfo.m_nID))
                    {
                        m_bReward = false;
                        m_recvRewardSpr.gameObject.SetActive(true);
                        GlobalObj.myInfo.m_questFlag.Set(m_questInfo.m_nID, true);
                        SwEventManager.instance.FireEvent(false, "EVENT_QUEST_COMPLETED", m_eQuestType);
                    }
                    break;
                case CommonDef.EQuestCategory.eQC_Today:
                    if (GlobalObj.networkBridge.send_CG_DAILY_QUEST(m_questInfo.m_nID))
                    {
                        m_bReward = false;
                        m_recvRewardSpr.gameObject.SetActive(true);
                        SwEventManager.instance.FireEvent(false, "EVENT_QUEST_COMPLETED", m_eQuestType);
                    }
                    break;
                case CommonDef.EQuestCategory.eQC_Week:
                    if (GlobalObj.networkBridge.send_CG_WEEK_QUEST(m_questInfo.m_nID))
                    {
                        m_bReward = false;
                        m_recvRewardSpr.gameObject.SetActive(true);
                        SwEventManager.instance.FireEvent(false, "EVENT_QUEST_COMPLETED", m_eQuestType);
                    }
                    break;
                case CommonDef.EQuestCategory.eQC_Event:
                    if(GlobalObj.networkBridge.send_CG_CLEAR_EVENT(m_questInfo.m_nID))
                    {
                        m_bReward = false;
                        m_recvRewardSpr.gameObject.SetActive(true);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// The quest manager receives the snapshot and the current count and returns the new count.
    /// Labels change only on the next CheckQuest.
    /// </summary>
    public void UpdateInfo(QuestSnapShot snap)
    {
        m_nValue = GlobalObj.questMng.UpdateInfo(m_questInfo, snap, m_nValue);
    }
}
