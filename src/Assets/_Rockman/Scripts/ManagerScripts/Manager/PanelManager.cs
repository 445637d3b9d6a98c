/*
 * Drives the UI panels held in an array indexed by panel ID. Show and Hide do not toggle panels
 * directly; they queue delay, enable, fade and disable commands on each panel. Each Run lets every
 * registered panel process its commands. It then applies any pending UI state change by hiding the
 * old state's panels and showing the new state's. Last, it starts the next panel in a
 * one-after-another queue. A state requested through SetNextState, directly or through the
 * restart-scene event, starts on the next Run. Popups are stacked by depth, and the home screen
 * keeps one active content panel.
 */
using UnityEngine;
using System.Collections.Generic;

//-------------------------------------------
//
//-------------------------------------------
public class PanelManager {
	/// <summary>
	/// One slot per panel ID; a slot stays null until Register fills it, and the loops, Show and
	/// Hide skip null slots.
	/// </summary>
	private Panel[] m_Panel = new Panel[(int)CommonDef.EPanelID.ePID_ePanelIDCount];
	/// <summary>
	/// RunState compares this with m_eCurUIState; both start as eNotSet, so no state starts until
	/// SetNextState asks for one.
	/// </summary>
	CommonDef.EUIState 	m_eNextUIState = CommonDef.EUIState.eNotSet;	//다음에 실행될 상태..
	CommonDef.EUIState 	m_eCurUIState = CommonDef.EUIState.eNotSet;
	float m_fDuration = 0f;												//지속시간....

	//-------------------------------------------
	//
	//-------------------------------------------
	public PanelManager() {
		// The constructor subscribes to the event manager, so SwEventManager.instance must exist
		// before a PanelManager is built.
		SwEventManager.instance.AddListener("EVENT_NOTIFY_RESTARTSCENE", OnRestartScene);
		SwEventManager.instance.AddListener("EVENT_SHOW_PANEL", OnShowPanel);		
	}

	//-------------------------------------------
	//
	//-------------------------------------------
	void OnRestartScene() {
		// Only records the request; the Logo state starts when Run next reaches RunState.
		SetNextState(CommonDef.EUIState.eUIS_Logo);
	}


	//-------------------------------------------
	//
	//-------------------------------------------
	List<Panel> m_listPopupPanel = new List<Panel>();
	/// <summary>
	/// A panel already in the stack is left where it is. Each new popup sits 50 above the last one:
	/// first 50, second 100, third 150.
	/// </summary>
	public void AddPopup(Panel panel) {
		for (int i = 0; i < m_listPopupPanel.Count; ++i) {
			if (panel == m_listPopupPanel[i]) {
				return;
			}
		}
		m_listPopupPanel.Add(panel);
		SetPopupPos(panel, 50 + (m_listPopupPanel.Count - 1) * 50);
	}
	/// <summary>
	/// Removes the first match only, without moving the popups that remain; a panel not in the list
	/// is ignored.
	/// </summary>
	public void DelPopup(Panel panel) {
		for (int i = 0; i < m_listPopupPanel.Count; ++i) {
			if (panel == m_listPopupPanel[i]) {
				m_listPopupPanel.RemoveAt(i);
				break;
			}
		}
	}

	//-------------------------------------------
	//
	//-------------------------------------------
	public void SetPopupPos(Panel panel, int zpos) {
		// Places the panel at local z = -zpos, e.g. zpos 100 gives z -100.
		panel.gameObject.transform.localPosition = new Vector3(0f, 0f, (float)(-zpos));			//기본최상위레팰에 쌓아주자..

		// Passing true includes inactive children, so hidden nested panels get their depth too.
		UIPanel[] aChildPanel = panel.gameObject.GetComponentsInChildren<UIPanel>(true);
		for (int i = 0; i < aChildPanel.Length; ++i) {
			// GetComponentsInChildren also returns the root's own UIPanel. The root keeps zpos and
			// every nested UIPanel gets zpos+1, e.g. zpos 50 gives root 50 and children 51.
			aChildPanel[i].depth = zpos;	//기본레벨부터 쌓아가기..
			if (panel.gameObject != aChildPanel[i].gameObject) {
				aChildPanel[i].depth++;
			}
		}
	}

