/*
 * Base class for menu panels, driven by a queue of PanelCmd entries. Each call to Run looks only
 * at the head of m_listCmd and moves it from None to Processing to Done. A Done command is removed
 * on the next Run, so one command finishes before the next starts. Enable and disable complete in
 * Unity's OnEnable and OnDisable callbacks. Fades complete when OnAnimationEnd is called. While a
 * fade runs, OnAnimation also ramps the UIPanel alpha each Run. Panels register with
 * GlobalObj.panelMng in Awake and ask it to hide them in Start.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Panel : MonoBehaviour {
	
	// Panel mode
	public enum EPanelType {
		ePT_Normal = 1,
		ePT_Popup,
		ePT_Menu
	}
	
	public CommonDef.EPanelID m_ePanelID;
	public EPanelType m_ePanelType = EPanelType.ePT_Normal;
	public float m_fAlphaDuration;
    private float m_fTempAlphaDuration;
    
	/// <summary>
	/// FIFO of pending commands; index 0 is always the one being worked on.
	/// </summary>
	List<PanelCmd> m_listCmd = new List<PanelCmd>();
    PanelCmd m_curCmd;
    UIPlayTween m_btnTween;
    /// <summary>
    /// Time spent so far on the current delay command; it is reset to zero when that command
    /// completes.
    /// </summary>
    float m_fCurCmdDelayTime;

	bool m_bShow;
	UIPanel m_panelAlpha;
    bool m_bFadeIn = true;

	protected virtual void Awake()
	{
		m_btnTween = this.gameObject.GetComponent<UIPlayTween>();
		
		if (m_panelAlpha == null)
		{
			m_panelAlpha = this.gameObject.GetComponent<UIPanel>();
		}
		// The panel starts nearly transparent until a fade or OnAnimationEnd sets its alpha.
		m_panelAlpha.alpha = 0.1f;
		GlobalObj.panelMng.Register(m_ePanelID, this );
        m_bShow = true;
    }
	protected virtual void Start()
	{
        // Registration happens in Awake, so by Start the manager can already find this panel by
        // m_ePanelID.
        GlobalObj.panelMng.Hide(m_ePanelID);
	}
    protected virtual void OnPanelEnable()
    {
		SwEventManager.instance.FireEvent(false, "EVENT_PANELENABLE", m_ePanelID);
		m_bShow = true;
	}
		
	protected virtual void OnPanelDisable()
    {
        SwEventManager.instance.FireEvent(false, "EVENT_PANELDISABLE", m_ePanelID);
        m_bShow = false;
    }
	
	void Update()
	{

	}
    public virtual void Init()
    {

    }
	
	/// <summary>
	/// Also checks the head command, even if it is already running or done.
	/// </summary>
	public bool HasCmd(CommonDef.EPanelCmdType eCmdType)
	{
		for (int i=0; i<m_listCmd.Count; ++i)
		{
			if (m_listCmd[i].eType == eCmdType)
				return true;
		}
		return false;
	}
	public void SetShow(bool state)
	{
		m_bShow = state;
	}
	
	/// <summary>
	/// When the queue is empty, only the alpha animation advances.
	/// </summary>
	public void Run()
	{
		if (0 < m_listCmd.Count)
		{
			ProcessCmd();
		}

        OnAnimation();
	}
    private void OnAnimation()
    {
        // Nothing happens unless a fade has set the remaining time; a zero m_fAlphaDuration also
        // skips the ramp, so there is never a division by zero.
        if (0.0f < m_fTempAlphaDuration)
        {
            if (m_bFadeIn)
            {
                m_fTempAlphaDuration -= Time.deltaTime;
            }
            else
            {
                // A fade-out counts down twice as fast as a fade-in.
                m_fTempAlphaDuration -= Time.deltaTime * 2;
            }
            if (m_fTempAlphaDuration <= 0.0f) m_fTempAlphaDuration = 0.0f;

            if (m_bFadeIn)
            {
                // Example with m_fAlphaDuration 0.5 and 0.1 s of frame time: a fade-in leaves 0.4,
                // so alpha is 0.2; a fade-out leaves 0.3, so alpha is 0.6.
                m_panelAlpha.alpha = 1.0f - m_fTempAlphaDuration / m_fAlphaDuration;
            } 
            else
            {
                m_panelAlpha.alpha = m_fTempAlphaDuration / m_fAlphaDuration;
            }
        }        
    }

    /// <summary>
    /// The int overload fills nParam01, which is used by ePCT_Param; the float overload fills
    /// fParam02, which is used as the ePCT_Delay length in seconds.
    /// </summary>
    public void AddCmd(CommonDef.EPanelCmdType eType, int param = 0)
    {
        PanelCmd cmd = new PanelCmd();
        cmd.eType = eType;
        cmd.nParam01 = param;
        cmd.eState = CommonDef.EPanelCmdState.ePCS_None;
        m_listCmd.Add(cmd);
    }
    public void AddCmd(CommonDef.EPanelCmdType eType, float param)
    {
        PanelCmd cmd = new PanelCmd();
        cmd.eType = eType;
        cmd.fParam02 = param;
        cmd.eState = CommonDef.EPanelCmdState.ePCS_None;
        m_listCmd.Add(cmd);
    }

	
	public bool IsShow()
	{
		return m_bShow;
	}
	
	/// <summary>
	/// Only one state step happens per call, so even an instant command takes two Runs: one to
	/// execute it and one to remove it.
	/// </summary>
	private void ProcessCmd()
	{
	    m_curCmd = m_listCmd[0];
		switch( m_curCmd.eState )
		{
		case CommonDef.EPanelCmdState.ePCS_None:
			{
				ExecuteCmd();
			}
			break;
		case CommonDef.EPanelCmdState.ePCS_Processing:
			{
				if (m_curCmd.eType == CommonDef.EPanelCmdType.ePCT_Delay)
				{
					m_fCurCmdDelayTime += Time.deltaTime;
					if (m_curCmd.fParam02 <= m_fCurCmdDelayTime)
					{
					    m_curCmd.eState = CommonDef.EPanelCmdState.ePCS_Done;
                        m_fCurCmdDelayTime = 0.0f;
					}
				}
			}
			break;
		case CommonDef.EPanelCmdState.ePCS_Done:
			{
				m_listCmd.RemoveAt(0);
			}
			break;
		}
	}
    private void AddBoxCollider()
    {
        BoxCollider box = this.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(Screen.width, Screen.height, 0);
    }
    private void DelBoxCollider()
    {
        Destroy(this.gameObject.GetComponent<BoxCollider>());
    }

	/// <summary>
	/// Commands that finish at once are marked Done here; the others are marked Processing and
	/// finished later by a callback or the delay timer.
	/// </summary>
	void ExecuteCmd()
	{
		switch( m_curCmd.eType )
		{
			case CommonDef.EPanelCmdType.ePCT_Enable:
			{
                bool bWasActive = this.gameObject.activeSelf;
                if (!bWasActive)
				{
				    // Processing is set before SetActive(true), because activation triggers
				    // OnEnable, which marks the command Done only if it is already Processing.
				    m_curCmd.eState = CommonDef.EPanelCmdState.ePCS_Processing;
					this.gameObject.SetActive(true);
					this.gameObject.SendMessage("OnPanelEnable", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    m_curCmd.eState = CommonDef.EPanelCmdState.ePCS_Done;
                }
                // The popup list entry and the full-screen trigger collider are added only on a
                // real activation; a menu panel's popup position is set on every enable.
                if (m_ePanelType == EPanelType.ePT_Popup && !bWasActive)
                {
					GlobalObj.panelMng.AddPopup(this);
                    AddBoxCollider();
                }
                else if( m_ePanelType == EPanelType.ePT_Menu )
                {
                    GlobalObj.panelMng.SetPopupPos(this, 10 );
                }
			}
			break;
			
			case CommonDef.EPanelCmdType.ePCT_Disable:
			{
                // For popups, the popup entry and collider are removed even if the panel is
                // already inactive.
                if (m_ePanelType == EPanelType.ePT_Popup)
                {
                    GlobalObj.panelMng.DelPopup(this);
                    DelBoxCollider();
               }
                if (this.gameObject.activeSelf)
				{
					m_curCmd.eState = CommonDef.EPanelCmdState.ePCS_Processing;
					this.gameObject.SendMessage("OnPanelDisable", SendMessageOptions.DontRequireReceiver);
					this.gameObject.SetActive(false);
				}
				else
				{
					m_curCmd.eState = CommonDef.EPanelCmdState.ePCS_Done;
				}
			}
			break;
			
			case CommonDef.EPanelCmdType.ePCT_AnimationFadeIn:
			{
				// Without a UIPlayTween the command stays in None, so it is executed again on
				// every Run.
				if (null == m_btnTween)
					return;

				m_curCmd.eState = CommonDef.EPanelCmdState.ePCS_Processing;
				m_btnTween.playDirection = AnimationOrTween.Direction.Forward;
				m_btnTween.tweenGroup = 0;
				m_btnTween.Play(true);
                // The alpha ramp runs next to the tween; OnAnimationEnd sets the final alpha.
                m_fTempAlphaDuration = m_fAlphaDuration;
				m_bFadeIn = true;
			}
			break;
			
			case CommonDef.EPanelCmdType.ePCT_AnimationFadeOut:
			{
				if (null == m_btnTween)
					return;
				
				m_curCmd.eState = CommonDef.EPanelCmdState.ePCS_Processing;
				m_btnTween.playDirection = AnimationOrTween.Direction.Reverse;
				m_btnTween.tweenGroup = 1;
				m_btnTween.Play( false );
                m_fTempAlphaDuration = m_fAlphaDuration;
                m_bFadeIn = false;
            }
			break;
			
			case CommonDef.EPanelCmdType.ePCT_Delay:
			{
				m_curCmd.eState = CommonDef.EPanelCmdState.ePCS_Processing;
			}
			break;
			
			case CommonDef.EPanelCmdType.ePCT_Event:
			    // Event and param commands are marked Done before their handler runs.
			    m_curCmd.eState = CommonDef.EPanelCmdState.ePCS_Done;
			    ExecuteCmd_Event();
			    break;
			case CommonDef.EPanelCmdType.ePCT_Param:
			    m_curCmd.eState = CommonDef.EPanelCmdState.ePCS_Done;
			    ExecuteCmd_Param();
			    break;
		}


	}
	/// <summary>
	/// Marks the head command Done only if it has the same type and is Processing, so unrelated
	/// activations leave the queue untouched.
	/// </summary>
	void UpdateCmd(CommonDef.EPanelCmdType panelCmdType)
	{
		if(null == m_curCmd)
			return;
		if(panelCmdType == m_curCmd.eType)
		{
			if (m_curCmd.eState == CommonDef.EPanelCmdState.ePCS_Processing)
			{
				m_curCmd.eState = CommonDef.EPanelCmdState.ePCS_Done;
			}
		}
	}

	// from unity - called by engine when activated
	protected virtual void OnEnable()
	{
		UpdateCmd(CommonDef.EPanelCmdType.ePCT_Enable);
	}
	// from unity - called by engine when deactivated
	protected virtual void OnDisable()
	{
		UpdateCmd(CommonDef.EPanelCmdType.ePCT_Disable);
	}
    /// <summary>
    /// The tween's play direction decides which fade is finished; the alpha snaps to 1 or 0
    /// regardless of the ramp.
    /// </summary>
    public void OnAnimationEnd()
	{
        if (m_btnTween.playDirection == AnimationOrTween.Direction.Forward)
        {
            m_panelAlpha.alpha = 1.0f;
            UpdateCmd(CommonDef.EPanelCmdType.ePCT_AnimationFadeIn);
        }
        else if (m_btnTween.playDirection == AnimationOrTween.Direction.Reverse)
        {
            m_panelAlpha.alpha = 0.0f;
            UpdateCmd(CommonDef.EPanelCmdType.ePCT_AnimationFadeOut);
        }
	}
	private void ExecuteCmd_Event()
	{
	}	
	private void ExecuteCmd_Param()
	{
		// Passes the int parameter to SendMessageEx, which subclasses can override; the base
		// version does nothing.
		SendMessageEx( m_curCmd.nParam01, 0 );
	}

	virtual public void SendMessageEx( object obj1, object obj2 )
	{
	
	}
}
