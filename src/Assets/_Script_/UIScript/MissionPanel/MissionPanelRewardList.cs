/*
 * Builds a mission's reward card row from the first two reward card IDs, with one instantiated
 * item per card.
 */
using UnityEngine;

public class MissionPanelRewardList : MonoBehaviour
{
	public GameObject m_itemPfb = null;
	void Awake()
	{

	}

	public void Init(ScriptMissionInfo missionInfo)
	{
		GameObject obj = null;
		ScriptMemoryCardInfo cardInfo = null;
		for(int i = 0; i < missionInfo.m_listRewardCard.Count && i < 2; i++)
		{
			cardInfo = GlobalObj.scriptMng.GetMemoryCardInfo(missionInfo.m_listRewardCard[i]);
			if(null == cardInfo)
			{
				continue;
			}

			obj = (GameObject)Instantiate(m_itemPfb);
			obj.GetComponent<MemoryCardPanelMemoryCard>().Init(cardInfo);
			
			obj.transform.parent = gameObject.transform;
			// Position comes from the list index i, so if the first card is skipped the second
			// still sits at x = 65.
			obj.transform.localPosition = new Vector3(i*65, 0, 0);
			obj.transform.localScale = new Vector3(1, 1, 1);
			obj.transform.localRotation = new Quaternion(0, 0, 0, 0);
		}
	}
}
