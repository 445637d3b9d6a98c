/*
 * Shows the messages of one tab, given by Init, out of the shared GlobalObj.msgList, and keeps its
 * items in step with that list. Once login is complete, enabling the list removes this tab's
 * messages from the shared list and asks the server for them again. Each EVENT_UPDATE_MSGLIST
 * makes Refresh compare the shown items with the shared list by message ID, deleting stale items
 * and creating new ones. Init must run before the object is enabled, because m_tab is used
 * everywhere.
 */
using UnityEngine;
using System.Collections.Generic;

public class MsgDepositoryPanelMsgList : MonoBehaviour
{
	public void Init(MsgDepositoryPanelTab tab)
	{
		m_tab = tab;
	}

	public bool IsTab(MsgDepositoryPanelTab tab)
	{
		return m_tab == tab;
	}

	void Awake()
	{ 
		SwEventManager.instance.AddListener("EVENT_UPDATE_MSGLIST", new SwEvent_void(OnUpdateMsgList));
		SwEventManager.instance.AddListener("EVENT_REQUEST_MSGLIST", new SwEvent_dg<object>(OnRequestMsgList));

		m_listCtrl.Init(this.gameObject, m_gridObj);
	}

	void OnEnable()
	{
		// Before login completes nothing is requested, and m_bPass is left as it was.
		if (false == GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed))
		{
			return;
		}

		RequestMsgList();

		m_bPass = true;
	}

	void OnRequestMsgList(object obj)
	{
		// Requests only when the event names this list's tab and no enable-time request is pending
		// to be skipped.
		if (m_bPass == false && m_tab.GetTabType() == (MsgDepositoryPanelTab.EType)obj)
		{
			RequestMsgList();
		}

		// Reset in every case, so only the first request event after an enable is ignored.
		m_bPass = false;
	}

	void RequestMsgList()
	{
		// 해당 메시지 리스트 삭제
		List<MsgInfo> listMsgInfo = new List<MsgInfo>();
		// Matches are collected first and removed afterwards, because changing the list during its
		// foreach would throw InvalidOperationException.
		foreach (MsgInfo msgInfo in GlobalObj.msgList.m_list)
		{
			if (m_tab.GetTabType() == MsgDepositoryPanelTab.GetTabType((CommonDef.MEMO_TYPE)msgInfo.m_nType))
			{
				listMsgInfo.Add(msgInfo);
			}
		}
		
		foreach (MsgInfo msgInfo in listMsgInfo)
		{
			GlobalObj.msgList.m_list.Remove(msgInfo);
		}
	
		// 메시지 요청

		if (true == GlobalObj.networkBridge.send_CG_MEMO_LIST((int)m_tab.GetTabType()))
		{
			// Set only when the send call reports success.
			m_fLastUpdateTime = Time.time;
		}
	}

	void Refresh()
	{
		GameObject obj = null;
		MsgDepositoryPanelMsgItem item = null;
		MsgInfo info = null;		
		bool bCheck = false;

		// Check Remove Item		
		List<GameObject> listItemForRemove = new List<GameObject>();
		// Removal pass: an item stays only if a shared message of this tab has the same m_lID. For
		// example, shown IDs {5,7} against shared {7,9} marks 5 for removal.
		for (int loop = 0; loop < m_listCtrl.Count; loop++)
		{
			obj = m_listCtrl.GetInfo(loop);
			item = obj.GetComponent<MsgDepositoryPanelMsgItem>();
			
			for (int loop2 = 0; loop2 < GlobalObj.msgList.Count(); loop2++)
			{				
				info = GlobalObj.msgList.GetInfo(loop2);
				
				if (m_tab.GetTabType() != MsgDepositoryPanelTab.GetTabType((CommonDef.MEMO_TYPE)info.m_nType))
				{
					continue;
				}

				if (info.m_lID == item.m_msgInfo.m_lID)
				{
					bCheck = true;
					break;
				}
			}
			
			if (false == bCheck)
			{
				listItemForRemove.Add(obj);
			}

			bCheck = false;
		}

		// Deletion happens after the scan, so the control's indexes do not shift while it is being
		// read.
		for (int loop = 0; loop < listItemForRemove.Count; loop++)
		{
			m_listCtrl.DelItem(listItemForRemove[loop]);
		}
		

		// Check Add Item
		for (int loop = 0; loop < GlobalObj.msgList.Count(); loop++)
		{
			// Add pass: continuing the example, 7 is already shown and 9 gets a new item, leaving
			// {7,9}.
			info = GlobalObj.msgList.GetInfo(loop);
			
			if (m_tab.GetTabType() != MsgDepositoryPanelTab.GetTabType((CommonDef.MEMO_TYPE)info.m_nType))
			{
				continue;
			}
			
			for (int loop2 = 0; loop2 < m_listCtrl.Count; loop2++)
			{			
				item = m_listCtrl.GetInfo(loop2).GetComponent<MsgDepositoryPanelMsgItem>();
				if (info.m_lID == item.m_msgInfo.m_lID)
				{
					bCheck = true;					
					break;;
				}
			}
			
			if (false == bCheck)
			{
				obj = (GameObject)Instantiate(m_itemPfb);
				obj.GetComponent<MsgDepositoryPanelMsgItem>().Init(info);
				m_listCtrl.AddItem(obj);
			}
			else
			{
				// Cleared here for the next message, because the new-item branch never set it.
				bCheck = false;
			}
		}
		
		m_listCtrl.Reposition();

		// If this list's tab toggle is off, the list hides itself after refreshing, so only the
		// selected tab's list stays visible.
		if (false == m_tab.gameObject.GetComponent<UIToggle>().value)
		{
			gameObject.SetActive(false);
		}
	}


	public void UpdateMsgList()
	{
		// An inactive list ignores updates and catches up through its OnEnable request.
		if (this.gameObject.activeSelf)
		{
			Refresh();
		}
	}

	public void OnUpdateMsgList()
	{
		UpdateMsgList();
	}

	public GameObject m_gridObj;
	public GameObject m_itemPfb;

	MsgDepositoryPanelTab m_tab;
	XF_ListControl m_listCtrl = new XF_ListControl();

	private float m_fLastUpdateTime;
	/// <summary>
	/// True right after an enable-time request, so the next EVENT_REQUEST_MSGLIST is skipped
	/// instead of sending a second request.
	/// </summary>
	private bool m_bPass = false;
}
