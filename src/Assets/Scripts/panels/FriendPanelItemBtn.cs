/*
 * Click handler for one button on a friend row. Its m_eBtnType picks the action, and the owning
 * FriendPanelItem, assigned in the item's Start, supplies the user and Kakao IDs. The info button
 * requests user info directly. The other actions ask for confirmation in a yes/no dialog and do
 * the work in its callback: sending a heart, inviting a recommended user, inviting a Kakao friend
 * to the game, or deleting a game friend. Sending a heart or a friend invite starts a cooldown
 * that disables the button's collider and drains a fill sprite until the cooldown expires.
 */
using UnityEngine;
using System;

public class FriendPanelItemBtn : MonoBehaviour
{
    public enum EBtnType
    {
        /// <summary>
        /// Values start at 1 and are consecutive.
        /// </summary>
        eBT_Info = 1,
        eBT_SendHeart,
        eBT_InviteFriend,
        eBT_InviteGame,
        eBT_DelFriend,
    }
    public EBtnType m_eBtnType = EBtnType.eBT_Info;

    public FriendPanelItem m_friendPanelItem;

    [SerializeField]
    private UISprite m_coolTimeSpr;
    /// <summary>
    /// Time.time when the current cooldown started; 0 means no cooldown is running.
    /// </summary>
    private float m_fCoolTime;
    private float m_fDelay;
    private float m_fMaxDelay;

    void Awake()
    {
        // Buttons without a cooldown sprite skip this, and SetCoolTime ignores them.
        if (null != m_coolTimeSpr)
        {
            m_coolTimeSpr.fillAmount = 0.0f;
        }
    }

