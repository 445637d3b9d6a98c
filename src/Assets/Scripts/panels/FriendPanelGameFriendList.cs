/*
 * Shows the player's game friends from GlobalObj.gameFriendList and keeps each friend's game info
 * current. On enable the list is rebuilt from the cache, unless a friend-list request was flagged;
 * in that case the list is requested from the server instead. While logged in, it asks the server
 * every 60 seconds for the game info of the shown users, in batches of up to 10 IDs. Replies are
 * applied by matching user IDs to rows. Rows far outside the view box are deactivated each frame,
 * using the same rule as the recommended list.
 */
using UnityEngine;

public class FriendPanelGameFriendList : MonoBehaviour
{
    public GameObject m_ItemPfb;
    public GameObject m_GridObj;

    private XF_ListControl m_listCtrl = new XF_ListControl();

    private int nItemHeight = 68;     // item height;
    private int nMargin = 355;
    private int nShowBoxHeight = 355;
    
    /// <summary>
    /// Set by EVENT_REQUEST_GAMEFRIENDLIST; it makes the next OnEnable request the list from the
    /// server instead of rebuilding from the cache.
    /// </summary>
    bool m_bRequest;
    /// <summary>
    /// Time.time of the last game-info request. It starts at 0, so the first periodic request fires
    /// once Time.time reaches 60.
    /// </summary>
    float m_fReqUnityTimeSecond;

    void Awake()
    {
        m_listCtrl.Init(this.gameObject, m_GridObj);

        SwEventManager.instance.AddListener("EVENT_ADD_FRIEND", new SwEvent_void(OnAddFriend));
        SwEventManager.instance.AddListener("EVENT_UPDATE_FRIENDGAMEINFO", new SwEvent_dg<object>(UpdateFriendGameInfo));
        SwEventManager.instance.AddListener("EVENT_NOTIFY_UPDATE_GAMEFRIENDLIST", new SwEvent_void(UpdateGameFriendList));
        SwEventManager.instance.AddListener("EVENT_REQUEST_FRIENDGAMEINFO", new SwEvent_void(OnRequestGameInfo));
        SwEventManager.instance.AddListener("EVENT_REQUEST_GAMEFRIENDLIST", new SwEvent_void(OnRequestGameFriendList));
    }

    void OnEnable()
    {
        if (m_bRequest)
        {
            OnAddFriend();
        }
        else
        {
            Refresh();
        }
    }

    void OnRequestGameFriendList()
    {
        m_bRequest = true;
    }

    void OnAddFriend()
    {
        // Requests the whole friend list and clears the pending flag, so an added friend triggers
        // a full re-fetch rather than a patch of the cached list.
        GlobalObj.networkBridge.send_CG_FRIEND_LIST();
        m_bRequest = false;
    }

    void Update()
    {
        if (!GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed))
            return;

        // Example: with the last request at 100 s, the next one fires on the first logged-in frame
        // at or after 160 s.
        if (60.0f <= Time.time - m_fReqUnityTimeSecond)
        {
            RequestGameInfo();
        }

        HideItem();
    }

    void HideItem()
    {
        for (int i = 0; i < m_listCtrl.Count; i++)
        {
            if (this.gameObject.transform.localPosition.y - i * nItemHeight > nMargin || this.gameObject.transform.localPosition.y + nShowBoxHeight - i * nItemHeight < -nMargin)
            {
                m_listCtrl.GetInfo(i).SetActive(false);
            }
            else
            {
                m_listCtrl.GetInfo(i).SetActive(true);
            }
        }
    }


    void Refresh()
    {
        GameObject obj = null;
        GameFriendInfo info = null;

        // Every existing row is removed, then one new row is created per cached game friend, in
        // list order.
        m_listCtrl.RemoveAll();

        for (int i = 0; i < GlobalObj.gameFriendList.m_list.Count; ++i)
        {
            info = GlobalObj.gameFriendList.m_list[i];
            obj = (GameObject)GameObject.Instantiate(m_ItemPfb);
            obj.GetComponent<FriendPanelItem>().Init(CommonDef.EFriendType.eFT_Game, info);
            m_listCtrl.AddItem(obj);
        }

        m_listCtrl.RecalulateLayout();
    }

    /// <summary>
    /// IDs go out in groups of 10 through one reused array. For 23 rows, sends happen after the
    /// 10th and 20th rows and once more after the loop.
    /// </summary>
    public void RequestGameInfo()
    {
        FriendPanelItem item = null;
        long[] users = new long[10];
        int count = 0;

        for (int i = 0; i < m_listCtrl.Count; i++)
        {
            item = m_listCtrl.GetInfo(i).GetComponent<FriendPanelItem>();
            users[count++] = item.m_lUserID;

            if (10 <= count)
            {
                count = 0;
                GlobalObj.networkBridge.send_CG_USER_UPDATE(CommonDef.EUserIDType.eUT_Game, users);
            }
        }

        if (0 < count)
        {
            GlobalObj.networkBridge.send_CG_USER_UPDATE(CommonDef.EUserIDType.eUT_Game, users);
        }

        // The 60-second timer restarts even when there were no rows to send.
        m_fReqUnityTimeSecond = Time.time;
    }

    /// <summary>
    /// Same batching as RequestGameInfo, but it reads the cached friend list instead of the shown
    /// rows, so it works before any rows exist.
    /// </summary>
    void OnRequestGameInfo()
    {
        GameFriendInfo item = null;
        long[] users = new long[10];
        int count = 0;

        for (int i = 0; i < GlobalObj.gameFriendList.m_list.Count; i++)
        {
            item = GlobalObj.gameFriendList.m_list[i];
            users[count++] = item.m_lUserID;

            if (10 <= count)
            {
                count = 0;
                GlobalObj.networkBridge.send_CG_USER_UPDATE(CommonDef.EUserIDType.eUT_Game, users);
            }
        }

        if (0 < count)
        {
            GlobalObj.networkBridge.send_CG_USER_UPDATE(CommonDef.EUserIDType.eUT_Game, users);
        }

        m_fReqUnityTimeSecond = Time.time;
    }

    public void UpdateGameFriendList()
    {
        if (gameObject.activeSelf)
        {
            Refresh();
        }
        else
        {
            // While inactive, the list is not rebuilt; only the periodic request is pushed back by
            // resetting its timer. The rows are rebuilt on the next OnEnable.
            m_fReqUnityTimeSecond = Time.time;
        }
    }


    public void UpdateFriendGameInfo(object obj)
    {
        // obj must be a FriendGameInfo[]. Each info updates only the first row with its user ID,
        // and infos that match no row are ignored.
        FriendGameInfo[] infos = (FriendGameInfo[])obj;
        FriendPanelItem item = null;

        for (int i = 0; i < infos.Length; i++)
        {
            for (int j = 0; j < m_listCtrl.Count; j++)
            {
                item = m_listCtrl.GetInfo(j).GetComponent<FriendPanelItem>();

                if (item.m_lUserID == infos[i].m_lUserID)
                {
                    item.SetGameInfo(infos[i]);
                    break;
                }
            }
        }
    }
}
