/*
 * Builds the mission tabs and pairs each with a mission list. Init makes one tab per mission whose
 * ID is a multiple of 100 and gives it an instantiated list parented under the panel. It then
 * appends one locked tab and selects the first tab. OnClickTabBtn is called at start and by every
 * tab click. It turns the tab on, records it on the panel, and shows only the list bound to that
 * tab by setting panel alphas. SelectCurMissionTab picks a tab from nCurMission / 100.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void MissionPanelTabList_OnClickTabBtn(MissionPanelMissionTab tab);

public class MissionPanelTabList : MonoBehaviour
{
	public GameObject m_GridObj = null;
	public GameObject m_ItemPfb = null;
	public GameObject m_missionListPfb = null;

	private MissionPanel m_missionPanel = null;
	
	private XF_ListControl m_listCtrl = new XF_ListControl();
	private List<MissionPanelMissionList> m_listMissionList = new List<MissionPanelMissionList>();
	private List<MissionPanelMissionListEx> m_listMissionListEx = new List<MissionPanelMissionListEx>();

	public void Init(MissionPanel panel)
	{
		m_missionPanel = panel;
		m_listCtrl.Init(gameObject, m_GridObj);
		
		GameObject tabObj = null;
		GameObject missionListObj = null;
		ScriptMissionInfo info = null;
		for(int i = 0; i < GlobalObj.scriptMng.m_listMissionInfo.Count; i++)
		{
			info = GlobalObj.scriptMng.m_listMissionInfo[i];

			// Only IDs divisible by 100 start a tab; for example, 100 and 200 do but 101 does not.
			if(0 != info.m_nID % 100)
			{
				continue;
			}

			tabObj = (GameObject)Instantiate(m_ItemPfb);
			tabObj.GetComponent<MissionPanelMissionTab>().Init(info, false, OnClickTabBtn);

			//미션리스트 생성
			missionListObj = (GameObject)Instantiate(m_missionListPfb);

			// The prefab may carry either list component, and each kind goes into its own list. A
			// prefab with neither still gets a tab.
			if(null != missionListObj.GetComponent<MissionPanelMissionList>())
			{
				AddList(missionListObj.GetComponent<MissionPanelMissionList>());
				missionListObj.GetComponent<MissionPanelMissionList>().Init(m_missionPanel, tabObj.GetComponent<MissionPanelMissionTab>());
			}
			else if(null != missionListObj.GetComponent<MissionPanelMissionListEx>())
			{
				AddList(missionListObj.GetComponent<MissionPanelMissionListEx>());
				missionListObj.GetComponent<MissionPanelMissionListEx>().Init(m_missionPanel, tabObj.GetComponent<MissionPanelMissionTab>());
			}

			m_listCtrl.AddItem(tabObj);
		}//end of for



		// The last tab uses an empty mission info and is locked, so it shows the lock sprite and
		// takes no clicks.
		tabObj = (GameObject)Instantiate(m_ItemPfb);
		tabObj.GetComponent<MissionPanelMissionTab>().Init(new ScriptMissionInfo(), true, OnClickTabBtn);
		m_listCtrl.AddItem(tabObj);

		// Index 0 is the first mission tab when any mission ID is a multiple of 100; otherwise it
		// is the locked tab.
		OnClickTabBtn(m_listCtrl.GetInfo(0).GetComponent<MissionPanelMissionTab>());//최초에 첫번째 항목이 선택되게 한다.

	}

	void OnEnable()
	{		
		if(0 != m_listCtrl.Count)
		{
			m_listCtrl.Reposition();//창을 열었을때 마지막에 열려 있던 탭으로 돌아가게된다.
		}
	}

	public void AddList(MissionPanelMissionList list)
	{
		list.gameObject.transform.parent = m_missionPanel.gameObject.transform;
		list.gameObject.transform.LookAt(m_missionPanel.gameObject.transform);		
		list.gameObject.transform.localPosition = new Vector3(0, -75, 0);
		list.gameObject.transform.localScale = new Vector3(1, 1, 1);
		list.gameObject.transform.localRotation = new Quaternion(0, 0, 0, 0);

		m_listMissionList.Add(list);
	}
	public void AddList(MissionPanelMissionListEx list)
	{
		list.gameObject.transform.parent = m_missionPanel.gameObject.transform;
		list.gameObject.transform.LookAt(m_missionPanel.gameObject.transform);		
		list.gameObject.transform.localPosition = new Vector3(0, -75, 0);
		list.gameObject.transform.localScale = new Vector3(1, 1, 1);
		list.gameObject.transform.localRotation = new Quaternion(0, 0, 0, 0);

		m_listMissionListEx.Add(list);
	}

	public void OnClickTabBtn(MissionPanelMissionTab tab)
	{
		if(null == m_missionPanel)
		{
			return;
		}

		tab.gameObject.GetComponent<UIToggle>().value = true;
		m_missionPanel.m_tab = tab;

		// When plain lists exist, only they are searched; the Ex lists are used only when there
		// are no plain lists.
		if(0 < m_listMissionList.Count)
		{
			for(int i = 0; i < m_listMissionList.Count; i++)
			{
				if(m_listMissionList[i].IsTab(tab))
				{
					m_listMissionList[i].GetComponent<UIPanel>().alpha = 1;
					m_listMissionList[i].CheckMission();
				}
				else
				{
					m_listMissionList[i].GetComponent<UIPanel>().alpha = 0;
				}
			}
		}
		else if(0 < m_listMissionListEx.Count)
		{
			for(int i = 0; i < m_listMissionListEx.Count; i++)
			{
				if(m_listMissionListEx[i].IsTab(tab))
				{
					m_listMissionListEx[i].GetComponent<UIPanel>().alpha = 1;
					m_listMissionListEx[i].CheckMission();
				}
				else
				{
					m_listMissionListEx[i].GetComponent<UIPanel>().alpha = 0;
				}
			}
		}
	}

	public void SelectCurMissionTab()
	{
		// Maps nCurMission / 100 to a tab index; for example, 215 gives 2 and selects index 1. Any
		// other quotient leaves the selection as it was.
		if(1 == GlobalObj.myInfo.nCurMission / 100)
		{
			OnClickTabBtn(m_listCtrl.GetInfo(0).GetComponent<MissionPanelMissionTab>());
		}
		else if(2 == GlobalObj.myInfo.nCurMission / 100)
		{
			OnClickTabBtn(m_listCtrl.GetInfo(1).GetComponent<MissionPanelMissionTab>());
		}
		else if(3 == GlobalObj.myInfo.nCurMission / 100)
		{
			OnClickTabBtn(m_listCtrl.GetInfo(2).GetComponent<MissionPanelMissionTab>());
		}
	}
}
