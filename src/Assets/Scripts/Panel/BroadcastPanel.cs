/*
 * Ticker of broadcast messages driven by a three-state machine. Event listeners registered in
 * Awake queue plain text or formatted broadcast info in m_listLog and request the message state.
 * Update applies a requested state on one frame via StartState, which plays the panel tweens. On
 * later frames it runs UpdateState, which moves one queued message every m_fDisplayTimeSecond into
 * a fixed ten-row list through DisplayLog. The roll button toggles an expanded roll-down view, and
 * clicking a row with card info opens the memory card info panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class BroadcastPanel : Panel 
{
	/// <summary>
	/// Normal is collapsed. RecvMsg tweens the panel to y -50 while messages drain, and RollDown
	/// tweens it to y -400 and stays until toggled.
	/// </summary>
	private enum EState
	{
		ES_Normal			= 1,
		ES_RecvMsg			,
		ES_RollDown			,
	}


	private class LogItem
	{
		public string		msg		= string.Empty;
		public BroadcastInfo info = null;
	}


	[SerializeField]
	private GameObject				m_logPanelObj;
	[SerializeField]
	private	GameObject				m_rollBtnObj;
	[SerializeField]
	private	GameObject				m_logGrid;
	[SerializeField]
	private	GameObject				m_logItemPfbObj;

	/// <summary>
	/// Time.time of the last display check; a message is shown once at least m_fDisplayTimeSecond
	/// has passed since then.
	/// </summary>
	private float					m_fStartTime					= 0.0f;

	private	XF_ListControl			m_listInfo						= new XF_ListControl();

	private EState					m_eCurState						= EState.ES_Normal;
	private EState					m_eNextState					= EState.ES_Normal;
	private List< LogItem >			m_listLog						= new List< LogItem >();
	private	float					m_fDisplayTimeSecond			= 2.0f;


	// mono messages functions.
	protected override void Awake()
	{
		base.Awake();

		SwEventManager.instance.AddListener("EVENT_SHOW_BROADCAST", new SwEvent_void(OnRollDown));
		SwEventManager.instance.AddListener("EVENT_INSERT_BROADCAST", new SwEvent_dg<object>(OnInsertMsg));
		SwEventManager.instance.AddListener("EVENT_INSERT_BROADCAST_INFO", new SwEvent_dg<object>(OnInsertInfo));
		SwEventManager.instance.AddListener("EVENT_SHOW_BROADCAST_DETAIL", new SwEvent_dg<object>(OnDetail));
	}

	protected override void Start()
	{
        base.Start();

		m_listInfo.Init(gameObject, m_logGrid);

		GameObject newItem = null;
		// Ten rows are created here, and DisplayLog assumes exactly this count.
		for(int i = 0; i < 10; ++i)
		{
			newItem = (GameObject)GameObject.Instantiate(m_logItemPfbObj);
			m_listInfo.AddItem(newItem);
		}
		m_listInfo.Reposition();
    }

	// inherite functions.
	protected override void OnPanelEnable()
	{
        base.OnPanelEnable();
	}

	protected override void OnPanelDisable()
	{
        base.OnPanelDisable();
	}

	// local functions.
	void OnRollDown()
	{
		m_eNextState = EState.ES_RollDown;
	}

	void OnClick_RollBtn () 
	{
		if(m_eCurState == EState.ES_RollDown)
		{
			m_eNextState = EState.ES_Normal;
		}
		else
		{
			m_eNextState = EState.ES_RollDown;
		}
	}

	void Update ()
	{
		// Nothing moves until login has completed, so messages queued earlier wait in m_listLog.
		if(GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed) == false)
			return;

		// A state change is applied on one frame, and that state's update runs only from the next
		// frame on.
		if(m_eCurState != m_eNextState)
		{
			m_eCurState = m_eNextState;
			StartState();
		}
		else
		{
			UpdateState();
		}
	}

	void StartState()
	{
		switch( m_eCurState )
		{
		case EState.ES_Normal :
			{
				m_logPanelObj.GetComponent<TweenPosition>().from = Vector3.zero;
				m_logPanelObj.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
				m_logPanelObj.GetComponent<UIPlayTween>().Play(true);

				m_rollBtnObj.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Reverse;
				m_rollBtnObj.GetComponent<UIPlayTween>().Play(true);
			}
			break;

		case EState.ES_RecvMsg :
			{
				m_logPanelObj.GetComponent<TweenPosition>().to = new Vector3(0.0f, -50.0f, 0.0f);
				m_logPanelObj.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
				m_logPanelObj.GetComponent<UIPlayTween>().Play(true);
			}
			break;
		case EState.ES_RollDown :
			{
				m_logPanelObj.GetComponent<TweenPosition>().tweenFactor = 0.0f;
				// The roll-down resets the tween and starts from wherever the panel currently is,
				// so it can begin partway through a message slide.
				m_logPanelObj.GetComponent<TweenPosition>().from = m_logPanelObj.transform.localPosition;
				m_logPanelObj.GetComponent<TweenPosition>().to = new Vector3(0.0f, -400.0f, 0.0f);
				m_logPanelObj.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
				m_logPanelObj.GetComponent<UIPlayTween>().Play(true);

				m_rollBtnObj.GetComponent<UIPlayTween>().playDirection = AnimationOrTween.Direction.Forward;
				m_rollBtnObj.GetComponent<UIPlayTween>().Play(true);
			}
			break;
		}
	}

	void UpdateState()
	{
		switch( m_eCurState )
		{
		case EState.ES_RecvMsg :
			{
				// Entering RecvMsg does not reset m_fStartTime, so if the last display was more
				// than 2 seconds ago, the first queued message shows on the next frame.
				if(m_fDisplayTimeSecond <= Time.time - m_fStartTime)
				{
					if( 0 < m_listLog.Count)
					{
						DisplayLog( m_listLog[0] );
						m_listLog.RemoveAt(0);
						m_fStartTime = Time.time;
					}
					else
					{
						// An empty queue after the wait sends the panel back to Normal.
						m_eNextState = EState.ES_Normal;
					}
				}
			}
			break;

		case EState.ES_RollDown :
			{
				if(m_fDisplayTimeSecond <= Time.time - m_fStartTime)
				{
					if( 0 < m_listLog.Count)
					{
						DisplayLog( m_listLog[0] );
						m_listLog.RemoveAt(0);
					}
					// In RollDown the timer restarts even when the queue is empty, and the state
					// never ends by itself.
					m_fStartTime = Time.time;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Scrolls the rows up by one. Each row takes the text and info of the row below it, and the
	/// last row gets the new item. For example, rows A to J plus new item K become B to J then K,
	/// and A is dropped.
	/// </summary>
	void DisplayLog(LogItem logItem)
	{
		GameObject itemInfo = m_listInfo.GetInfo(0);
		GameObject nextInfo = null;
		for(int i = 1; i < 10; ++i)
		{
			nextInfo = m_listInfo.GetInfo(i);
			itemInfo.GetComponent<BroadcastPanelLogItem>().SetText(nextInfo.GetComponent<BroadcastPanelLogItem>().GetText());
			itemInfo.GetComponent<BroadcastPanelLogItem>().SetInfo(nextInfo.GetComponent<BroadcastPanelLogItem>().GetInfo());

			if(i == 9)
			{
				nextInfo.GetComponent<BroadcastPanelLogItem>().SetText(logItem.msg);
				nextInfo.GetComponent<BroadcastPanelLogItem>().SetInfo(logItem.info);
			}
			else
			{
				itemInfo = nextInfo;
			}
		}

		// Outside RollDown this requests RecvMsg, which changes nothing when the panel is already
		// in that state.
		if(m_eCurState != EState.ES_RollDown)
			m_eNextState = EState.ES_RecvMsg;
	}


	void OnInsertInfo(object obj)
	{
		BroadcastInfo info = (BroadcastInfo)obj;
		string msg = string.Empty;
		// Each known type fills its localized template with the nickname and the card name. Other
		// types are dropped without being queued.
		switch( (BroadcastInfo.EType)info.m_nType )
		{
		case BroadcastInfo.EType.eT_Reward :
			msg = string.Format(GlobalObj.GetLocalizeString("#UI_BROADCASTPANEL_MSG_REWARD"), 
			                    info.m_sNickName, 
			                    GlobalObj.scriptMng.GetMemoryCardName(info.m_nMemoryCardType));
			InsertMsg(msg, info);
			break;
		case BroadcastInfo.EType.eT_Combine :
			msg = string.Format(GlobalObj.GetLocalizeString("#UI_BROADCASTPANEL_MSG_CONBINE"), 
			                    info.m_sNickName, 
			                    GlobalObj.scriptMng.GetMemoryCardName(info.m_nMemoryCardType));
			InsertMsg(msg, info);
			break;
		case BroadcastInfo.EType.eT_Ticket :
			msg = string.Format(GlobalObj.GetLocalizeString("#UI_BROADCASTPANEL_MSG_TICKET"),
					            info.m_sNickName,
					            GlobalObj.scriptMng.GetMemoryCardName(info.m_nMemoryCardType));
			InsertMsg(msg, info);
			break;
		default :
			break;
		}
	}

	void OnInsertMsg(object obj)
	{
		InsertMsg((string)obj, null);
	}

	void InsertMsg(string msg, BroadcastInfo info)
	{
		LogItem _item = new LogItem();
		_item.msg = msg;
		_item.info = info;
		m_listLog.Add(_item);

		// Queued messages always wait for the timer, and a RollDown in progress is kept instead of
		// being switched.
		if(m_eCurState != EState.ES_RollDown)
			m_eNextState = EState.ES_RecvMsg;
	}

	void OnDetail(object obj)
	{
		// The payload, which is the card type from a log row, is handed to the card info panel
		// before that panel is shown.
		GlobalObj.panelMng.SendMessage(CommonDef.EPanelID.ePID_MemoryCardInfo, obj, null);
        GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_MemoryCardInfo);
	}
}
