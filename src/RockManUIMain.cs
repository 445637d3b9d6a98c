/*
 * Acts as the persistent root of the UI: it survives scene loads, registers itself and the 2D
 * camera in GlobalObj, and each frame in Update runs the panel, login, network, billing and
 * info-dialog managers and the event manager. Startup keeps touch off and the loading blind shown
 * until the panel manager reports ready, then picks a first state from the loaded scene's name.
 * Scene loads go through OnLevelWasLoaded to move the panel state machine, and UpdateKey turns the
 * Escape key into quit, mission or pause dialogs depending on login state and scene. Sound effects
 * play through NGUITools, while background music uses its own AudioSource, which is faded toward a
 * target volume.
 */
using UnityEngine;
using System.Collections;

//
// 모든 UI 요소들이 모여 있는 메인 클래스
//
public class RockManUIMain : MonoBehaviour
{
    [SerializeField]
    AudioClip m_failureSnd;    
    [SerializeField]
    AudioClip m_UpgradeSnd; 
    [SerializeField]
    AudioClip m_cardClickSnd;
    
    public Camera m_camera2D;
	public Camera m_cameraEffect;
    public GameObject m_loadingBlind;

    public AudioSource m_bgmAudioSource;
    public AudioClip m_showSnd;
    public AudioClip m_spinSnd;
    public AudioClip m_clickSnd;
    public AudioClip m_equipSnd;
    public AudioClip m_missionSuccess;
    public AudioClip m_missionFailure;
    public AudioClip m_titleBgm;
    public AudioClip m_lobbyBgm;

	/// <summary>
	/// Set on the first frame the panel manager reports ready, so the blind is removed and the
	/// start state is chosen only once.
	/// </summary>
	bool m_bInitCompleted;
	
    float m_fSoundVolume;
    /// <summary>
    /// Target BGM volume; UpdateVolume moves the AudioSource volume toward it each frame instead of
    /// setting it at once.
    /// </summary>
    float m_fBGMVolume;

    /// <summary>
    /// Seconds left before touch is turned back on; UpdateKey counts it down only while it is above
    /// zero and only after login has completed.
    /// </summary>
    float m_fDisableTouchTimeSecond;

    /// <summary>
    /// True while a quit dialog is open, so repeated Escape presses don't open more dialogs;
    /// OnQuitNo clears it.
    /// </summary>
    bool m_bQuitDlg;
    
    public void PlaySoundUpgrade()
    {
        NGUITools.PlaySound(m_UpgradeSnd);
    }

    public void PlaySoundShow()
    {
        NGUITools.PlaySound(m_showSnd);
    }
    
    public void PlaySoundFailure()
    {
        NGUITools.PlaySound(m_failureSnd);
    }

    public void PlaySoundSpin()
    {
        NGUITools.PlaySound(m_spinSnd);
    }

    public void PlaySoundClick()
    {
        NGUITools.PlaySound(m_clickSnd);
    }

    // 카드 클릭
    public void PlaySoundCardClick()
    {
        NGUITools.PlaySound(m_cardClickSnd);
    }

    public void PlaySoundEquip()
    {
        NGUITools.PlaySound(m_equipSnd);
    }

    public void PlaySoundMissionSuccess()
    {
        NGUITools.PlaySound(m_missionSuccess);
    }

    public void PlaySoundMissionFailure()
    {
        NGUITools.PlaySound(m_missionFailure);
    }

    /// <summary>
    /// Enables or disables the AudioSource component; the clip and the target volume are left as
    /// they are.
    /// </summary>
    public void SetBGM(bool state)
    {
        m_bgmAudioSource.enabled = state;
    }

    public void PlayBGMTitle()
    {
        m_bgmAudioSource.clip = m_titleBgm;
        m_bgmAudioSource.Play();
    }

    public void PlayBGMLobby()
    {
        m_bgmAudioSource.clip = m_lobbyBgm;
        m_bgmAudioSource.Play();
    }

    /// <summary>
    /// Only stores the target; the audible volume reaches it in steps of 0.05 per frame, e.g. from
    /// 1.0 to 0.8 in about 4 frames.
    /// </summary>
    public void SetBGMVolume(float volume)
    {
        m_fBGMVolume=volume;
    }

