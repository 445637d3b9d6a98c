/*
 * Shows a '!' badge while there are quest notices. The count comes from the quest manager whenever
 * the UI enters town state, and each EVENT_QUEST_COMPLETED lowers it by one. Completion does not
 * reload the count, so it is a local tally until the next town-state event.
 */
using UnityEngine;

public class NoticeQuestCnt : MonoBehaviour
{
	void Awake()
	{
		SwEventManager.instance.AddListener("EVENT_UISTATE", new SwEvent_dg<object>(OnUIState));
		SwEventManager.instance.AddListener("EVENT_QUEST_COMPLETED", new SwEvent_dg<object>(OnQuestCompleted));
	}

	void Start()
	{
		m_countObj = ResourceManager.instance.Load<GameObject>("UI/Prefabs/NoticeCountLbl");
		m_countObj = GameObject.Instantiate(m_countObj) as GameObject;
		m_countObj.transform.parent = gameObject.transform;
		m_countObj.transform.localPosition = new Vector3(10f, 10f, 0f);
		m_countObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}

	void OnUIState(object state)
	{
		// 타운 상태에서만
		if (CommonDef.EScriptUIState.eSUS_Town == (CommonDef.EScriptUIState)state)
		{			
			// Other UI states leave the count and the badge unchanged.
			m_nNoticeCnt = GlobalObj.questMng.GetNoticeCnt();			
			if (0 < m_nNoticeCnt)
			{
				m_countObj.GetComponent<NoticeCountLbl>().SetNotification(true);
			}
			else
			{
				m_countObj.GetComponent<NoticeCountLbl>().SetNotification(false);
			}
		}
	}

	void OnQuestCompleted(object obj)
	{
		// Example: 2 becomes 1 and the badge stays; 1 becomes 0 and the badge hides. Further
		// events push the count below zero, and the badge stays hidden.
		m_nNoticeCnt--;
		if(0 < m_nNoticeCnt)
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
}