	//-------------------------------------------
	//
	//-------------------------------------------
	void Start () {
	
	}

	//-------------------------------------------
	//
	//-------------------------------------------
	void Update () {
	
	}
	
	//-------------------------------------------
	//
	//-------------------------------------------
	public bool	IsReady() {
		// Ready only when no registered panel reports itself shown; any visible panel makes this
		// false.
		for (int i = 0; i < (int)CommonDef.EPanelID.ePID_ePanelIDCount; ++i) {
			if (null == m_Panel[i]) {
				continue;
			}

			if (m_Panel[i].IsShow()) {
				return false;
			}
		}
		return true;
	}

	//-------------------------------------------
	//
	//-------------------------------------------
	public void	Run() {
		// Commands queued by StartUIState, EndUIState or RunSeqPanel during this call are
		// processed by RunPanel on the next call.
		RunPanel();
		RunState();
		RunSeqPanel();		//순차적으로 실행되는 [시퀀스] 팰..
	}

	//-------------------------------------------
	//
	//-------------------------------------------
	void	RunPanel()		{
		for (int i = 0; i < (int)CommonDef.EPanelID.ePID_ePanelIDCount; ++i) {
			if (null != m_Panel[i]) {
				m_Panel[i].Run();
			}
		}
	}

	//-------------------------------------------
	//
	//-------------------------------------------
	void	RunState()		{
		// If SetNextState is called twice before Run, only the last value is used. Setting it back
		// to the current state cancels a pending change.
		if (m_eCurUIState != m_eNextUIState) {
			EndUIState(m_eCurUIState);
			m_eCurUIState = m_eNextUIState;
			StartUIState(m_eCurUIState);
		} else {
			UpdateUIState(m_eCurUIState);
		}
	}

	//---------------------------------------------------------
	//지금 동작중인 팰을 끄면 다음팰을 켜주는 테크닉(연출에서...)
	//EX : 타이틀->홈... 등등에서...
	//---------------------------------------------------------
	Panel m_curSeqPanel;	//실행될 팰이다...
	/// <summary>
	/// FIFO of panels to show in turn; ShowSeq keeps at most one waiting entry per panel ID.
	/// </summary>
	List<SeqPanelInfo> m_listSeqPanel = new List<SeqPanelInfo>();
	void RunSeqPanel() {
		if (m_listSeqPanel.Count > 0) {
			// With nothing shown yet, the first entry starts at once; after that, each entry waits
			// until the current panel reports it is no longer shown.
			if (null == m_curSeqPanel || false == m_curSeqPanel.IsShow()) {				//출력중이던 팰이 완료되었다면...
				SeqPanelInfo info = m_listSeqPanel[0];									//다음 팰 설정...
				Show(info.m_ePanelID, info.m_fStartDelayTime);							//다음팰 보여주고...
				m_curSeqPanel = FindPanel(info.m_ePanelID);
				// The entry's stored objects reach the panel as soon as its show is queued.
				m_curSeqPanel.SendMessageEx(info.m_obj1, info.m_obj2);
				// Removed only after it is started, so each call starts at most one panel.
				m_listSeqPanel.RemoveAt(0);
			}
		}
	}
	