    /// <summary>
    /// Sets the shared NGUITools effect volume to full or to zero, with no level in between.
    /// </summary>
    public void SetSound(bool state)
    {
        if(true==state)
        {
            NGUITools.soundVolume=1.0f;
        }
        else
        {
            NGUITools.soundVolume=0.0f;
        }
    }

    /// <summary>
    /// Turns mouse and touch input on or off on the UICamera of the 2D camera, which carries all UI
    /// input.
    /// </summary>
    public void SetTouch(bool state)
    {
        m_camera2D.gameObject.GetComponent<UICamera>().useMouse = state;
        m_camera2D.gameObject.GetComponent<UICamera>().useTouch = state;
    }

    /// <summary>
    /// Blocks touch for timeSecond seconds, but only when the integer value of the panel manager's
    /// current state is above 3 and the time is non-zero; otherwise nothing happens. UpdateKey
    /// counts the time down and turns touch back on.
    /// </summary>
    public void SetDisableTouchTime(float timeSecond)
    {
        if(3<(int)GlobalObj.panelMng.GetCurState() && 0.0f!=timeSecond)
        {
            m_fDisableTouchTimeSecond = timeSecond;
           
            SetTouch(false);
        }
    }

    /// <summary>
    /// Unity calls this with the scene index after each load; it forwards to the parameterless
    /// overload, which uses the scene name instead.
    /// </summary>
    public void OnLevelWasLoaded(int level)
    {
        OnLevelWasLoaded();
    }

    /// <summary>
    /// Hides the effect camera, shows the loading blind and turns touch and sound off until startup
    /// finishes; Update undoes the first two once the panel manager is ready. DontDestroyOnLoad
    /// keeps this object and its listeners alive through every later scene load.
    /// </summary>
    void Awake()
    {
        m_cameraEffect.camera.enabled = false;

        m_bInitCompleted = false;
        m_loadingBlind.SetActive(true);

        // Other code reaches this object and the 2D camera through GlobalObj, so both are set
        // before anything else runs.
        GlobalObj.rockManUIMain = this;
        GlobalObj.camera2D = m_camera2D;

        DontDestroyOnLoad(gameObject);

        m_camera2D.gameObject.GetComponent<UICamera>().useKeyboard = false;
        m_camera2D.gameObject.GetComponent<UICamera>().useController = false;

        // 사운드 끄기
        NGUITools.soundVolume = 0;

        // 다운 받은 Asset Bundle 내용으로 Localize 설정
        SwEventManager.instance.AddListener("EVENT_APPLYASSETBUNDLE", SetLocalizeString);
        // A restart is handled by two events: the notify event resets login and music state, and
        // the restart event reloads scene 0 after a delay.
        SwEventManager.instance.AddListener("EVENT_NOTIFY_RESTARTSCENE", OnRestartScene);
        SwEventManager.instance.AddListener("EVENT_RESTARTSCENE", OnLoadScene);

        SwEventManager.instance.AddListener("EVENT_QUIT_GAME", OnQuitYes);

        SetTouch(false);
    }
    
    public void SetDescLbl(string msg)
    {
    }

    // 재시작 요청 받으면 씬 정리
    void OnRestartScene()
    {
        // Marks the next login as a first login and drops the current BGM clip before the reload.
        GlobalObj.bFirstLogin = true;

        m_bgmAudioSource.clip = null;
    }

    void OnLoadScene()
    {
        StartCoroutine(CoLoadScene());
    }

    /// <summary>
    /// Waits two seconds, then loads the scene at build index 0.
    /// </summary>
    IEnumerator CoLoadScene()
    {       
        yield return new WaitForSeconds(2.0f);

        Application.LoadLevel(0);
    }

    void Start()
    {
        // GlobalObj is initialised here, before the first Update calls Run on its managers.
        GlobalObj.Init();

        // Title 씬에서 시작할 경우, Awake() 받을 이벤트가 있음. 그래서 OnLevelWasLoaded()가 두버 실행
        // 안됨. 그래서 Start()에서도 실행해 주기로 함.
        OnLevelWasLoaded();

        // Localize 문자열 설정
        SetLocalizeString();
    }

