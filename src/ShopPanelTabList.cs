/*
 * Builds the shop's four tabs and their lists once, pairs each tab with a list parented under
 * m_panel, and shows only the list of the selected tab. Init returns early when lists already
 * exist, so repeated EVENT_APPLYASSETBUNDLE calls don't add more. ClickTab selects by index by
 * sending the tab an OnClick message, which ends in OnClickTabBtn.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPanelTabList : MonoBehaviour
{
    public GameObject m_panel;

    public GameObject m_gridObj;
    public GameObject m_tabPfb;
    public GameObject m_listPfb;

    /// <summary>
    /// Tab whose list is shown; OnClickTabBtn ignores clicks on it.
    /// </summary>
    ShopPanelTab m_selectedTab;

    // Tab 리스트
    XF_ListControl m_listCtrl = new XF_ListControl ();

    // 리스트 정보
    List<ShopPanelList> m_listShopList = new List<ShopPanelList>();

    public void Init()
    {
        if(0 < m_listShopList.Count)
        {
            return;
        }

        m_listCtrl.Init(gameObject, m_gridObj);

        GameObject tab = null;
        GameObject list = null;       
        
        tab = (GameObject)GameObject.Instantiate (m_tabPfb);
        tab.GetComponent<ShopPanelTab>().Init(ShopPanelTab.ETabType.eTT_MemoryCard, OnClickTabBtn);
        // Only the first tab starts toggled on, which matches the selection made at the end of
        // Init.
        tab.GetComponent<UIToggle>().startsActive = true;
        m_listCtrl.AddItem (tab);

        list = (GameObject)GameObject.Instantiate (m_listPfb);
        list.GetComponent<ShopPanelList>().Init(tab.GetComponent<ShopPanelTab>());
        AddList(list.GetComponent<ShopPanelList>());

        tab = (GameObject)GameObject.Instantiate (m_tabPfb);
        tab.GetComponent<ShopPanelTab>().Init(ShopPanelTab.ETabType.eTT_R, OnClickTabBtn);
        m_listCtrl.AddItem (tab);

        list = (GameObject)GameObject.Instantiate (m_listPfb);
        list.GetComponent<ShopPanelList>().Init(tab.GetComponent<ShopPanelTab>());
        AddList(list.GetComponent<ShopPanelList>());

        tab = (GameObject)GameObject.Instantiate (m_tabPfb);
        tab.GetComponent<ShopPanelTab>().Init(ShopPanelTab.ETabType.eTT_ECan, OnClickTabBtn);
        m_listCtrl.AddItem (tab);

        list = (GameObject)GameObject.Instantiate (m_listPfb);
        list.GetComponent<ShopPanelList>().Init(tab.GetComponent<ShopPanelTab>());
        AddList(list.GetComponent<ShopPanelList>());

        tab = (GameObject)GameObject.Instantiate (m_tabPfb);
        tab.GetComponent<ShopPanelTab>().Init(ShopPanelTab.ETabType.eTT_LCell, OnClickTabBtn);
        m_listCtrl.AddItem (tab);

        list = (GameObject)GameObject.Instantiate (m_listPfb);
        list.GetComponent<ShopPanelList>().Init(tab.GetComponent<ShopPanelTab>());
        AddList(list.GetComponent<ShopPanelList>());


        // Selects the first tab, so only the memory card list stays active.
        OnClickTabBtn(m_listCtrl.GetInfo(0).GetComponent<ShopPanelTab>());
    }
	
    void OnEnable()
    {
        // Repositions the tab grid each time this object is enabled, once tabs exist.
        if(0 != m_listCtrl.Count)
        {
            m_listCtrl.Reposition();
        }
    }
    
    public void AddList(ShopPanelList list)
    {
        // Each list is parented to m_panel and placed 75 units below its origin at unit scale.
        list.gameObject.transform.parent = m_panel.transform;
        list.gameObject.transform.LookAt (m_panel.transform);
        list.gameObject.transform.localPosition = new Vector3 (0.0f, -75.0f, 0.0f);
        list.gameObject.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
        list.gameObject.transform.localRotation = new Quaternion (0.0f, 0.0f, 0.0f, 0.0f);

        m_listShopList.Add (list);
    }

    public void OnClickTabBtn (ShopPanelTab tab)
    {
        // 자신일 경우 return
        if(m_selectedTab == tab)
        {
            return;
        }

        // 새로이 선택되었을 경우 처리
        m_selectedTab = tab;

        // Only the list whose IsTab matches is activated; every other list is deactivated.
        for(int i = 0; i < m_listShopList.Count; ++i)
        {
            if(true == m_listShopList[i].IsTab(tab))
            {
                m_listShopList[i].gameObject.SetActive(true);
            }
            else
            {
                m_listShopList[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// tab must be 0 to 3, an index into the lists in creation order: memory card, R, ECan, LCell.
    /// </summary>
    public void ClickTab(int tab)
    {
        m_listShopList[tab].m_tab.SendMessage("OnClick",SendMessageOptions.DontRequireReceiver);
    }
}
