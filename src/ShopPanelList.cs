/*
 * Fills the list for one tab. It records its tab and, based on the tab's type, creates one item
 * from the prefab for each entry in the matching price list of the script manager and adds it to
 * the list control. ShopPanelTabList calls IsTab to decide which list is visible.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopPanelList : MonoBehaviour
{
    public GameObject m_gridObj;
    public GameObject m_itemPfb;

    public ShopPanelTab m_tab;
    // List Item 리스트
    XF_ListControl m_listCtrl = new XF_ListControl();


    public void Init(ShopPanelTab tab)
    {
        m_tab = tab;

        // The list control is bound to this object and its grid before any item is added.
        m_listCtrl.Init(gameObject, m_gridObj);
       
        // 아이템 생성 및 정보 저장
        GameObject item = null;
        ScriptShopItemInfo priceInfo = null;

        // eTT_None and any other type leave the list empty.
        switch(tab.m_eTabType)
        {
        case ShopPanelTab.ETabType.eTT_MemoryCard:
            {
                for(int i = 0; i < GlobalObj.scriptMng.m_listMemoryCardPriceInfo.Count; ++i)
                {
                    priceInfo = GlobalObj.scriptMng.m_listMemoryCardPriceInfo[i];

                    item = (GameObject)GameObject.Instantiate(m_itemPfb);

                    // Each item's Init sets its labels, price and buy button from that entry.
                    item.GetComponent<ShopPanelItem>().Init(priceInfo);

                    m_listCtrl.AddItem (item);

                }
            }
            break;
        case ShopPanelTab.ETabType.eTT_R:
            {
                for(int i = 0; i < GlobalObj.scriptMng.m_listRCoinPriceInfo.Count; ++i)
                {
                    priceInfo = GlobalObj.scriptMng.m_listRCoinPriceInfo[i];

                    item = (GameObject)GameObject.Instantiate(m_itemPfb);

                    item.GetComponent<ShopPanelItem>().Init(priceInfo);

                    m_listCtrl.AddItem (item);
                }
            }
            break;
        case ShopPanelTab.ETabType.eTT_ECan:
            {
                for(int i = 0; i < GlobalObj.scriptMng.m_listECanPriceInfo.Count; ++i)
                {
                    priceInfo = GlobalObj.scriptMng.m_listECanPriceInfo[i];

                    item = (GameObject)GameObject.Instantiate(m_itemPfb);

                    item.GetComponent<ShopPanelItem>().Init(priceInfo);

                    m_listCtrl.AddItem (item);
                }
            }
            break;
        case ShopPanelTab.ETabType.eTT_LCell:
            {
                for(int i = 0; i < GlobalObj.scriptMng.m_listLCellPriceInfo.Count; ++i)
                {
                    priceInfo = GlobalObj.scriptMng.m_listLCellPriceInfo[i];

                    item = (GameObject)GameObject.Instantiate(m_itemPfb);

                    item.GetComponent<ShopPanelItem>().Init(priceInfo);

                    m_listCtrl.AddItem (item);
                }
            }
            break;
        }

    }

    public bool IsTab(ShopPanelTab tab)
    {
        // Compares by reference, so only the tab object passed to Init matches.
        return m_tab == tab;
    }

}
