///
/// 미션패널에서 실제 하나의 아이템정보를
/// 화면에 보여주는 클래스 
///
using UnityEngine;

/// <summary>
/// One row of the mission list. Init supplies the script data, Start builds the static display, and
/// global events keep the score, cooldown timer, lock state and selection current. IDs above 10000
/// take their title and description from the event quest list and show a rank button instead of a
/// score.
/// </summary>
public class MissionPanelMissionItem : MonoBehaviour
{
    public UILabel m_missionLbl;
    public UILabel m_scoreLbl;
    public UISprite m_missionSpr;
    public UISprite m_lockSpr;
    public GameObject m_startBtnObj;

    public GameObject m_selectedObj;
    public GameObject m_deselectedObj;

    public UISprite m_achievementBackSpr;
    public UISprite m_achievementForeSpr;

    public MissionPanelRewardList rewardList;

    [SerializeField]
    private GameObject m_rankBtnObj;
    [SerializeField]
    private UILabel m_descLbl;

    private ScriptMissionInfo m_scriptInfo = new ScriptMissionInfo();
    private MissionResultInfo m_missionResultInfo = new MissionResultInfo();

    private float m_fCoolTime = 0f;
    [SerializeField]
    private UILabel m_coolTimeLbl;

    public int m_subMissionCnt = 0;

    private static Color selectColor = new Color(1f, 1f, 1f, 1f);
    /// <summary>
    /// Deselected and locked rows are tinted to 70% grey, and SetChildColor leaves the lock and
    /// button-back sprites in their own colors.
    /// </summary>
    private static Color deselectColor = new Color(0.7f, 0.7f, 0.7f, 1f);
    private static Vector3 enableScale = new Vector3(1f, 1f, 1f);
    /// <summary>
    /// An x scale of 0 collapses the start button to nothing without deactivating it.
    /// </summary>
    private static Vector3 disableScale = new Vector3(0f, 1f, 1f);

    void Awake()
    {
        SwEventManager.instance.AddListener("EVENT_PANELENABLE_MISSION", OnPanelEnableMission);
        SwEventManager.instance.AddListener("EVENT_CHECKMISSION", OnCheckMission);
        SwEventManager.instance.AddListener("EVENT_LOGIN_COMPLETED", OnLoginCompleted);
        SwEventManager.instance.AddListener("EVENT_RESET_MISSIONCOOLTIME", OnResetCoolTime);

        // Any change to the global mission result list calls back into RefreshMissionResult.
        GlobalObj.missionResultList.AddNotifyObj(UpdateMissionResultInfo);
    }
	
    /// <summary>
    /// Must run before Start, which reads m_scriptInfo. The list builders call it right after
    /// Instantiate, when Awake has run but Start has not.
    /// </summary>
    public void Init(ScriptMissionInfo info)
    {
        m_scriptInfo = info;
    }

    void Start()
    {
        if(10000 < m_scriptInfo.m_nID)
        {
            m_rankBtnObj.SetActive(true);
            m_descLbl.gameObject.SetActive(true);
            m_scoreLbl.gameObject.SetActive(false);
        }
        else
        {
            // 기본 테이블 얻어와서 초기화
            m_missionLbl.text = GlobalObj.scriptMng.GetMissionToString(m_scriptInfo.m_nID);
            m_rankBtnObj.SetActive(false);
            m_descLbl.gameObject.SetActive(false);
            m_scoreLbl.gameObject.SetActive(true);
        }

        m_missionSpr.spriteName = m_scriptInfo.m_sSprName;

        m_subMissionCnt = 0;
        // Only sub-mission slots with a nonzero type are counted, and that count picks the
        // achievement bar sprites.
        for (int subCnt = 0; subCnt < m_scriptInfo.m_subMission.Length; subCnt++)
        {
            if (m_scriptInfo.m_subMission[subCnt].m_nType != 0)
            {
                m_subMissionCnt++;
            }
        }

        rewardList.Init(m_scriptInfo);

        RefreshMissionResult();
    }