	//--------------------
	//상태의 시작
	//--------------------
	void	StartUIState(CommonDef.EUIState eState) {
		// States stagger their panels by delay, e.g. Home shows Direction after 0.5 s and the rest
		// after 1 s. The EVENT_UISTATE event fires after the switch for every state, including
		// ones without a case.
		switch (eState) {
		case CommonDef.EUIState.eUIS_Logo:
			GlobalObj.rockManUIMain.SetDescLbl("Logo");
			Hide(CommonDef.EPanelID.ePID_Direction);
			Show(CommonDef.EPanelID.ePID_Logo, 0f);
			break;
		case CommonDef.EUIState.eUIS_Prologue:
			Show(CommonDef.EPanelID.ePID_Prologue, 0f);
			break;
		case CommonDef.EUIState.eUIS_Title:
			GlobalObj.rockManUIMain.SetTouch(true);
			GlobalObj.rockManUIMain.SetBGMVolume(1f);
			GlobalObj.rockManUIMain.PlayBGMTitle();
			GlobalObj.rockManUIMain.SetDescLbl("Title");
			Show(CommonDef.EPanelID.ePID_Broadcast, 0f);
			Show(CommonDef.EPanelID.ePID_Title, 0.5f);
			break;
		case CommonDef.EUIState.eUIS_Home:
			GlobalObj.rockManUIMain.PlayBGMLobby();
			SetCameraInLobby();
			GlobalObj.rockManUIMain.SetDescLbl("Home");
			Show(CommonDef.EPanelID.ePID_Direction, 0.5f);
			Show(CommonDef.EPanelID.ePID_MainFrame, 1f);
			Show(CommonDef.EPanelID.ePID_Gold, 1f);
			Show(CommonDef.EPanelID.ePID_Gem, 1f);
			Show(CommonDef.EPanelID.ePID_UpMenu, 1f);
			Show(CommonDef.EPanelID.ePID_Mission, 1f);
			Show(CommonDef.EPanelID.ePID_DownMenu, 1f);
			Show(CommonDef.EPanelID.ePID_State, 1f);
			// Home opens on Mission, so ShowInHomeState(ePID_Mission) does nothing until another
			// home panel has been chosen.
			m_eHomeState = CommonDef.EPanelID.ePID_Mission;
			break;
		case CommonDef.EUIState.eUIS_Loading:
			// Loading mutes the background music; Title sets the volume back to 1.
			GlobalObj.rockManUIMain.SetBGMVolume(0f);
			GlobalObj.rockManUIMain.SetDescLbl("Loading");
			Show(CommonDef.EPanelID.ePID_Loading, 1f);
			break;
		case CommonDef.EUIState.eUIS_InGameLoading:
			GlobalObj.rockManUIMain.SetDescLbl("InGameLoading");
			Show(CommonDef.EPanelID.ePID_InGameLoading, 1f);
			break;
		case CommonDef.EUIState.eUIS_InGameHUD:
			GlobalObj.rockManUIMain.SetDescLbl("InGameHUD");
			SetCameraInGame();
			Show(CommonDef.EPanelID.ePID_GameState, 0.5f);
			// Direction fades in over 2 seconds through its own object, not through this manager's
			// command queue.
			GlobalObj.directionPanel.FadeIn(2f);
			break;
		case CommonDef.EUIState.eUIS_Result:
			GlobalObj.rockManUIMain.SetDescLbl("Result");
			SetCameraInLobby();
			Show(CommonDef.EPanelID.ePID_Direction, 0.5f);
			Show(CommonDef.EPanelID.ePID_Result, 1.5f);
			break;
		}

		//상태변경 이벤트 보내기...
		SwEventManager.instance.FireEvent(false, "EVENT_UISTATE", eState);
	}

	//-------------------------------------
	//인게임에서는 UI카메라가 화면을 완전히 열어준다...
	//-------------------------------------
	void SetCameraInGame() {
		// A depth-only clear lets the scene behind the UI camera show through, and clearing the
		// Player layer bit stops this camera drawing Player objects.
		GlobalObj.camera2D.clearFlags = CameraClearFlags.Depth;
		GlobalObj.camera2D.cullingMask &= ~(1 << LayerMask.NameToLayer("Player"));
	}

	//-------------------------------------
	//
	//-------------------------------------
	void SetCameraInLobby() {
		// Reverses SetCameraInGame: solid background again and the Player layer added back to the
		// mask.
		GlobalObj.camera2D.clearFlags = CameraClearFlags.SolidColor;
		GlobalObj.camera2D.cullingMask |= (1 << LayerMask.NameToLayer("Player"));
	}
	
