/*
 * Result screen shown after a game. On enable, and only once login is complete, it saves the
 * end-of-game info under GAMEENDINFO_KEY and records the mission end time. It then shows the
 * success or failure tab for normal stages, or the event tab for other stage types, and plays the
 * matching sound. The close button stays hidden until EVENT_NOTIFY_GAMERESULT_ANIMATION_END
 * arrives.
 */
using UnityEngine;

public class ResultPanel : Panel
{
    [SerializeField]
    private ResultPanelSuccessTab   m_successTab;
    [SerializeField]
    private ResultPanelFailureTab   m_failureTab;
    [SerializeField]
    private ResultPanelEventTab     m_eventTab;

    [SerializeField] private GameObject m_closeBtn;

    protected override void Awake()
    {
        base.Awake();

        SwEventManager.instance.AddListener("EVENT_NOTIFY_GAMERESULT_ANIMATION_END", new SwEvent_void(OnResultEnd));
    }

    protected override void Start()
    {
        base.Start();

        m_successTab.Init();
        m_failureTab.Init();        
    }

    protected override void OnPanelEnable()
    {
        base.OnPanelEnable();

        // Before login completes, nothing is saved or shown and EVENT_PANELENABLE_MISSION is not
        // fired.
        if (false == GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed))
            return;
        m_closeBtn.SetActive(false);

        string infoStr = GlobalObj.gameEndInfo.GetSaveString();
        // ResultPanelEventTab deletes this key once its send succeeds, so a result that was not
        // sent stays stored.
        ResourceManager.instance.SaveString("GAMEENDINFO_KEY", infoStr);

        GlobalObj.dbMng.UpdateMissionEndTime(GlobalObj.myInfo.lUserID, GlobalObj.gameEndInfo.nMission, GlobalObj.DateTimeToUnixTimeStamp());

        // nStageType 0 is a normal mission; any other value goes to the event tab, which plays the
        // failure sound.
        if (0 == GlobalObj.gameEndInfo.nStageType)
        {
            m_eventTab.gameObject.SetActive(false);
            if (GlobalObj.gameEndInfo.bMissionResult)
            {
                m_successTab.gameObject.SetActive(true);
                m_failureTab.gameObject.SetActive(false);
                m_successTab.gameObject.GetComponent<ResultPanelSuccessTab>().Result();
                GlobalObj.rockManUIMain.PlaySoundMissionSuccess();
            }
            else
            {
                m_successTab.gameObject.SetActive(false);
                m_failureTab.gameObject.SetActive(true);
                m_failureTab.gameObject.GetComponent<ResultPanelFailureTab>().Result();
                GlobalObj.rockManUIMain.PlaySoundMissionFailure();
            }
        }
        else
        {
            m_successTab.gameObject.SetActive(false);
            m_failureTab.gameObject.SetActive(false);

            m_eventTab.gameObject.SetActive(true);
            m_eventTab.Init(GlobalObj.gameEndInfo.nStageType);
            m_eventTab.gameObject.GetComponent<ResultPanelEventTab>().Result();
            GlobalObj.rockManUIMain.PlaySoundMissionFailure();
        }
            

        SwEventManager.instance.FireEvent(false, "EVENT_PANELENABLE_MISSION");
    }

    protected override void OnPanelDisable()
    {
        base.OnPanelDisable();

        GlobalObj.rockManUIMain.SetBGMVolume(1.0f);
    }

    void OnResultEnd()
    {
        m_closeBtn.SetActive(true);
    }

    void OnClick_CloseBtn()
    {
        GlobalObj.infoDlgMng.SetLock(false);

        // At home the panel only hides itself; from any other state the UI moves to the home
        // state.
        if (GlobalObj.panelMng.IsCurState(CommonDef.EUIState.eUIS_Home) )
        {
            GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Result);
        }
        else
        {
            GlobalObj.panelMng.SetNextState(CommonDef.EUIState.eUIS_Home);
        }
    }
}