    private void RefreshMissionResult()
    {
        m_missionResultInfo = GlobalObj.missionResultList.Find(m_scriptInfo.m_nID);

        // With no sub-missions the bar is hidden, but its sprite names and fill are still set
        // below.
        if (0 == m_subMissionCnt)
        {
            m_achievementBackSpr.enabled = false;
            m_achievementForeSpr.enabled = false;
        }
        else
        {
            m_achievementBackSpr.enabled = true;
            m_achievementForeSpr.enabled = true;
        }

        if (null != m_missionResultInfo)
        {
            // Adds group separators, so a score of 12345 shows as 12,345 under an English culture.
            m_scoreLbl.text = m_missionResultInfo.m_nScore.ToString("#,0");
            // The count is padded to two digits, so 3 sub-missions pick the sprites ending in 03.
            m_achievementBackSpr.spriteName = "Mission06_back" + m_subMissionCnt.ToString("0#");
            m_achievementForeSpr.spriteName = "Mission06_fore" + m_subMissionCnt.ToString("0#");
            // The fill is the player's rate divided by the mission's target rate, so a result of 3
            // against a target of 6 fills half the bar.
            m_achievementForeSpr.fillAmount = (float)m_missionResultInfo.m_nAchievementRate/ (float)m_scriptInfo.m_nAchievementRate;
        }
        else
        {
            // Missions above 10000 leave the label alone because Start has already hidden it.
            if (m_scriptInfo.m_nID <= 10000)
            {
                m_scoreLbl.text = GlobalObj.GetLocalizeString("#UI_MISSIONPANEL_NOSCORE");
            }
            m_achievementBackSpr.spriteName = "Mission06_back" + m_subMissionCnt.ToString("0#");
            m_achievementForeSpr.spriteName = "Mission06_fore" + m_subMissionCnt.ToString("0#");
            m_achievementForeSpr.fillAmount = 0f;
        }
    }

    void OnClick()
    {
        // A locked row cannot become the current mission.
        if (false == m_lockSpr.gameObject.activeSelf)
        {
            GlobalObj.myInfo.nCurMission = m_scriptInfo.m_nID;
        }
    }

    // Toggle Event
    public void OnToggle()
    {
        if (GetComponent<UIToggle>().value == true)
        {
            SetChildColor(selectColor);

            // The start button reappears only when no cooldown is showing. Otherwise
            // UpdateCoolTime restores it once the timer runs out.
            if (false == m_coolTimeLbl.enabled)
            {
                m_startBtnObj.transform.localScale = enableScale;
            }
        }
        else
        {
            SetChildColor(deselectColor);
            m_startBtnObj.transform.localScale = disableScale;
        }
    }

    void UpdateUserInfo(UserInfo info)
    {
        CheckMission();
    }

    void UpdateMissionResultInfo()
    {
        RefreshMissionResult();
    }

    void OnEnable()
    {
    }

    void OnLoginCompleted()
    {
        // Takes the title and description from the first event quest of the mission-parameter type
        // whose condition parameter equals this ID. With no match, the labels keep their current
        // text.
        if(10000 < m_scriptInfo.m_nID)
        {
            EventQuestInfo eventInfo = null;
            for (int i = 0; i < GlobalObj.eventQuestInfoList.m_list.Count; i++)
            {
                eventInfo = GlobalObj.eventQuestInfoList.m_list[i];
                if(((int)CommonDef.EQuestConditionType.ePlayMissionParam == eventInfo.m_nType) 
                    && (m_scriptInfo.m_nID == eventInfo.m_nConditionParam))
                {
                    m_missionLbl.text = eventInfo.m_sTitle;
                    m_descLbl.text = eventInfo.m_sDesc;
                    break;
                }
            }
        }
    }

    void OnGameResultEnd ()
    {
        // CheckMission runs last, so a locked row ends with its start button collapsed even if the
        // cooldown check has just shown it.
        OnCheckCoolTime ();
        CheckMission ();
    }

	#region
    //=============================
    //
    // Perform
    //
    //=============================

    void OnPanelEnableMission()
    {
        OnCheckCoolTime();
        RefreshMissionResult();
    }