    // 다운 받은 Asset Bundle 내용으로 Localize 설정
    void SetLocalizeString()
    {
        // Replaces the first language entry with the LocalizeKor text asset from ResourceManager
        // and reloads it; this runs in Start and again on EVENT_APPLYASSETBUNDLE, so downloaded
        // content replaces the first entry.
        Localization.instance.languages[0] = ResourceManager.instance.Load_Info<TextAsset>("LocalizeKor");
        Localization.instance.Load(Localization.instance.languages[0]);
    }

    void Destroy()
    {
        GlobalObj.Uninit();
    }

    /// <summary>
    /// Maps the loaded scene to a panel state: in the lobby the title state moves to home and the
    /// in-game HUD state moves to result, and in the game scene the HUD follows after a short
    /// delay. Any other scene or state leaves the state as it is.
    /// </summary>
    void OnLevelWasLoaded()
    {
        if(Application.loadedLevelName == "RockManLobby")
        {
            if(GlobalObj.panelMng.GetCurState() == CommonDef.EUIState.eUIS_Title)
                GlobalObj.panelMng.SetNextState(CommonDef.EUIState.eUIS_Home);
            else if(GlobalObj.panelMng.GetCurState() == CommonDef.EUIState.eUIS_InGameHUD)
                GlobalObj.panelMng.SetNextState(CommonDef.EUIState.eUIS_Result);
        }
        else if(Application.loadedLevelName == "RockMan")
        {            
            StartCoroutine(OnLoadedSceneGame());
        }
    }

    // 씬 이동후 0.5초 지연후, InGameHUD 출력(배경이 될 Level 표시가 출력이 안되길래 딜레이 시간을 넣어봤음)
    IEnumerator OnLoadedSceneGame()
    {
        yield return new WaitForSeconds(0.5f);

        GlobalObj.panelMng.SetNextState(CommonDef.EUIState.eUIS_InGameHUD);
    }

    void Update()
    {
        // Runs once, on the first frame the panel manager is ready: it shows the effect camera,
        // removes the blind and picks a start state by scene name; any other scene name gets no
        // start state.
        if(!m_bInitCompleted && GlobalObj.panelMng.IsReady())
        {
            m_cameraEffect.camera.enabled = true;
            m_bInitCompleted = true;
           
            m_loadingBlind.SetActive(false);

            if (Application.loadedLevelName == "RockManLobby")
            {
                GlobalObj.panelMng.SetNextState(CommonDef.EUIState.eUIS_Logo);
            }
            else if(Application.loadedLevelName=="Development")
            {
                GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_ApplyAssetBundle);
            }
		}

        // These run every frame in this order, whether or not init has completed.
        GlobalObj.panelMng.Run();
        GlobalObj.loginMng.Run();
        GlobalObj.networkBridge.Run();
        GlobalObj.networkBridgeBilling.Run();
        GlobalObj.infoDlgMng.Run();

        SwEventManager.instance.Run();

