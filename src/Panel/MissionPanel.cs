/*
 * Mission screen panel that builds its tab list once asset bundles are applied. It reselects the
 * current mission tab when shown or after a game result while active. When a mission check
 * completes, it moves on to the Ready panel. On enable it also broadcasts an event that each
 * mission item uses to refresh its cooldown and result.
 */
using UnityEngine;
using System.Collections;

public class MissionPanel : Panel
{
    public MissionPanelTabList m_tabList;
    public MissionPanelMissionTab m_tab;

    protected override void Awake()
    {
        base.Awake();
        SwEventManager.instance.AddListener("EVENT_APPLYASSETBUNDLE", InitMission);
        SwEventManager.instance.AddListener("EVENT_CHECKMISSION_COMPLETED", OnCheckMissionCompleted);
        SwEventManager.instance.AddListener("EVENT_GAMERESULT_END", OnGameResultEnd);
    }

    protected override void Start()
    {
		base.Start();
    }

    protected override void OnPanelEnable()
    {
        base.OnPanelEnable();
        // 마지막 Tab Index로 설정 후
        // 그 Tab으로 이동
        m_tabList.SelectCurMissionTab();
        SwEventManager.instance.FireEvent(false, "EVENT_PANELENABLE_MISSION");

        // The mission tutorial opens only while tutorials are on and the saved
        // TUTORIAL_MISSIONPANEL_KEY value is still 0.
        if (true == MobileDef.bTutorial 
            && 0 == ResourceManager.instance.LoadInt("TUTORIAL_MISSIONPANEL_KEY"))
        {
            GlobalObj.panelMng.ShowSeq(CommonDef.EPanelID.ePID_Tutorial, "TUTORIAL_MISSIONPANEL_KEY", null);
        }
    }

    void InitMission ()
    {
        // StartCoroutine needs an active object, so the panel is activated first even though it
        // ends up hidden.
        gameObject.SetActive(true);
        StartCoroutine(_InitMission());        
    }

    IEnumerator _InitMission ()
    {
        // Parks the panel at x = -1000 so it stays out of sight while briefly active. The tab list
        // is built at the end of a frame, and the second wait keeps the panel active through one
        // more frame before it is deactivated.
        gameObject.transform.localPosition = new Vector3(-1000, 0, 0);
        yield return new WaitForEndOfFrame();
        m_tabList.Init(this);

        yield return new WaitForEndOfFrame();
        gameObject.SetActive(false);
    }

    void OnCheckMissionCompleted ()
    {
        // Raised by a mission item whose cooldown has run out when the player tries to start it.
        GlobalObj.panelMng.ShowInHomeState(CommonDef.EPanelID.ePID_Ready, 0f, 0);
    }

    void OnGameResultEnd ()
    {
        // When hidden it is skipped, because OnPanelEnable reselects the tab the next time the
        // panel is shown.
        if (gameObject.activeSelf)
        {
            m_tabList.SelectCurMissionTab();
        }
    }
}