    public void CheckMission()
    {
        // The row is switched on for the current mission, or for mission 101 when no current
        // mission is set (nCurMission 0).
        if (m_scriptInfo.m_nID == GlobalObj.myInfo.nCurMission)
        {
            gameObject.GetComponent<UIToggle> ().value = true;
        }
        else if(0 == GlobalObj.myInfo.nCurMission && 101 == m_scriptInfo.m_nID)
        {
            gameObject.GetComponent<UIToggle> ().value = true;
        }

		// Each call first unlocks the row and then lets the checks below lock it again, so the
		// result does not depend on earlier state.
		m_lockSpr.gameObject.SetActive (false);
        gameObject.GetComponent<UIToggle>().enabled = true;
		m_startBtnObj.GetComponent<BoxCollider> ().enabled = true;
		m_selectedObj.SetActive (true);

        // Cleared missions stay open: any ID up to nClearMission, or 101 when nothing has been
        // cleared yet.
        if (m_scriptInfo.m_nID <= GlobalObj.myInfo.nClearMission || (0 == GlobalObj.myInfo.nClearMission && 101 == m_scriptInfo.m_nID))
        {
            return;
        }

        // Missions above 10000 are never locked here; IsValid decides whether they are shown.
        if (10000 < m_scriptInfo.m_nID)
        {
            return;
        }

        // 맨 처음 튜토리얼부터 진행하고
        // 하나의 스테이지를 클리어해야 다음 스테이지로 넘어갈수 있다.
        ScriptMissionInfo nextMission = GlobalObj.scriptMng.NextMission (GlobalObj.myInfo.nClearMission);

        // The mission after the last cleared one also stays open. For example, with nClearMission
        // 101, whatever NextMission(101) returns remains playable.
        if (null != nextMission && nextMission.m_nID == m_scriptInfo.m_nID)
        {
            return;
        }

        // Every other row is locked: dimmed, lock shown, toggle and start collider off, selection
        // marker hidden, start button collapsed.
        SetChildColor (deselectColor);
        m_lockSpr.gameObject.SetActive (true);
        gameObject.GetComponent<UIToggle>().enabled = false;
        m_startBtnObj.GetComponent<BoxCollider>().enabled = false;
        m_selectedObj.SetActive(false);
        m_startBtnObj.transform.localScale = disableScale;
    }

    /// <summary>
    /// MissionPanelMissionList.CheckMission uses this to decide whether the row is shown at all.
    /// </summary>
    public bool IsValid()
    {
        // IDs under 10000 always show. The rest need a matching event quest of the
        // mission-parameter type whose event-time check passes.
        if(m_scriptInfo.m_nID < 10000)
        {
            return true;
        }

        EventQuestInfo eventInfo = null;
        for(int i = 0; i < GlobalObj.eventQuestInfoList.m_list.Count; i++ )
        {
            eventInfo = GlobalObj.eventQuestInfoList.m_list[i];
            if(((int)CommonDef.EQuestConditionType.ePlayMissionParam == eventInfo.m_nType)
                && (m_scriptInfo.m_nID == eventInfo.m_nConditionParam)
                && (true == GlobalObj.IsEventTime(eventInfo)))
            {
                return true;
            }
        }

        return false;
    }

    void SetChildColor(Color color)
    {
        UISprite[] sprs = gameObject.GetComponentsInChildren<UISprite>();

        for (int i = 0; i < sprs.Length; i++)
        {
            if (sprs[i].name == "LockSpr" || sprs[i].name == "BtnBackSpr")
            {
                continue;
            }

            sprs[i].color = color;
        }
    }

    void OnCheckCoolTime()
    {
        int nTime = 0;

        // The cooldown runs from the stored end time, or from the start time when no end time is
        // stored (0), plus m_fCoolTimeSeconds.
        nTime = GlobalObj.dbMng.GetMissionEndTime(GlobalObj.myInfo.lUserID, m_scriptInfo.m_nID);

        if (0 == nTime)
        {
            nTime = GlobalObj.dbMng.GetMissionStartTime(GlobalObj.myInfo.lUserID, m_scriptInfo.m_nID);
        }

        System.DateTime missionEndTime = GlobalObj.UnixTimeStampToDateTime(nTime);
        System.DateTime missionCoolTime = missionEndTime.AddSeconds(m_scriptInfo.m_fCoolTimeSeconds);

        // A result below zero means the cooldown ended before the current local time. For example,
        // with end time T, a cooldown of 3600 s and the time now at T + 1000, the else branch
        // leaves 2600 s.
        if (0 > missionCoolTime.CompareTo(GlobalObj.GetLocalTime()))
        {
            m_fCoolTime = 0f;
            m_coolTimeLbl.enabled = false;
            // Only the current mission's start button is shown or collapsed here.
            if (GlobalObj.myInfo.nCurMission == m_scriptInfo.m_nID)
            {
                m_startBtnObj.transform.localScale = enableScale;
            }
        }
        else
        {
            System.TimeSpan spanTime = missionCoolTime.Subtract(GlobalObj.GetLocalTime());
            m_fCoolTime = (float)spanTime.TotalSeconds;
            m_coolTimeLbl.enabled = true;
            if (GlobalObj.myInfo.nCurMission == m_scriptInfo.m_nID)
            {
                m_startBtnObj.transform.localScale = disableScale;
            }
        }
    }

