/*
 * Shows a '!' badge while a robot can be released, following the boolean carried by
 * EVENT_NOTIFY_ABLE_TO_RELEASE_ROBOT.
 */
using UnityEngine;

public class NoticeRobotCnt : MonoBehaviour
{
	void Awake()
	{
		SwEventManager.instance.AddListener("EVENT_NOTIFY_ABLE_TO_RELEASE_ROBOT", new SwEvent_dg<object>(OnReleaseRobot));
	}

	void Start()
	{
		m_countObj = ResourceManager.instance.Load<GameObject>("UI/Prefabs/NoticeCountLbl");
		m_countObj = GameObject.Instantiate(m_countObj) as GameObject;
		m_countObj.transform.parent = gameObject.transform;
		m_countObj.transform.localPosition = new Vector3(20f, 20f, 0f);
		m_countObj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		// The badge starts hidden right after it is created.
		OnReleaseRobot(false);
	}

	void OnReleaseRobot(object obj)
	{
		// obj must be a boxed bool. Any other value throws InvalidCastException.
		m_countObj.GetComponent<NoticeCountLbl>().SetNotification((bool)obj);
	}

	GameObject m_countObj;
	int m_nNoticeCnt;
}
