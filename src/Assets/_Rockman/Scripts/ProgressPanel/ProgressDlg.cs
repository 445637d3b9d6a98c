/*
 * Plays a queued dialogue, typing each message out one character at a time beside an optional
 * character portrait. AddMsg appends to a queue. NextMsg takes the front entry when the panel is
 * enabled, when the next button is clicked, or when a timeout ends; ShowMsg lays it out, and
 * Update reveals one character per 0.05 s. When typing ends the next button appears, and a message
 * with a duration also moves on by itself after that time. Leaving a message runs its callback
 * first; an empty queue hides the dialog panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ProgressDlg : MonoBehaviour {

	//----------------------------------------
	//
	//----------------------------------------
	class ProgressMsgInfo {
		public CommonDef.ECharacterImage m_eCharImage;
		public CommonDef.ECharacterImagePosition m_eCharImagePos;
		public float m_fPosY;
		public CommonDef.ProgressDlgCallback m_onNext;
		/// <summary>
		/// Seconds after typing finishes before moving on by itself; 0 waits for the next button.
		/// </summary>
		public float m_fDuration;
		/// <summary>
		/// Replaced by its localized form when the message is shown.
		/// </summary>
		public string m_sMsg = string.Empty;
	}

	//----------------------------------------
	//
	//----------------------------------------
	public GameObject m_rootObj;
	public UISprite m_charSpr;
	public UISprite m_backSpr;
	public UILabel m_defaultMsgLbl;
	public UILabel m_fullMsgLbl;

	public XF_Button m_nextBtn;

	//------------------------------
	//
	//------------------------------
	float m_fDuration;
	/// <summary>
	/// Countdown to the next character; 0 means typing is done and the duration countdown may run.
	/// </summary>
	float m_fSpeed;
	/// <summary>
	/// Index of the last character shown.
	/// </summary>
	int	nMsgPos;
	/// <summary>
	/// The default label when a portrait is shown, otherwise the full label.
	/// </summary>
	UILabel m_msgLbl;
	/// <summary>
	/// Callback of the message on screen, run when leaving it.
	/// </summary>
	CommonDef.ProgressDlgCallback m_onNext;
	ProgressMsgInfo m_curMsgInfo;
	List<ProgressMsgInfo> m_listMsgInfo = new List<ProgressMsgInfo>();

	//------------------------------
	//
	//------------------------------
	void Awake() {
		GlobalObj.progressDlg = this;
	}

	//------------------------------
	//
	//------------------------------
	void Start() {
		m_nextBtn.gameObject.GetComponent<XF_Button>().Init(OnClickNext);
	}

	//------------------------------
	//
	//------------------------------
	void Update() {
		// The duration counts down only after typing sets m_fSpeed to 0. E.g. for 10 characters,
		// ShowMsg shows the first, nine ticks add the rest, and the tenth tick, about 0.5 s in,
		// ends typing and shows the button.
		if (m_fSpeed > 0) {
			m_fSpeed -= Time.deltaTime;
			if (m_fSpeed <= 0) {
				// Resets to a fixed 0.05 s and drops any deltaTime overshoot, so at most one
				// character appears per frame.
				m_fSpeed = 0.05f;
				++nMsgPos;
				if (nMsgPos < m_curMsgInfo.m_sMsg.Length) {
					m_msgLbl.text += m_curMsgInfo.m_sMsg[nMsgPos];
				} else {
					m_fSpeed = 0;
					m_nextBtn.gameObject.SetActive(true);
				}
			}
		} else if (m_fDuration > 0) {
			m_fDuration -= Time.deltaTime;
			if (m_fDuration <= 0) {
				m_fDuration = 0;
				// Runs before NextMsg replaces m_onNext, so it belongs to the message just
				// finished.
				if (m_onNext != null) {
					m_onNext();
				}
				NextMsg();
			}
		}
	}

	//------------------------------
	//
	//------------------------------
	void OnPanelEnable() {		//패널이 켜질때 호출됨...
		// Starts the front message each time the panel is enabled.
		NextMsg();
	}

	//------------------------------
	//
	//------------------------------
	void OnClickNext(GameObject btnObj) {
		// Same path as the timeout: the leaving message's callback first, then the next message or
		// hide.
		if (m_onNext != null) {
			m_onNext();
		}
		NextMsg();
	}

	//------------------------------
	//
	//------------------------------
	public void NextMsg() {
		// Front of the queue first; an empty queue hides the dialog.
		if (m_listMsgInfo.Count > 0) {
			ShowMsg(m_listMsgInfo[0]);
			m_listMsgInfo.RemoveAt(0);
		} else {
			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_ProgressDlg);
		}
	}

	//------------------------------
	//
	//------------------------------
	void ShowMsg(ProgressMsgInfo info) {
		m_curMsgInfo = info;
		// Either portrait type uses the default label beside the sprite; any other image hides the
		// sprite and uses the full label.
		if (info.m_eCharImage == CommonDef.ECharacterImage.eCI_DrRight) {
			m_charSpr.gameObject.SetActive(true);
			m_charSpr.spriteName = "Char001";
			m_charSpr.MakePixelPerfect();
			m_msgLbl = m_defaultMsgLbl;
		} else if (info.m_eCharImage == CommonDef.ECharacterImage.eCI_RollChan) {
			m_charSpr.gameObject.SetActive(true);
			m_charSpr.spriteName = "Char002_1";
			m_charSpr.MakePixelPerfect();
			m_msgLbl = m_defaultMsgLbl;
		} else {
			m_charSpr.gameObject.SetActive(false);
			m_msgLbl = m_fullMsgLbl;
		}

		// Right placement mirrors the sprite with a 180 degree turn about Y; any other position
		// keeps the last message's transforms.
		if (info.m_eCharImagePos == CommonDef.ECharacterImagePosition.ePP_Left) {
			m_charSpr.gameObject.transform.localPosition = new Vector3(-160, 0, 0);
			m_charSpr.gameObject.transform.localEulerAngles = new Vector3(0,0,0);
			m_msgLbl.gameObject.transform.localPosition = new Vector3(-100, 20, 0);
		} else if (info.m_eCharImagePos == CommonDef.ECharacterImagePosition.ePP_Right) {
			m_charSpr.gameObject.transform.localPosition = new Vector3(160, 0, 0);
			m_charSpr.gameObject.transform.localEulerAngles = new Vector3(0,180f,0);
			m_msgLbl.gameObject.transform.localPosition = new Vector3(-200, 20, 0);
		}
			
		m_rootObj.transform.localPosition = new Vector3(0, info.m_fPosY, 0);
		nMsgPos = 0;
		m_fSpeed = 0.05f;
		m_fDuration = m_curMsgInfo.m_fDuration;

		// Localizes in place, so the stored entry now holds the translated text; the label starts
		// with its first character.
		info.m_sMsg = GlobalObj.GetLocalizeString(info.m_sMsg);
		m_msgLbl.text = info.m_sMsg[nMsgPos].ToString();
		m_onNext = info.m_onNext;
		m_nextBtn.gameObject.SetActive(false);
	}

	//------------------------------
	//
	//------------------------------
	public void AddMsg(CommonDef.ECharacterImage eCharImage, CommonDef.ECharacterImagePosition eCharImagePos, float fPosY, string sMsg, CommonDef.ProgressDlgCallback onNext) {
		// Zero duration, so this message waits for the next button.
		ProgressMsgInfo info = new ProgressMsgInfo();
		info.m_eCharImage = eCharImage;
		info.m_eCharImagePos = eCharImagePos;
		info.m_fPosY = fPosY;
		info.m_sMsg = sMsg;
		info.m_onNext = onNext;
		info.m_fDuration = 0;
		m_listMsgInfo.Add(info);
	}
	/// <summary>
	/// A positive fDuration moves on that many seconds after typing ends.
	/// </summary>
	public void AddMsg(CommonDef.ECharacterImage eCharImage, CommonDef.ECharacterImagePosition eCharImagePos, float fPosY, string sMsg, CommonDef.ProgressDlgCallback onNext, float fDuration) {
		ProgressMsgInfo info = new ProgressMsgInfo();
		info.m_eCharImage = eCharImage;
		info.m_eCharImagePos = eCharImagePos;
		info.m_fPosY = fPosY;
		info.m_sMsg = sMsg;
		info.m_onNext = onNext;
		info.m_fDuration = fDuration;
		m_listMsgInfo.Add(info);
	}
	/// <summary>
	/// Drops every queued message and hides the panel without running the current message's
	/// callback.
	/// </summary>
	public void Close() {
		m_listMsgInfo.Clear();
		GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_ProgressDlg);
	}
}
