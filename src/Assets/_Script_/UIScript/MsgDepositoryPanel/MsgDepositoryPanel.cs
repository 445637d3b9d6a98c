/*
 * Starts a repeating 30 second timer in Awake. On each tick, if the lobby scene is loaded and
 * login is complete, it fires message list requests for the eT_Friend and eT_Etc tabs, then
 * schedules the next tick. Opening the panel fires the last message ID update for the total count.
 */
using UnityEngine;

public class MsgDepositoryPanel : Panel
{
	[SerializeField]
	private MsgDepositoryPanelTabList m_tabList = null;

	private bool m_bPass = false;

	protected override void Awake()
	{
		base.Awake();
		SwEventManager.instance.AddListener("TIMER_REQUEST_MSG", OnTimerRequestMsgList);
		SwEventManager.instance.FireEventDelay(30.0f, "TIMER_REQUEST_MSG", 0);
	}

	protected override void Start()
	{
		base.Start();
		m_tabList.Init();
	}

	protected override void OnEnable()
	{
		base.OnEnable();
	}
	
	protected override void OnPanelEnable()
	{
		base.OnPanelEnable();
		SwEventManager.instance.FireEvent(false, "EVENT_UPDATE_LASTMSGID", NoticeMsgCnt.EType.eT_Total);
	}

	private void OnTimerRequestMsgList(object obj)
	{
		if(Application.loadedLevelName == "RockManLobby" && GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed))
		{
			SwEventManager.instance.FireEvent(false, "EVENT_REQUEST_MSGLIST", MsgDepositoryPanelTab.EType.eT_Friend);
			SwEventManager.instance.FireEvent(false, "EVENT_REQUEST_MSGLIST", MsgDepositoryPanelTab.EType.eT_Etc);
		}
		SwEventManager.instance.FireEventDelay(30.0f, "TIMER_REQUEST_MSG", 0);
	}
}
