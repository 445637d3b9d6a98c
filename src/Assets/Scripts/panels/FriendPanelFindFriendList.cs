/*
 * Builds the recommended-friend list from GlobalObj.findFriendList, reconciling existing rows
 * instead of rebuilding them. After login, each enable either applies a pending refresh or asks
 * the server for a new recommend list. Find-list notifications refresh at once when this object is
 * active; otherwise they set a flag for the next enable. Refresh drops rows whose user is no
 * longer recommended. It then adds rows for recommended users who are not the local player, not
 * already game friends and not already shown. Each frame, rows scrolled far outside the view box
 * are deactivated.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendPanelFindFriendList : MonoBehaviour {

    public GameObject m_ItemPfb;
    public GameObject m_GridObj;

    private XF_ListControl m_listCtrl = new XF_ListControl();

    /// <summary>
    /// Row spacing and view-box size in local units; only HideItem reads them.
    /// </summary>
    private int nItemHeight = 68;     // item height;
    private int nMargin = 355;
    private int nShowBoxHeight = 355;
    
    /// <summary>
    /// Set when the find list changed while this object was inactive, so the next OnEnable rebuilds
    /// from cached data instead of asking the server.
    /// </summary>
    bool m_bRefresh;

    void Awake()
    {
        // A game-friend list change also refreshes, because game friends are skipped when rows are
        // added.
        SwEventManager.instance.AddListener("EVENT_NOTIFY_UPDATE_GAMEFRIENDLIST", new SwEvent_void(OnUpdateGameFriendList));
        GlobalObj.findFriendList.AddNotifyObj(UpdateFindFriendList);
        m_listCtrl.Init(this.gameObject, m_GridObj);
    }


    void OnEnable()
    {
        if (!GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed))
            return;

        if (m_bRefresh)
        {
            this.Refresh();
        }
        else
        {
            GlobalObj.networkBridge.send_CG_RECOMMEND_LIST();
        }
    }

    void OnUpdateGameFriendList()
    {
        this.Refresh();
    }

    void Refresh()
    {
        GameObject list = null;
        FindFriendInfo finfo = null;
        GameFriendInfo ginfo = null;
        bool bFind = false;

        List<GameObject> removeItemList = new List<GameObject>();

        // Phase one collects rows whose user ID is missing from the find list. Deletion waits
        // until after the scan so indices into m_listCtrl stay valid during iteration.
        for (int i = 0; i < m_listCtrl.Count; ++i)
        {
            list = m_listCtrl.GetInfo(i);
            bFind = false;

            for (int j = 0; j < GlobalObj.findFriendList.Count(); ++j)
            {
                finfo = GlobalObj.findFriendList.GetInfo(j);

                if (list.GetComponent<FriendPanelItem>().m_lUserID == finfo.m_lUserID)
                {
                    bFind = true;
                    break;
                }
            }

            if (!bFind)
            {
                removeItemList.Add(list);
            }
        }

        for (int i = 0; i < removeItemList.Count; i++)
        {
            m_listCtrl.DelItem(removeItemList[i]);
        }

        // Phase two adds the missing rows. HasFriendInList rescans every row, so the cost grows
        // with the product of both list sizes.
        for (int i = 0; i < GlobalObj.findFriendList.Count(); ++i)
        {
            finfo = GlobalObj.findFriendList.GetInfo(i);

            if (GlobalObj.myInfo.lUserID == finfo.m_lUserID)
                continue;

            if( GlobalObj.gameFriendList.Contains(finfo.m_lUserID) )
                continue;

            if (HasFriendInList(finfo.m_lUserID)) 
                continue;
            
            list = (GameObject)GameObject.Instantiate(m_ItemPfb);
            list.GetComponent<FriendPanelItem>().Init(CommonDef.EFriendType.eFT_Find, finfo);
            m_listCtrl.AddItem(list);
        }

        // The layout is recalculated once, after all removals and additions.
        m_listCtrl.RecalulateLayout();

        m_bRefresh = false;
    }

    bool HasFriendInList(long userID)
    {
        GameObject list = null;

        for (int i = 0; i < m_listCtrl.Count; ++i)
        {
            list = m_listCtrl.GetInfo(i);

            if (list.GetComponent<FriendPanelItem>().m_lUserID == userID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// activeSelf reads only this object's own flag, so an active row under an inactive parent
    /// still refreshes immediately.
    /// </summary>
    void UpdateFindFriendList()
    {
        if (this.gameObject.activeSelf)
        {
            this.Refresh();
        }
        else
        {
            m_bRefresh = true;
        }
    }

    void Update()
    {
        HideItem();
    }

    void HideItem()
    {
        for (int i = 0; i < m_listCtrl.Count; i++)
        {
            // Example with y = 0: row 10 gives 355 - 680 = -325, so it is shown; row 11 gives 355
            // - 748 = -393 < -355, so it is hidden. With y = 500, row 2 gives 364 > 355 and is
            // hidden, while row 3 gives 296 and is shown.
            if (this.gameObject.transform.localPosition.y - i * nItemHeight > nMargin || this.gameObject.transform.localPosition.y + nShowBoxHeight - i * nItemHeight < -nMargin )
            {
                m_listCtrl.GetInfo(i).SetActive(false);
            }
            else
            {
                m_listCtrl.GetInfo(i).SetActive(true);
            }
        }
    }
}
