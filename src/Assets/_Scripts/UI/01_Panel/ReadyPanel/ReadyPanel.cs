/*
 * Pre-mission panel that reloads its friend list on every enable and keeps at most one friend
 * selected, swapping the join and release button looks; closing returns to the mission panel.
 */
using UnityEngine;

public class ReadyPanel : Panel
{
    public ReadyPanelFriendList m_friendList;

    private ReadyPanelFriend m_selectedFriend;

    protected override void OnPanelEnable()
    {
        base.OnPanelEnable();

        m_friendList.Init();
        // Clears any start friend picked during an earlier visit.
        GlobalObj.uiShareInfo.m_startFriend = null;
    }

    public void ClickFriend(ReadyPanelFriend friend)
    {
        if (null != m_selectedFriend)
        {
            m_selectedFriend.SetJoinBtn();
        }

        // A second click on the already selected friend clears the selection.
        if (m_selectedFriend == friend)
        {
            m_selectedFriend = null;
            friend.SetJoinBtn();
        }
        else
        {
            m_selectedFriend = friend;
            m_selectedFriend.SetReleaseBtn();
        }
    }

    void OnClick_CloseBtn()
    {
        GlobalObj.panelMng.ShowInHomeState(CommonDef.EPanelID.ePID_Mission);
    }
}