	//--------------------
	//상태의 종료
	//--------------------
	void	EndUIState(CommonDef.EUIState eState) {
		// Direction is hidden here only when leaving Loading, so once Home or Result shows it, it
		// stays up until Loading ends or Logo starts.
		switch (eState) {
		case CommonDef.EUIState.eUIS_Logo:
			Hide(CommonDef.EPanelID.ePID_Logo);
			break;
		case CommonDef.EUIState.eUIS_Prologue:
			Hide(CommonDef.EPanelID.ePID_Prologue);
			break;
		case CommonDef.EUIState.eUIS_Title:
			Hide(CommonDef.EPanelID.ePID_Title);
			break;
		case CommonDef.EUIState.eUIS_Home:
			Hide(CommonDef.EPanelID.ePID_MainFrame);
			Hide(CommonDef.EPanelID.ePID_Gold);
			Hide(CommonDef.EPanelID.ePID_Gem);
			Hide(CommonDef.EPanelID.ePID_UpMenu);
			// These panels are not shown by StartUIState; they are the ones ShowInHomeState can
			// open while in Home.
			Hide(CommonDef.EPanelID.ePID_Friend);
			Hide(CommonDef.EPanelID.ePID_CharShop);
			Hide(CommonDef.EPanelID.ePID_MemoryShop);
			Hide(CommonDef.EPanelID.ePID_ItemShop);
			Hide(CommonDef.EPanelID.ePID_Mission);
			Hide(CommonDef.EPanelID.ePID_DownMenu);
			Hide(CommonDef.EPanelID.ePID_Option);
			Hide(CommonDef.EPanelID.ePID_Record);
			Hide(CommonDef.EPanelID.ePID_State);
			Hide(CommonDef.EPanelID.ePID_Ready);
			break;
		case CommonDef.EUIState.eUIS_Loading:
			Hide(CommonDef.EPanelID.ePID_Direction);
			Hide(CommonDef.EPanelID.ePID_Loading);
			break;
		case CommonDef.EUIState.eUIS_InGameLoading:
			Hide(CommonDef.EPanelID.ePID_InGameLoading);
			break;
		case CommonDef.EUIState.eUIS_InGameHUD:
			Hide(CommonDef.EPanelID.ePID_GameState);
			break;
		case CommonDef.EUIState.eUIS_Result:
			Hide(CommonDef.EPanelID.ePID_Result);
			break;
		}
	}

	//--------------------
	//
	//--------------------
	void	UpdateUIState(CommonDef.EUIState eState) {
	}

	//--------------------
	//
	//--------------------
	public Panel FindPanel(CommonDef.EPanelID panelID) {
		// Returns null for an ID never registered; the count value or any ID past it is outside
		// the array and throws.
		return m_Panel[(int)panelID];
	}