        // Each data holder's Notify is called every frame, but only once login has reached its
        // completed state.
        if(GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed))
        {
            GlobalObj.myInfo.Notify();
            GlobalObj.friendGameInfoList.Notify();
            GlobalObj.kakaoFriendList.Notify();
            GlobalObj.kakaoInviteFriendList.Notify();
            GlobalObj.findFriendList.Notify();
            GlobalObj.missionResultList.Notify();
            GlobalObj.friendInfo.Notify();
        }

        // BGM 볼륨 변경
        UpdateVolume();
        UpdateKey();
    }

    // BGM 볼륨 변경
    void UpdateVolume()
    { 
        // Moves 0.05 per frame toward m_fBGMVolume in whichever direction is needed; when the two
        // are equal the volume is left alone.
        if(m_fBGMVolume<m_bgmAudioSource.volume)
        {
            m_bgmAudioSource.volume -= 0.05f;
        }
        else if(m_fBGMVolume>m_bgmAudioSource.volume)
        {
            m_bgmAudioSource.volume += 0.05f;
        }
    }

    /// <summary>
    /// Starts LoadingProc by name, so it can also be stopped by that name with StopCoroutine.
    /// </summary>
    public void AsyncLoadScene(string sSceneName)
    {
        StartCoroutine("LoadingProc", sSceneName);
    }
    
    public IEnumerator LoadingProc(string sSceneName)
    {
        // Yields each frame until the asynchronous load reports done; Unity then calls
        // OnLevelWasLoaded for the new scene.
        AsyncOperation Async = Application.LoadLevelAsync(sSceneName);

        while (!Async.isDone)
        {
            yield return true;
        }
    }

    void OnApplicationQuit()
    {
        // Closes the main network connection when the application exits.
        GlobalObj.networkBridge.Disconnect();
    }

    /// <summary>
    /// Until login completes, Escape only opens the quit dialog and the method returns; recording
    /// the last input time and counting down the touch lock start only after login.
    /// </summary>
    void UpdateKey()
    {
        if (!GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed))
        {
            if (Input.GetKeyUp(KeyCode.Escape) && !m_bQuitDlg)
            {
                m_bQuitDlg = true;

                // GMS 사전 검수 대응
                GlobalObj.infoDlgMng.ShowDialog(
                    "#UI_INFODLG_MSG_APPLICATION_QUIT", 
                    InfoDlgPanel.EBtnStyle.eST_YesNo, 
                    null,
                    OnQuitYes,
                    OnQuitNo);
            }

            return;
        }

        if (Input.anyKey)
        {
            // Stores the time of the last key or touch in GlobalObj.
            GlobalObj.fTouchUnityTime = Time.time;
        }

        // Counts down the time set by SetDisableTouchTime; when it reaches zero or below, it is
        // clamped to 0 and touch is turned back on. E.g. 1.0 second at frames of 0.016 seconds
        // turns touch back on after about 63 frames.
        if(0.0f<m_fDisableTouchTimeSecond)
        {
            m_fDisableTouchTimeSecond -= Time.deltaTime;

            if(0.0f>=m_fDisableTouchTimeSecond)
            {
                m_fDisableTouchTimeSecond = 0.0f;
                SetTouch(true);
            }
        }

        // In the lobby, Escape first closes an open info dialog, does nothing while the result
        // panel is shown, opens the mission panel if it is closed, and only when the mission panel
        // is already open asks whether to quit.
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            if (Application.loadedLevelName == "RockManLobby")
            {
                // 정보 다이얼로그가 열려 있을경우 닫기
                if (GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_InfoDlg))
                {
                    SwEventManager.instance.FireEvent(false, "EVENT_INFODLG_CANCEL");
                }

                else if (GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_Result))
                {

                }

                    // 미션 다이얼로그가 닫혀있을 경우 열기
                else if (!GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_Mission))
                {
                    GlobalObj.panelMng.ShowInHomeState(CommonDef.EPanelID.ePID_Mission, 0.0f, 0);
                }

                    // 미션 다이얼로그가 열려 있을 경우 게임 종료창 띄우기
                else if(!m_bQuitDlg)
                {
                    m_bQuitDlg = true;

                    // GMS 사전 검수 대응
                    GlobalObj.infoDlgMng.ShowDialog(
                        "#UI_INFODLG_MSG_APPLICATION_QUIT", 
                        InfoDlgPanel.EBtnStyle.eST_YesNo, 
                        null, 
                        OnQuitYes, 
                        OnQuitNo);
                }

            }
            else if (Application.loadedLevelName == "RockMan")
            {
                // 게임 일시정지창이 뜨지 않았을 때만 뜨도록 변경
                if (!GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_Pause))
                {
                    // Pauses the game and the camera audio, then shows the pause panel and hides
                    // the game-state panel; if the pause panel is already shown, nothing happens.
                    GameManager.SetPause(true);
                    GameManager.m_oCameraManager.audio.Pause();

                    GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_Pause);
                    GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_GameState);
                    
                    
                }
            }
        }
    }

    // 게임 종료창 확인/취소 버튼
    void OnQuitYes()
    {
        // Also registered for EVENT_QUIT_GAME, so other code can quit through that event without
        // the dialog.
        Application.Quit();
    }

    void OnQuitNo()
    {
        m_bQuitDlg = false;
    }   

}
