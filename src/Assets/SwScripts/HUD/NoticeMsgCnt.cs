/*
 * A message badge with one of three scopes, chosen by m_eType. The Total badge shows '!' when any
 * message in GlobalObj.msgList has an ID above the last-seen ID. That ID is loaded at login and,
 * while the message depository panel is shown, raised to the highest ID present and saved. Friend
 * and Etc badges instead show how many messages map to their tab, whatever the last-seen ID.
 * Counts are redone at login, on EVENT_UPDATE_MSGLIST, and on EVENT_UPDATE_LASTMSGID for a
 * matching scope.
 */
using UnityEngine;
using System;

public class NoticeMsgCnt : MonoBehaviour
{
	public enum EType
	{
		eT_Total		= 0,
		eT_Friend		= 1,		
		eT_Etc			= 2,
	}

	void Awake()
	{
		SwEventManager.instance.AddListener("EVENT_LOGIN_COMPLETED", new SwEvent_void(OnLoginCompleted));
		SwEventManager.instance.AddListener("EVENT_UPDATE_LASTMSGID", new SwEvent_dg<object>(OnUpdateLastMsgID));
		SwEventManager.instance.AddListener("EVENT_UPDATE_MSGLIST", new SwEvent_void(OnUpdateNoticeCnt));		
	}

	void OnLoginCompleted()
	{
		string lastMsgID = ResourceManager.instance.LoadString("PLAYERPREFS_LAST_MSG_ID");
		if (null == lastMsgID || string.Empty == lastMsgID)
		{
			m_lLastMsgID =  0;
		}
		else
		{
			m_lLastMsgID = Convert.ToInt64(lastMsgID);			
		}
		OnUpdateNoticeCnt();
	}

	void OnUpdateLastMsgID(object tabType)
	{		
		// Recounts only when the event's value equals this badge's EType.
		if (m_eType == (EType)tabType)
		{
			OnUpdateNoticeCnt();
		}
	}

	void SaveMsgID()
	{
		// Saves only when the list is non-empty. The ID keeps the maximum, so it never goes down.
		// Example: last 10 with IDs 9 and 12 saves 12.
		if (0 < GlobalObj.msgList.Count())
		{
			for (int i = 0; i < GlobalObj.msgList.m_list.Count; i++)
			{
				if (m_lLastMsgID < GlobalObj.msgList.m_list[i].m_lID)
				{
					m_lLastMsgID = GlobalObj.msgList.m_list[i].m_lID;
				}
			}
			ResourceManager.instance.SaveString("PLAYERPREFS_LAST_MSG_ID",m_lLastMsgID.ToString());
		}
	}

	void Start()
	{
		m_countObj = ResourceManager.instance.Load<GameObject>("UI/Prefabs/NoticeCountLbl");
		m_countObj = GameObject.Instantiate(m_countObj) as GameObject;
		m_countObj.transform.parent = gameObject.transform;

		// The Total badge sits at (10,10) and tab badges at (25,10).
		if (EType.eT_Total == m_eType)
		{
			m_countObj.transform.localPosition = new Vector3(10f, 10f, 0f);
		}
		else
		{
			m_countObj.transform.localPosition = new Vector3(25f, 10f, 0f);
		}
		m_countObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);		
	}

	void OnUpdateNoticeCnt()
	{
		m_nNoticeCnt = 0;
		
		if(m_eType == EType.eT_Total)
		{
			// While the depository panel is shown, every current message is marked seen first, so
			// the check below then finds no newer one.
			if (GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_MsgDepository))
			{
				SaveMsgID();
			}
			
			foreach (MsgInfo info in GlobalObj.msgList.m_list)
			{
				if (m_lLastMsgID < info.m_lID)
				{
					// Stops at the first newer message. One is enough to show '!'.
					m_countObj.GetComponent<NoticeCountLbl>().SetNotification(true);
					return;
				}
			}
			m_countObj.GetComponent<NoticeCountLbl>().SetNotification(false);
			return;
		}
		else if(m_eType == EType.eT_Friend)
		{
			foreach (MsgInfo info in GlobalObj.msgList.m_list)
			{		
				if (MsgDepositoryPanelTab.GetTabType((CommonDef.MEMO_TYPE)info.m_nType) != MsgDepositoryPanelTab.EType.eT_Friend)
				{
					continue;
				}
				m_nNoticeCnt++;
			}

			// Example: three friend-type messages show "3". Zero hides the badge.
			m_countObj.GetComponent<NoticeCountLbl>().SetValue(m_nNoticeCnt);
		}
		else if(m_eType == EType.eT_Etc)
		{
			foreach (MsgInfo info in GlobalObj.msgList.m_list)
			{		
				if (MsgDepositoryPanelTab.GetTabType((CommonDef.MEMO_TYPE)info.m_nType) != MsgDepositoryPanelTab.EType.eT_Etc)
				{
					continue;
				}
				m_nNoticeCnt++;
			}

			m_countObj.GetComponent<NoticeCountLbl>().SetValue(m_nNoticeCnt);
		}
	}

	public EType m_eType;
	GameObject m_countObj;
	int m_nNoticeCnt;
	long m_lLastMsgID;
}