	//--------------------
	//PublicFunc..
	//--------------------
	public bool IsShow(CommonDef.EPanelID panelID) {
		// Requires the panel to be registered.
		return FindPanel(panelID).IsShow();
	}
	public void	Register(CommonDef.EPanelID panelID, Panel panel) {
		// Registering again under the same ID replaces the earlier panel.
		m_Panel[(int)panelID] = panel;
	}
	/// <summary>
	/// Checks the panel's IsShow flag, adds no delay and no touch lock. If an enable or fade-in is
	/// already queued it returns, so repeated calls queue one show sequence.
	/// </summary>
	public void	Show(CommonDef.EPanelID panelID) {
		Panel panel = FindPanel(panelID);
		if (null != panel) {										//팰 있으면..
			if (false == panel.IsShow()) {							//꺼져있으면...
				if (panel.HasCmd(CommonDef.EPanelCmdType.ePCT_Enable)) {
					return;
				}
				if (panel.HasCmd(CommonDef.EPanelCmdType.ePCT_AnimationFadeIn)) {
					return;
				}

				panel.AddCmd(CommonDef.EPanelCmdType.ePCT_Enable);
				panel.AddCmd(CommonDef.EPanelCmdType.ePCT_AnimationFadeIn);
	
				panel.SetShow(true);
			}
		}
	}
	/// <summary>
	/// This overload checks gameObject.activeSelf instead of IsShow. A nonzero fStartTime queues a
	/// delay first, e.g. 0.5 waits half a second. Touch input is locked for 0.5 s on every call,
	/// even when the panel is missing or already active.
	/// </summary>
	public void	Show(CommonDef.EPanelID panelID, float fStartTime) {
		Panel panel = FindPanel(panelID);
		if (null != panel) {											//팰 있으면..
			if (false == panel.gameObject.activeSelf) {					//꺼져있으면...
				if (panel.HasCmd(CommonDef.EPanelCmdType.ePCT_Enable)) {
					return;
				}
				if (panel.HasCmd(CommonDef.EPanelCmdType.ePCT_AnimationFadeIn)) {
					return;
				}

				if (fStartTime != 0f) {
					panel.AddCmd(CommonDef.EPanelCmdType.ePCT_Delay, fStartTime);	//풀었다가 커두라...
				}
				panel.AddCmd(CommonDef.EPanelCmdType.ePCT_Enable);
				panel.AddCmd(CommonDef.EPanelCmdType.ePCT_AnimationFadeIn);
	
				panel.SetShow(true);
			}
		}
		GlobalObj.rockManUIMain.SetDisableTouchTime(0.5f);
	}
	/// <summary>
	/// Same flow as the timed overload, with param queued between enable and fade-in.
	/// </summary>
	public void	Show(CommonDef.EPanelID panelID, float fStartTime, int param) {
		Panel panel = FindPanel(panelID);
		if (null != panel) {											//팰 있으면..
			if (false == panel.gameObject.activeSelf) {					//꺼져있으면...
				if (panel.HasCmd(CommonDef.EPanelCmdType.ePCT_Enable)) {
					return;
				}
				if (panel.HasCmd(CommonDef.EPanelCmdType.ePCT_AnimationFadeIn)) {
					return;
				}

				if (fStartTime != 0f) {
					panel.AddCmd(CommonDef.EPanelCmdType.ePCT_Delay, fStartTime);	//풀었다가 커두라...
				}
				panel.AddCmd(CommonDef.EPanelCmdType.ePCT_Enable);
				panel.AddCmd(CommonDef.EPanelCmdType.ePCT_Param, param);
				panel.AddCmd(CommonDef.EPanelCmdType.ePCT_AnimationFadeIn);
			}
		}
		GlobalObj.rockManUIMain.SetDisableTouchTime(0.5f);
	}
	/// <summary>
	/// Queues the value without showing the panel; the panel must be registered.
	/// </summary>
	public void SendParam(CommonDef.EPanelID panelID, int param) {
		Panel panel = FindPanel(panelID);
		panel.AddCmd(CommonDef.EPanelCmdType.ePCT_Param, param);
	}
	/// <summary>
	/// Hands the objects straight to the panel instead of queuing a command.
	/// </summary>
	public void SendMessage(CommonDef.EPanelID panelID, object obj1, object obj2) {
		Panel panel = FindPanel(panelID);
		panel.SendMessageEx(obj1, obj2);
	}
	/// <summary>
	/// Queues fade-out then disable only while the object is active. An already queued disable or
	/// fade-out makes it return, so repeated calls do not stack.
	/// </summary>
	public void	Hide(CommonDef.EPanelID panelID) {
		Panel panel = FindPanel(panelID);
		if (null != panel) {								//팰 있으면..
			if (panel.gameObject.activeSelf) {					//켜져있으면...
				if (panel.HasCmd(CommonDef.EPanelCmdType.ePCT_Disable)) {
					return;
				}
				if (panel.HasCmd(CommonDef.EPanelCmdType.ePCT_AnimationFadeOut)) {
					return;
				}

				panel.AddCmd(CommonDef.EPanelCmdType.ePCT_AnimationFadeOut);
				panel.AddCmd(CommonDef.EPanelCmdType.ePCT_Disable);
			}
		}
	}
	/// <summary>
	/// Unlike Hide, this does not look for commands already queued, so each call adds another
	/// fade-out and disable pair to every active panel.
	/// </summary>
	public void	HideAll() {		//근거없는 구분이 있을 경우 개별적으로 판단하자...
		for (int i = 0; i < (int)CommonDef.EPanelID.ePID_ePanelIDCount; ++i) {
			if (null != m_Panel[i]) {
				if (m_Panel[i].gameObject.activeSelf) {
					m_Panel[i].AddCmd(CommonDef.EPanelCmdType.ePCT_AnimationFadeOut);
					m_Panel[i].AddCmd(CommonDef.EPanelCmdType.ePCT_Disable);
				}
			}
		}
	}
	public void	Init() {
		for (int i = 0; i < (int)CommonDef.EPanelID.ePID_ePanelIDCount; ++i) {
			if (null != m_Panel[i]) {
				m_Panel[i].Init();
			}
		}
	}
	/// <summary>
	/// Takes effect on the next Run.
	/// </summary>
	public void	SetNextState(CommonDef.EUIState eState) {
		m_eNextUIState = eState;
	}

	//--------------------
	//
	//--------------------
	public CommonDef.EUIState GetCurState() {
		return m_eCurUIState;
	}
	public bool	IsCurState(CommonDef.EUIState eState) {
		return (eState == m_eCurUIState);
	}

