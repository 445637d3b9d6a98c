/*
 * Rebuilds the ready panel's friend rows from GlobalObj.friendGameInfoList each time Init is
 * called, clearing earlier rows first. A friend is listed only if it has a memory card and its
 * m_dtUseTime lies more than 12 hours before the local time. Listed friends are matched by
 * m_lKakaoID, or by m_lUserID when that id is 0, against the corresponding friend list; friends
 * with no match are skipped.
 */
using UnityEngine;

public class ReadyPanelFriendList : MonoBehaviour
{
    public ReadyPanel       m_readyPanel;

    public GameObject       m_ItemPfb = null;
    public GameObject       m_ListObj = null;
    public GameObject       m_GridObj = null;

    private XF_ListControl  m_listCtrl = new XF_ListControl();

    private void Awake()
    {
        m_listCtrl.Init(m_ListObj, m_GridObj);
    }

    public void Init()
    {
        FriendGameInfo gameInfo;
        m_listCtrl.RemoveAll();

        for (int i = 0; i < GlobalObj.friendGameInfoList.m_list.Count; ++i)
        {
            gameInfo = GlobalObj.friendGameInfoList.m_list[i];
            if ( gameInfo.m_nMemoryCardType == 0 )
                continue;

            // Example: a card used at 08:00 gives 20:00, so the friend is skipped up to and
            // including 20:00 and listed only after it.
            var useTime = gameInfo.m_dtUseTime.AddSeconds(12.0f * 60.0f * 60.0f);
            if(0 > useTime.CompareTo(GlobalObj.GetLocalTime()))
            {
                if (0 != gameInfo.m_lKakaoID)
                    AddKakaoFriend(gameInfo);
                else
                    AddGameFriend(gameInfo);
            }
        }

        m_listCtrl.Reposition();
    }

    private void AddKakaoFriend(FriendGameInfo gameInfo)
    {
        GameObject friendObj = null;

        for (int i = 0; i < GlobalObj.kakaoFriendList.m_list.Count; ++i )
        {
            if (gameInfo.m_lKakaoID == GlobalObj.kakaoFriendList.m_list[i].m_lKakaoID)
            {
                friendObj = (GameObject)Instantiate(m_ItemPfb);
                friendObj.GetComponent<ReadyPanelFriend>().Init(m_readyPanel, GlobalObj.kakaoFriendList.m_list[i], gameInfo);
                m_listCtrl.AddItem(friendObj);

                // Stops at the first match, so each game info entry adds at most one row.
                return;
            }
        }
    }

    private void AddGameFriend(FriendGameInfo gameInfo)
    {
        GameObject friendObj = null;

        for (int i = 0; i < GlobalObj.gameFriendList.m_list.Count; ++i)
        {
            if (gameInfo.m_lUserID == GlobalObj.gameFriendList.m_list[i].m_lUserID)
            {
                friendObj = (GameObject)Instantiate(m_ItemPfb);
                friendObj.GetComponent<ReadyPanelFriend>().Init(m_readyPanel, gameInfo);
                m_listCtrl.AddItem(friendObj);

                return;
            }
        }
    }
}
