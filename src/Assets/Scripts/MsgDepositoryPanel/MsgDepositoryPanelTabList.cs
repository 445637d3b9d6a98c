/*
 * Builds two message tabs, Friend then Etc, with one message list for each, and switches the
 * visible list when a tab is clicked. Init must be called explicitly. Tab buttons go into
 * m_listCtrl's grid, while each list object is moved under this object's parent. Friend starts
 * active through UIToggle.startsActive and is recorded in m_tab. OnClickTabBtn activates the list
 * whose tab matches and deactivates the others. Activating a list triggers its OnEnable server
 * request.
 */
using UnityEngine;
using System.Collections.Generic;

public class MsgDepositoryPanelTabList : MonoBehaviour
{
	public void Init()
	{
		m_listCtrl.Init(this.gameObject, m_gridObj);

		GameObject obj = null;
		GameObject msgObj = null;	
		MsgDepositoryPanelTab tab = null;
		
		obj = (GameObject)Instantiate(m_itemPfb);
		// The tab is initialized before its list, because the list keeps a reference to this tab.
		obj.GetComponent<MsgDepositoryPanelTab>().Init(MsgDepositoryPanelTab.EType.eT_Friend, GlobalObj.GetLocalizeString("#UI_MSGDEPOSITORYPANEL_TAB_1"), OnClickTabBtn);

		tab = obj.GetComponent<MsgDepositoryPanelTab>();
		obj.GetComponent<UIToggle>().startsActive = true;
		m_tab = tab;

		msgObj = (GameObject)Instantiate(m_listPfb);
		msgObj.GetComponent<MsgDepositoryPanelMsgList>().Init(tab);
		AddList(msgObj.GetComponent<MsgDepositoryPanelMsgList>());

		m_listCtrl.AddItem(obj);

		obj = (GameObject)Instantiate(m_itemPfb);
		obj.GetComponent<MsgDepositoryPanelTab>().Init(MsgDepositoryPanelTab.EType.eT_Etc, GlobalObj.GetLocalizeString("#UI_MSGDEPOSITORYPANEL_TAB_2"), OnClickTabBtn);

		tab = obj.GetComponent<MsgDepositoryPanelTab>();

		msgObj = (GameObject)Instantiate(m_listPfb);
		msgObj.GetComponent<MsgDepositoryPanelMsgList>().Init(tab);
		AddList(msgObj.GetComponent<MsgDepositoryPanelMsgList>());
		m_listCtrl.AddItem(obj);
		
		m_listCtrl.Reposition();
	}

	public void AddList(MsgDepositoryPanelMsgList list)
	{
		// Lists sit beside the tab strip under the same parent, reset to zero position, unit scale
		// and no rotation.
		list.gameObject.transform.parent = this.gameObject.transform.parent;
		list.gameObject.transform.localPosition = Vector3.zero;
		list.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		list.gameObject.transform.localEulerAngles = Vector3.zero;

		m_listMsgList.Add(list);
	}

	public void OnClickTabBtn(MsgDepositoryPanelTab tab)
	{
		m_tab = tab;
		for(int i = 0; i < m_listMsgList.Count; i++)
		{
			// Each tab has exactly one list, so exactly one list ends up active.
			if(m_listMsgList[i].IsTab(tab))
			{
				m_listMsgList[i].gameObject.SetActive(true);
			}
			else
			{
				m_listMsgList[i].gameObject.SetActive(false);
			}
		}
	}

	XF_ListControl m_listCtrl = new XF_ListControl();
	public GameObject m_gridObj;
	public GameObject m_itemPfb;

	public GameObject m_listPfb;
	List<MsgDepositoryPanelMsgList> m_listMsgList = new List<MsgDepositoryPanelMsgList>();
	MsgDepositoryPanelTab m_tab = null;
}
