/*
 * Plays the prologue: scene 0 fades in, and six seconds later scene 1 replaces it. Once scene 0
 * has finished fading out, fourteen progress-dialog messages are queued. Their per-message
 * callbacks switch scenes at set counts, and after the last one they request the title UI state
 * and the gate-info login state. Any key, mouse button or touch skips straight to those same two
 * state requests, and a restart event re-arms skipping.
 */
using UnityEngine;
using System.Collections;

public class ProloguePanel : MonoBehaviour
{
	/// <summary>
	/// Indexed directly by OpenScene, so at least four scenes are needed because ids 0 to 3 are
	/// opened.
	/// </summary>
	public	ProloguePanelScene[]	m_scene;
	/// <summary>
	/// Count of finished messages, compared against 3, 6, 9 and 14 in OnMsgNext.
	/// </summary>
	private	int						m_nMsgPos;
	private ProloguePanelScene		m_curScene;
	/// <summary>
	/// Set once a skip is taken so Update stops polling input and later message callbacks are
	/// ignored; only the restart event clears it.
	/// </summary>
	private bool					m_bSkip;

	// Use this for initialization
	void Awake()
	{
		SwEventManager.instance.AddListener("EVENT_NOTIFY_RESTARTSCENE", OnRestartScene);
	}

	void OnRestartScene()
	{
		m_bSkip	= false;
	}

	void Start()
	{
		for (int i=0; i<m_scene.Length; i++)
		{
			// Only the fade-out callback is passed, so scenes report back when they finish fading
			// out and never on fade-in.
			m_scene[i].Init(i, null, OnFadeOut);
			m_scene[i].gameObject.SetActive(false);
		}
	}

	void OnPanelEnable()
	{
		OpenScene(0);

		// Scene 0 stays alone for six seconds, then the coroutine opens scene 1, which starts
		// scene 0's fade-out and so, through OnFadeOut, the messages.
		StartCoroutine(NextScene());
	}

	IEnumerator NextScene()
	{
		yield return new WaitForSeconds(6.0f);
		yield return new WaitForEndOfFrame();

		OpenScene(1);
	}

	void OnFadeOut(int id)
	{
		// Only scene 0's fade-out starts the dialog; later scenes fading out arrive here with ids
		// 1 to 3 and do nothing.
		if (id == 0)
		{
			// Every message uses the same position offset and 1.5 value and calls OnMsgNext, which
			// counts them.
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_1", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_2", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_3", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_4", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_5", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_6", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_7", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_8", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_9", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_10", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_11", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_12", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_13", OnMsgNext, 1.5f);
			GlobalObj.progressDlg.AddMsg(CommonDef.ECharacterImage.eCI_None, CommonDef.ECharacterImagePosition.ePP_None,-250, "#UI_PROLOGUE_MSG_14", OnMsgNext, 1.5f);

			GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_ProgressDlg);
		}
	}

	void OnMsgNext()
	{
		if (m_bSkip) return;

		m_nMsgPos++;

		// Example: the third callback makes the count 3 and opens scene 2, fading out scene 1; the
		// sixth brings back scene 1, the ninth opens scene 3, and the fourteenth, matching the
		// number queued, ends the prologue.
		if (m_nMsgPos == 14)
		{
			GlobalObj.panelMng.SetNextState(CommonDef.EUIState.eUIS_Title);
			GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_GetGateInfo);
		}
		else if (m_nMsgPos == 3) OpenScene(2);
		else if (m_nMsgPos == 6) OpenScene(1);
		else if (m_nMsgPos == 9) OpenScene(3);
	}

	void OpenScene(int id)
	{
		// On the first call there is no current scene, so nothing fades out.
		if (null != m_curScene)
		{
			m_curScene.FadeOut();
		}

		m_curScene = m_scene[id];
		m_curScene.FadeIn();

	}
	
	// Update is called once per frame
	void Update()
	{
		if (!m_bSkip)
		{
			// Polled every frame only until a skip happens, so the skip and its state requests run
			// once.
			if (Input.anyKey || Input.GetMouseButton(0) || 0 < Input.touchCount)
			{
				OnClick_Skip();
			}
		}
	}

	void OnClick_Skip()
	{
		m_bSkip	= true;
		// The dialog is closed before making the same two state requests that end the normal
		// sequence.
		GlobalObj.progressDlg.Close();

		GlobalObj.panelMng.SetNextState(CommonDef.EUIState.eUIS_Title);
		GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_GetGateInfo);
	}
}