    void Update()
    {
        UpdateCoolTime();
    }

    void UpdateCoolTime()
    {
        // Counts down by each frame's elapsed time. The label is rewritten every frame while the
        // timer runs, including the final 0 after clamping.
        if (0f < m_fCoolTime)
        {
            m_fCoolTime -= Time.deltaTime;

            if (m_fCoolTime <= 0f)
            {
                m_fCoolTime = 0f;
                m_coolTimeLbl.enabled = false;
                if (GlobalObj.myInfo.nCurMission == m_scriptInfo.m_nID)
                {
                    m_startBtnObj.transform.localScale = enableScale;
                }
            }

            m_coolTimeLbl.text = GlobalObj.GetTimeString(m_fCoolTime);
        }
    }

    void OnCheckMission()
    {
        // Only the current mission's row answers the check request.
        if (GlobalObj.myInfo.nCurMission != m_scriptInfo.m_nID)
        {
            return;
        }

        if (0f < m_fCoolTime)
        {
            // During a cooldown the player gets a yes/no dialog with OnClearCoolTime as a
            // callback. Otherwise MissionPanel moves on to the Ready panel.
            GlobalObj.infoDlgMng.ShowDialog(MakeDialogString, InfoDlgPanel.EBtnStyle.eST_YesNo, null, OnClearCoolTime, null);
        }
        else // 시간이 지났을 때
        {
            SwEventManager.instance.FireEvent (false, "EVENT_CHECKMISSION_COMPLETED");         
        }
    }

    string MakeDialogString()
    {
        string msg = GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_MISSION_COOL_TIME");
        // The localized template receives the remaining time as {0} and the cost of clearing that
        // time as {1}.
        return string.Format(msg, GlobalObj.GetTimeString(m_fCoolTime), GlobalObj.GetCoolTimeCost(m_fCoolTime));
    }

    void OnClearCoolTime()
    {
        // Checked again because the timer may have run out while the dialog was open. The
        // remaining seconds are truncated to an int for the request.
        if (0f < m_fCoolTime)
        {
            GlobalObj.networkBridge.send_CG_OPEN_MISSION(m_scriptInfo.m_nID, (int)m_fCoolTime);
        }
    }

    void OnClick_RankBtn()
    {
        // Only mission 10101 requests a ranking list, of the all-speed type.
        if(10000 < m_scriptInfo.m_nID 
            && 10101 == m_scriptInfo.m_nID)
        {
            GlobalObj.networkBridge.send_CG_RANKING_LIST((int)NetworkDefine._RANK_TYPE.RANK_TYPE_SPEED_ALL);
        }
    }

    void OnResetCoolTime(object obj)
    {
        // The event payload is a mission ID boxed as object, and rows for other missions ignore
        // it.
        if (m_scriptInfo.m_nID != (int) obj)
            return;

        m_fCoolTime = 0f;
        m_coolTimeLbl.enabled = false;

        // Both stored times are set to 0, so later cooldown checks read zeros for this user and
        // mission.
        GlobalObj.dbMng.UpdateMissionStartTime (GlobalObj.myInfo.lUserID, m_scriptInfo.m_nID, 0);
        GlobalObj.dbMng.UpdateMissionEndTime (GlobalObj.myInfo.lUserID, m_scriptInfo.m_nID, 0);
    }
	#endregion
}
