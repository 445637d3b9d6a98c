/*
 * Drives the login sequence as a state machine: callers request a state with SetNextState, and
 * each Run call either starts a newly requested state through StartState or runs UpdateState for
 * the current one. Most states post a progress message and fire one platform or network request; a
 * few advance themselves, at once or after a delay via a coroutine on GlobalObj.rockManUIMain.
 * Along the way it fetches notices and the game-server address, patches asset bundles, and finally
 * sends the player home and queues pending popups. A separate 15-second timer chain plays a random
 * intro movie when the player is idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class LoginManager
{
    /// <summary>
    /// Pending state requested by SetNextState; Run compares it with m_eCurState to detect a
    /// transition.
    /// </summary>
    CommonDef.ELoginState m_eNextState;
    CommonDef.ELoginState m_eCurState;
    /// <summary>
    /// Sequence number carried by the repeating intro-movie timer event; OnCheckIntroMovie drops
    /// any event whose payload is below it, so only the newest chain keeps re-arming.
    /// </summary>
    int m_nMovieTimer;

    /// <summary>
    /// Registers the restart and intro-movie handlers, then arms the first movie check 15 seconds
    /// out with payload 0.
    /// </summary>
    public LoginManager()
    {
        SwEventManager.instance.AddListener("EVENT_NOTIFY_RESTARTSCENE", OnRestartScene);
        SwEventManager.instance.AddListener("TIMER_CHECK_INTRO_MOVIE", OnCheckIntroMovie);
        SwEventManager.instance.FireEventDelay(15f, "TIMER_CHECK_INTRO_MOVIE", m_nMovieTimer);
    }

    /// <summary>
    /// On a scene restart the requested state returns to eLS_None, so the next Run ends the current
    /// state and starts that one, which StartState has no case for.
    /// </summary>
    void OnRestartScene()
    {
        SetNextState(CommonDef.ELoginState.eLS_None);
    }

    void OnCheckIntroMovie(object obj)
    {
        // The payload is boxed as an int by the constructor and by the re-arm below; a payload
        // older than m_nMovieTimer belongs to a superseded chain and is dropped without re-arming.
        int timer = (int)obj;
        if (timer < m_nMovieTimer)
        {
            return;
        }

        // The movie plays only on the title screen while waiting for a touch, or after login while
        // the UI is on the home screen, and only once at least 15 seconds have passed since
        // GlobalObj.fTouchUnityTime.
        if (IsCurState(CommonDef.ELoginState.eLS_WaitTouch)
            || (IsCurState(CommonDef.ELoginState.eLS_Completed) && GlobalObj.panelMng.IsCurState(CommonDef.EUIState.eUIS_Home)))
        {
            if (15f <= Time.time - GlobalObj.fTouchUnityTime)
            {
                // Random.Range on ints excludes the upper bound, so the name runs from Intro01.mp4
                // to Intro13.mp4; for example 7 formats with "00" as "07".
                Handheld.PlayFullScreenMovie("Intro" + UnityEngine.Random.Range(1, 14).ToString("00") + ".mp4",
                                             Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
            }
        }
        
        // Re-armed on every accepted tick whether or not a movie played, so checks repeat every 15
        // seconds with payloads 1, 2, 3 and so on.
        m_nMovieTimer = timer + 1;
        SwEventManager.instance.FireEventDelay(15f, "TIMER_CHECK_INTRO_MOVIE", m_nMovieTimer);
    }

    void Start()
    {

    }

    /// <summary>
    /// A transition and an update never happen on the same call: the call that switches state runs
    /// EndState and StartState only, and UpdateState begins on the next call if no new state was
    /// requested meanwhile.
    /// </summary>
    public void Run()
    {
        if (m_eCurState != m_eNextState)
        {
            //상태 변경
            EndState(m_eCurState);

            // m_eCurState is assigned before StartState so that a case which calls SetNextState,
            // as eLS_InitPlatform does, makes the two states differ again and the following Run
            // moves on.
            m_eCurState = m_eNextState;
            StartState(m_eCurState);

        }
        else
        {
            //현재 상태 Update
            UpdateState(m_eCurState);
            
        }
    }

    void StartState(CommonDef.ELoginState eState)
    {
        // States with no case here, eLS_None among them, start with no action. Cases that only
        // send a request leave the next SetNextState to whoever handles the response.
        switch (eState)
        {
            case CommonDef.ELoginState.eLS_GetGateInfo:
                {
                    GlobalObj.platformBridge.ReqGetGateInfo();
                    SwEventManager.instance.FireEvent(true, "EVENT_SET_PROGRESS_MSG", GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_GETGATEINFO"));
                    // Runs alongside the gate-info request: CoNoticeList loads the notices and
                    // overwrites the game-server IP and port that eLS_ConnectGameServer later
                    // connects to, so the connection uses whatever values are set when that state
                    // starts.
                    GlobalObj.rockManUIMain.StartCoroutine(CoNoticeList());
                }
                break;
            case CommonDef.ELoginState.eLS_InitPlatform:
                {
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_INITPLATFORM"));
                    // Advances at once; the next Run call starts eLS_GetUserInfoForPlatform.
                    SetNextState(CommonDef.ELoginState.eLS_GetUserInfoForPlatform);     
                }
                break;
            case CommonDef.ELoginState.eLS_GetGoogleUserInfo:
                {
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_GETGOOGLEINFO"));
                    GlobalObj.platformBridge.ReqGetGoogleUserInfo();
                }
                break;
            case CommonDef.ELoginState.eLS_LoginGoogle:
                {
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_LOGINGOOGLE"));
                }
                break;
            case CommonDef.ELoginState.eLS_GetUserInfoForPlatform:
                {
                    GlobalObj.uiShareInfo.m_kakaoBtn.SetActive(false);
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_GETKAKAOUSERINFO"));
                    GlobalObj.platformBridge.ReqGetKakaoUserInfo();
                }
                break;
            case CommonDef.ELoginState.eLS_GetFriendInfoForPlatform:
                {
                    GlobalObj.platformBridge.ReqGetKakaoFriendList();
                }
                break;
            case CommonDef.ELoginState.eLS_LoginForPlatform:
                {
                    GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_ConditionPolicy, 2.0f);

                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_LOGINKAKAO"));
                }
                break;
            case CommonDef.ELoginState.eLS_WaitTouch:
                {
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_WAITTOUCH"));
                }
                break;
            case CommonDef.ELoginState.eLS_ConnectGameServer:
                {                    
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_CONNECTGAMESERVER"));

                    ELoginState_eLS_ConnectGameServer();
                }                
                break;
            case CommonDef.ELoginState.eLS_GetGateInfoFromServer:
                {
                    GlobalObj.networkBridge.send_CG_GATE_INFO();
                }
                break;
            case CommonDef.ELoginState.eLS_PatchAssetBundle:
                {
                    // OnPatchAssetBundleCompleted receives the start, progress, completion and
                    // error reports and schedules eLS_ApplyAssetBundle once loading reaches 100%.
                    ResourceManager.instance.LoadAssetBundle(OnPatchAssetBundleCompleted);
                }
                break;
            case CommonDef.ELoginState.eLS_ApplyAssetBundle:
                {
                    SwEventManager.instance.FireEvent(false, "EVENT_APPLYASSETBUNDLE");
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_APPLYASSETBUNDLE"));

                    //에셋 초기화를 조금 hold 시킨다.
                    SetNextState(CommonDef.ELoginState.eLS_Login, 0.3f);
                }
                break;
            case CommonDef.ELoginState.eLS_Login:
                {
                    GlobalObj.networkBridge.send_CG_LOGIN();
                }
                break;
            case CommonDef.ELoginState.eLS_CreateUserName:
                {
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_CREATEUSERNAME"));
                    GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_ConditionPolicy);
                }
                break;
            case CommonDef.ELoginState.eLS_GetUserInfo:
                {
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_GETUSERINFO"));
                    GlobalObj.networkBridge.send_CG_USER_DATA();
                    GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_CreateUserName);
                }
                break;
            case CommonDef.ELoginState.eLS_RegisterPushID:
                {
                    GlobalObj.platformBridge.ReqRegisterPushID();
                }
                break;
            case CommonDef.ELoginState.eLS_Completed:
                {
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_COMPLETED"));
                    
                    GlobalObj.rockManUIMain.StartCoroutine(LoginCompleted());
                }
                break;
        }
    }

    void SetProgressMsg(string msg)
    {
        SwEventManager.instance.FireEvent(true, "EVENT_SET_PROGRESS_MSG", msg);
    }

    /// <summary>
    /// Fetches two URLs in sequence; each yield on a WWW resumes the coroutine once that download
    /// has finished.
    /// </summary>
    IEnumerator CoNoticeList()
    {
        WWW www = new WWW(MobileDef.sNoticeUrl);

        yield return www;

        // On a download error the previous noticeList is kept; the null check below covers both an
        // unset list and JSON that deserializes to null, so LoginCompleted can read Count once
        // this has run.
        if (string.IsNullOrEmpty(www.error))
        {
            GlobalObj.noticeList = JsonConvert.DeserializeObject<List<string>>(www.text);
        }
        if (GlobalObj.noticeList == null)
        {
            GlobalObj.noticeList = new List<string>();
        }

        www = new WWW(MobileDef.sLoadBalanceUrl);

        yield return www;

        // The server IP and port parsed here overwrite MobileDef's values, which
        // ELoginState_eLS_ConnectGameServer passes to Connect.
        JSONObject jsonResult = new JSONObject(www.text);

        MobileDef.sGameServerIP = jsonResult.GetString("serverip", MobileDef.sGameServerIP);
        MobileDef.nGameServerPort = jsonResult.GetInt32("port", MobileDef.nGameServerPort);
    }

    /// <summary>
    /// Backs the delayed SetNextState overload: waits fDelay seconds of scaled game time, then sets
    /// the pending state, which Run picks up on its next call.
    /// </summary>
    IEnumerator _SetNextState(CommonDef.ELoginState eState, float fDelay)
    {
        yield return new WaitForSeconds(fDelay);

        SetNextState(eState);
    }

    /// <summary>
    /// Runs once eLS_Completed starts. The first part runs at once; in any scene other than
    /// Development the UI is then sent home, and after a 2-second wait the login event request and
    /// the queued popups follow.
    /// </summary>
    IEnumerator LoginCompleted()
    {
        //처음 로그인 상태 변수 초기화
        GlobalObj.bFirstLogin = false;

        //내부 변수 설정
        GlobalObj.myInfo.SetNotify();

        SwEventManager.instance.FireEvent(false, "EVENT_LOGIN_COMPLETED");

        //퀘스트 초기화 시간 맞추기 .
        SwEventManager.instance.FireEventDelay(GlobalObj.GetTodayQuestInitTimeSecond(), "EVENT_SET_TODAYQUEST_RESET", true);
        SwEventManager.instance.FireEventDelay(GlobalObj.GetWeekQuestInitTimeSecond(), "EVENT_SET_WEEKQUEST_RESET", true);


        if (Application.loadedLevelName == "Development")
        {
            //개발환경
        }
        else
        {
            //홈화면으로..
            GlobalObj.panelMng.SetNextState(CommonDef.EUIState.eUIS_Home);

            yield return new WaitForSeconds(2.0f);
     
            GlobalObj.questMng.RequestLoginEvent();

            //공지 On
            if (GlobalObj.ShowNotification() && 0 < GlobalObj.noticeList.Count)
            {
                GlobalObj.panelMng.ShowSeq(CommonDef.EPanelID.ePID_Notice);            
            }

            //출석 이벤트 On
            if (GlobalObj.eventQuestInfoList.CheckValidType((int)EEventQuestType.eST_Attendance))
            {
                // Compares the calendar date only, so a different time of day on the same date
                // does not trigger an attendance request.
                if (GlobalObj.GetLocalTime().Year != GlobalObj.myInfo.dtAttendanceTime.Year
                    || GlobalObj.GetLocalTime().Month != GlobalObj.myInfo.dtAttendanceTime.Month
                    || GlobalObj.GetLocalTime().Day != GlobalObj.myInfo.dtAttendanceTime.Day)
                {
                    GlobalObj.networkBridge.send_CG_REQ_ATTEND();
                }
            }

            //보석구입 If There are added bill item
            if (string.Empty != ResourceManager.instance.LoadString("BILL_PURCHASEINFO_KEY"))
            {
                GlobalObj.panelMng.ShowSeq(CommonDef.EPanelID.ePID_ItemShop, (int)ShopPanelTab.ETabType.eTT_LCell, 0);
            }

            //게임 저장했다가 복귀
            string savedData = ResourceManager.instance.LoadString("GAMEENDINFO_KEY");
            if (string.Empty != savedData)
            {
                // ","[0] is the char ','. The first field must be the play count as an integer;
                // int.Parse throws on anything else, which stops this coroutine.
                string[] data = savedData.Split(","[0]);
                int playCnt = int.Parse(data[0].Trim());
                // The saved result is restored only if it belongs to the current play count: saved
                // count 12 with nPlayCnt 12 reopens the result panel, while with nPlayCnt 13 the
                // stale entry is deleted.
                if (playCnt == GlobalObj.myInfo.nPlayCnt)
                {
                    GlobalObj.gameEndInfo.SetSaveString(savedData);
                    GlobalObj.panelMng.ShowSeq(CommonDef.EPanelID.ePID_Result);
                    GlobalObj.infoDlgMng.ShowDialog("#UI_INFODLG_MSG_GAMERESULT_SAVEINFO", InfoDlgPanel.EBtnStyle.eST_Time);
                }
                else
                {
                    ResourceManager.instance.DelKey("GAMEENDINFO_KEY");
                }
            }
        }
    }

    /// <summary>
    /// Shows the progress panel before connecting; the IP and port are whatever CoNoticeList or the
    /// defaults left in MobileDef.
    /// </summary>
    void ELoginState_eLS_ConnectGameServer()
    {        
        GlobalObj.progressPanel.Show();

        GlobalObj.networkBridge.Connect(MobileDef.sGameServerIP, MobileDef.nGameServerPort);
    }

    void EndState(CommonDef.ELoginState eState)
    {

    }

    void UpdateState(CommonDef.ELoginState eState)
    {
        switch (eState)
        {
            case CommonDef.ELoginState.eLS_PatchAssetBundle:
                {
                }
                break;
            case CommonDef.ELoginState.eLS_Completed:
                {

                }
                break;
        }
    }

    #region SetNextState Func

    /// <summary>
    /// Takes effect on the next Run call; requesting the current state again causes no transition,
    /// and if called several times before Run only the last request counts.
    /// </summary>
    public void SetNextState(CommonDef.ELoginState eState)
    {
        m_eNextState = eState;
    }

    /// <summary>
    /// Each call starts its own coroutine and none is cancelled, so overlapping delayed requests
    /// apply in the order their delays expire, overriding any immediate request made in between.
    /// </summary>
    public void SetNextState(CommonDef.ELoginState eState, float fDelay)
    {
        GlobalObj.rockManUIMain.StartCoroutine(_SetNextState(eState, fDelay));
    }

    #endregion SetNextState Func

    #region GetCurState, IsCurState Func

    public CommonDef.ELoginState GetCurState()
    {
        return m_eCurState;
    }

    public bool IsCurState(CommonDef.ELoginState eState)
    {
        return eState == m_eCurState;
    }

    #endregion GetCurState, IsCurState Func

    #region Callback

    /// <summary>
    /// Called back by ResourceManager.LoadAssetBundle with a state, a path and a load rate; path is
    /// not used here.
    /// </summary>
    void OnPatchAssetBundleCompleted(XF_Def.EAssetBundleDownloadState eState, string path, float loadRate)
    {
        switch (eState)
        {
            case XF_Def.EAssetBundleDownloadState.eABS_Error:
                {
                    // OnErrorOK is the dialog's OK callback and fires EVENT_QUIT_GAME, so a patch
                    // error ends with quitting the game.
                    GlobalObj.infoDlgMng.ShowDialog("#UI_INFODLG_MSG_ASSETBUNDLE_ERROR", InfoDlgPanel.EBtnStyle.eST_Ok, OnErrorOK);
                }
                break;
            case XF_Def.EAssetBundleDownloadState.eABS_Done:
                {
                    // The shown percentage comes from ResourceManager.fLoadRate with the "(#0%)"
                    // format, so 0.42 shows as "(42%)"; the transition test below uses the
                    // loadRate argument instead.
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_PATCHASSETBUNDLE") + ResourceManager.instance.fLoadRate.ToString("(#0%)"));

                    // Only a report with loadRate of at least 1.0 moves on; partial Done reports
                    // just refresh the message.
                    if (1.0f <= loadRate)
                    {
                        SetNextState(CommonDef.ELoginState.eLS_ApplyAssetBundle, 0.3f);
                    }
                }
                break;
            case XF_Def.EAssetBundleDownloadState.eABS_Start:
                {
                    SetProgressMsg(GlobalObj.GetLocalizeString("#UI_TITLEPANEL_MSG_PATCHASSETBUNDLE") + ResourceManager.instance.fLoadRate.ToString("(#0%)"));
                }
                break;
        }
    }

    void OnErrorOK()
    {
        SwEventManager.instance.FireEvent(true, "EVENT_QUIT_GAME");
    }

    #endregion Callback
}