    void OnClick()
    {
        GlobalObj.TouchDelay();

        switch (m_eBtnType)
        {
            case EBtnType.eBT_Info:
                {
                    GlobalObj.networkBridge.send_CG_USER_INFO(m_friendPanelItem.m_lUserID);
                    // The Kakao ID is stored after the info request is sent.
                    GlobalObj.friendInfo.lKakaoID = m_friendPanelItem.m_lKakaoID;
                }
                break;
            case EBtnType.eBT_SendHeart:
                {
                    GlobalObj.infoDlgMng.ShowDialog( "#UI_MSGDEPO_MSG_ASK_SEND_HEART",
                                                    InfoDlgPanel.EBtnStyle.eST_YesNo, null,
                                                    OnSendHeart, null);
                }
                break;
            case EBtnType.eBT_InviteFriend:
                {
                    // If the user is already a game friend, an error is shown and the recommend
                    // list is re-requested; no invite is sent.
                    if (CheckFriendList())
                    {
                        GlobalObj.infoDlgMng.ShowDialog("#UI_INFODLG_MSG_ERROR_ALREADY_FRIEND", InfoDlgPanel.EBtnStyle.eST_YesNo);
                        GlobalObj.networkBridge.send_CG_RECOMMEND_LIST();
                    }
                    else
                    {
                        GlobalObj.infoDlgMng.ShowDialog("#UI_MSGDEPO_MSG_ASK_INVITE_FRIEND", InfoDlgPanel.EBtnStyle.eST_YesNo, null, OnInviteFriend, null);
                    }
                }
                break;
            case EBtnType.eBT_InviteGame:
                {
                    GlobalObj.infoDlgMng.ShowDialog(string.Format(GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_ASK_INVITE_GAME"), m_friendPanelItem.m_nameLbl.text),
                                                    InfoDlgPanel.EBtnStyle.eST_YesNo, null,
                                                    OnInviteGame, null);
                }
                break;
            case EBtnType.eBT_DelFriend:
                {
                    GlobalObj.infoDlgMng.ShowDialog("#UI_MSGDEPO_MSG_ASK_DEL_FRIEND",
                                                    InfoDlgPanel.EBtnStyle.eST_YesNo, null,
                                                    OnDelFriend, null);
                }
                break;
        }
    }


    /// <summary>
    /// Linear scan of the cached game-friend list by the row's user ID.
    /// </summary>
    bool CheckFriendList()
    {
        GameFriendInfo _GameFriend = null;

        for (int i = 0; i < GlobalObj.gameFriendList.m_list.Count; ++i)
        {
            _GameFriend = GlobalObj.gameFriendList.m_list[i];

            if (m_friendPanelItem.m_lUserID == _GameFriend.m_lUserID)
            {
                return true;
            }
        }

        return false;
    }


    void OnSendHeart()
    {
        GlobalObj.TouchDelay();
        // The Kakao message is requested first, whatever the memo result.
        GlobalObj.platformBridge.ReqKakaoSendMessageForAppFriend(m_friendPanelItem.m_lKakaoID);

        // A game friend gets the memo with the game ID type and a heart stamp in gameFriendList.
        // Anyone else gets it with the Kakao ID type and a stamp in friendGameInfoList.
        if( GlobalObj.gameFriendList.Contains(m_friendPanelItem.m_lUserID) )
        {
            if (GlobalObj.networkBridge.send_CG_SEND_MEMO(CommonDef.MEMO_TYPE.MT_SEND_POINT, CommonDef.EUserIDType.eUT_Game, m_friendPanelItem.m_lUserID, string.Empty, string.Empty))
            {
                GameFriendInfo info = GlobalObj.gameFriendList.Find(m_friendPanelItem.m_lUserID);

                if (null != info)
                {
                    info.m_dtHeartTime = GlobalObj.GetLocalTime();
                }
            }
        }
        else
        {
            if (GlobalObj.networkBridge.send_CG_SEND_MEMO(CommonDef.MEMO_TYPE.MT_SEND_POINT, CommonDef.EUserIDType.eUT_Kakao, m_friendPanelItem.m_lUserID, string.Empty, string.Empty))
            {
                FriendGameInfo info = GlobalObj.friendGameInfoList.Find(m_friendPanelItem.m_lUserID);

                if (null != info)
                {
                    info.m_dtHeartTime = GlobalObj.GetLocalTime();
                }
            }
        }

        // The row's own cooldown restarts whether or not the memo send succeeded.
        m_friendPanelItem.OnSendHeart();
    }

    void OnInviteFriend()
    {
        GlobalObj.TouchDelay();
        GlobalObj.networkBridge.send_CG_SEND_MEMO(CommonDef.MEMO_TYPE.MT_REQ_FRIEND, CommonDef.EUserIDType.eUT_Kakao, m_friendPanelItem.m_lUserID, string.Empty, string.Empty);

        // A 10-second cooldown that starts with the fill sprite full.
        this.SetCoolTime(10.0f, 10.0f);
    }

    void OnInviteGame()
    {
        GlobalObj.TouchDelay();
        GlobalObj.platformBridge.ReqKakaoSendMessageForFriend(m_friendPanelItem.m_lKakaoID);
    }

    void OnDelFriend()
    {
        GlobalObj.TouchDelay();
        GlobalObj.networkBridge.send_CG_DEL_FRIEND(CommonDef.EUserIDType.eUT_Game, m_friendPanelItem.m_lUserID);

        // The local list is updated right after the request, without waiting for a reply, and the
        // event makes both friend lists refresh.
        GlobalObj.gameFriendList.DelInfo(m_friendPanelItem.m_lUserID);
        SwEventManager.instance.FireEvent(false, "EVENT_NOTIFY_UPDATE_GAMEFRIENDLIST");
    }

    /// <summary>
    /// remainTime lets a cooldown resume partway. A heart with 4 hours left arrives as maxTime
    /// 86400 and remainTime 14400. This object needs a BoxCollider.
    /// </summary>
    public void SetCoolTime(float maxTime, float remainTime)
    {
        if (null == m_coolTimeSpr)
            return;

        m_fMaxDelay = maxTime;
        m_fDelay = remainTime;
        m_fCoolTime = Time.time;

        gameObject.GetComponent<BoxCollider>().enabled = false;
    }

    void Update()
    {
        if (0.0f < m_fCoolTime)
        {
            if (m_fDelay <= Time.time - m_fCoolTime)
            {
                m_fCoolTime = 0.0f;
                m_coolTimeSpr.fillAmount = 0.0f;
                gameObject.GetComponent<BoxCollider>().enabled = true;
            }
            else
            {
                // The expression reduces to (remaining - elapsed) / max. Example: max 10 s,
                // remaining 10 s, 4 s elapsed gives 0.6; the 4-hour heart case starts at 14400 /
                // 86400 ≈ 0.17.
                m_coolTimeSpr.fillAmount = (m_fMaxDelay - (m_fMaxDelay - m_fDelay) - (Time.time - m_fCoolTime)) / m_fMaxDelay;
            }
        }
    }
}
