/*
 * Shows a '!' badge when the memory card list holds cards with IDs above a stored last-seen ID.
 * The ID is loaded at login. When the memory shop panel is disabled, the newest ID in the list is
 * saved as last seen, which clears the badge. EVENT_NEWMEMORYCARD triggers a recount. The badge
 * object is created in Start, so recounting expects Start to have run.
 */
using UnityEngine;
using System;

public class NoticeMemoryCardCnt : MonoBehaviour
{
	void Awake()
	{
		SwEventManager.instance.AddListener("EVENT_LOGIN_COMPLETED", new SwEvent_void(OnLoginCompleted));
		SwEventManager.instance.AddListener("EVENT_PANELDISABLE", new SwEvent_dg<object>(OnUpdateLastMemoryCardID));
		SwEventManager.instance.AddListener("EVENT_NEWMEMORYCARD", new SwEvent_void(OnUpdateNoticeCnt));
	}

	void Start()
	{
		// The badge prefab is loaded, instantiated and made a child at (20,20).
		m_countObj = ResourceManager.instance.Load<GameObject>("UI/Prefabs/NoticeCountLbl");
		m_countObj = GameObject.Instantiate(m_countObj) as GameObject;
		m_countObj.transform.parent = gameObject.transform;
		m_countObj.transform.localPosition = new Vector3(20f, 20f, 0f);
		m_countObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);				
	}

	void OnLoginCompleted()
	{
		string lastMsgID = ResourceManager.instance.LoadString("PLAYERPREFS_LAST_MEMORYCARD_ID");
		// A missing or empty stored value gives 0, so every card with a positive ID counts as new.
		if (null == lastMsgID || string.Empty == lastMsgID)
		{
			m_lLastMemoryCardID =  0;
		}
		else
		{
			// Convert.ToInt64 throws FormatException on non-numeric text.
			m_lLastMemoryCardID = Convert.ToInt64(lastMsgID);			
		}
		OnUpdateNoticeCnt();
	}

	void OnUpdateLastMemoryCardID(object obj)
	{		
		// obj carries the ID of the disabled panel. Only the memory shop updates the last-seen ID.
		if ((int)obj != (int)CommonDef.EPanelID.ePID_MemoryShop)
		{
			return;
		}
		// An empty list leaves the stored ID unchanged.
		if (0 < GlobalObj.memoryCardList.Count)
		{
			m_lLastMemoryCardID = GlobalObj.memoryCardList.GetLastID();			
			ResourceManager.instance.SaveString("PLAYERPREFS_LAST_MEMORYCARD_ID",m_lLastMemoryCardID.ToString());
			OnUpdateNoticeCnt();			
		}
	}

	void OnUpdateNoticeCnt()
	{
		m_nNoticeCnt = 0;
		for (int i=0; i< GlobalObj.memoryCardList.Count; i++)
		{
			// Example: last ID 10 and cards 8, 11, 12 give a count of 2, so the badge shows. Only
			// whether the count is above zero is displayed.
			if(m_lLastMemoryCardID < GlobalObj.memoryCardList.GetInfo(i).lID)
			{
				m_nNoticeCnt++;
			}
		}
		if (0 < m_nNoticeCnt)
		{
			m_countObj.GetComponent<NoticeCountLbl>().SetNotification(true);
		}
		else
		{
			m_countObj.GetComponent<NoticeCountLbl>().SetNotification(false);
		}
	}

	GameObject m_countObj;
	int m_nNoticeCnt;
	long m_lLastMemoryCardID;
}