	//--------------------
	//여러개 등록해 놨다가 해제되면 순차적으로 보여주기...
	//--------------------
	public void ShowSeq(CommonDef.EPanelID ePanelID) {
		// A panel already waiting keeps its first entry and objects. The panel currently showing
		// is not checked, so it can be queued again.
		foreach (SeqPanelInfo info in m_listSeqPanel) {
			if (info.m_ePanelID == ePanelID) {
				return;
			}
		}
		SeqPanelInfo info_ = new SeqPanelInfo();
		info_.m_ePanelID = ePanelID;
		m_listSeqPanel.Add(info_);
	}
	public void ShowSeq(CommonDef.EPanelID ePanelID, object obj1, object obj2) {
		foreach (SeqPanelInfo info in m_listSeqPanel) {
			if (info.m_ePanelID == ePanelID) {
				return;
			}
		}
		SeqPanelInfo info_ = new SeqPanelInfo();
		info_.m_ePanelID = ePanelID;
		info_.m_obj1 = obj1;
		info_.m_obj2 = obj2;
		m_listSeqPanel.Add(info_);
	}

	//--------------------
	//
	//--------------------
	CommonDef.EPanelID m_eHomeState;
	/// <summary>
	/// No delay and no parameter.
	/// </summary>
	public void ShowInHomeState(CommonDef.EPanelID panelID) {
		ShowInHomeState(panelID, 0f, 0);
	}
	public bool IsHomeState(CommonDef.EPanelID panelID) {
		return m_eHomeState == panelID;
	}
	/// <summary>
	/// For the six home content panels, the chosen one is shown and the other five hidden, all
	/// through GlobalObj.panelMng. Choosing the active one only forwards a nonzero param, always to
	/// ItemShop; e.g. ShowInHomeState(ePID_ItemShop, 0, 3) while ItemShop is active queues param 3
	/// on it.
	/// </summary>
	public void	ShowInHomeState(CommonDef.EPanelID panelID, float fStartTime, int param) {
		if (m_eHomeState == panelID) {
			if (param != 0) {
				GlobalObj.panelMng.SendParam(CommonDef.EPanelID.ePID_ItemShop, param);		//아이템샵에서만 유효하게 받자
			}
			return;
		}
		// Recorded and announced before the switch, so an ID with no case still becomes the home
		// state though no panel changes.
		m_eHomeState = panelID;
		SwEventManager.instance.FireEvent(false, "EVENT_NOTIFY_CHANGE_HOMESTATE");

		switch (panelID) {
		case CommonDef.EPanelID.ePID_Friend:
			GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_Friend, fStartTime, param);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_CharShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_MemoryShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_ItemShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Mission);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Ready);
			break;
		case CommonDef.EPanelID.ePID_CharShop:
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Friend);
			GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_CharShop, fStartTime, param);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_MemoryShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_ItemShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Mission);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Ready);
			break;
		case CommonDef.EPanelID.ePID_MemoryShop:
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Friend);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_CharShop);
			GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_MemoryShop, fStartTime, param);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_ItemShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Mission);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Ready);
			break;
		case CommonDef.EPanelID.ePID_ItemShop:
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Friend);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_CharShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_MemoryShop);
			GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_ItemShop, fStartTime, param);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Mission);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Ready);
			break;
		case CommonDef.EPanelID.ePID_Mission:
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Friend);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_CharShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_MemoryShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_ItemShop);
			GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_Mission, fStartTime, param);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Ready);
			break;

		case CommonDef.EPanelID.ePID_Ready:
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Friend);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_CharShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_MemoryShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_ItemShop);
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Mission);
			GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_Ready, fStartTime, param);
			break;
		}
	}

	/// <summary>
	/// obj must be a PanelParam. Both branches show the panel: bShow picks the timed overload with
	/// delay and param, false picks the untimed one.
	/// </summary>
	void OnShowPanel(object obj) {
		if (obj == null) {
			return;
		}
		PanelParam param = (PanelParam)obj;

		if (param.bShow) {
			Show(param.ePanelID, param.fStartTime, param.nParam);
		} else {
			Show(param.ePanelID);
		}
	}
}//end of class
