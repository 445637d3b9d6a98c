/*
 * One row of a friend list, set up by one of three Init overloads: game friends, recommended users
 * or Kakao friends. The friend type decides which buttons and sections are visible. The row keeps
 * a FriendGameInfo that drives the robot sprite, the mission and star labels, the heart cooldown
 * on the send button, and a 12-hour usage gauge counted from the friend's last use time. Start
 * hands this row to each button's FriendPanelItemBtn so clicks can read its IDs. Kakao profile
 * pictures come from the profile cache, or on a miss are loaded and applied in the first Update
 * after the load callback.
 */
using UnityEngine;
using System;

public class FriendPanelItem : MonoBehaviour
{
    public UILabel m_nameLbl;
    public UIImageButton m_inviteBtn;
    public UIImageButton m_sendCoinBtn;
    public UIImageButton m_infoBtn;
    public UIImageButton m_delBtn;

    public UIImageButton m_inviteGameBtn;

    public UISprite m_robotSpr;

    public GameObject m_missionObj;
    public UILabel m_missionLbl;
    public UILabel m_starLbl;

    public UITexture m_profileTex;

    public GameObject m_useGage;
    public GameObject m_goSpr;
    public UILabel m_useTimeLbl;
    public UISprite m_useTimeGageSpr;

    public CommonDef.EFriendType m_eFriendType;

    public long m_lUserID;
    public long m_lKakaoID;

    /// <summary>
    /// Always true here, so the send-heart button shows for the Kakao and game friend types.
    /// </summary>
    bool m_bInviteMsg = true;

    /// <summary>
    /// Raised by the load callback and consumed by Update, which is where the texture is assigned.
    /// </summary>
    bool m_bProfileImage;

    /// <summary>
    /// Set by SetUseGage to the friend's use time plus 12 hours (43200 s); Update counts down to
    /// it.
    /// </summary>
    DateTime m_nextDateTime;
    TimeSpan m_timeSpan;

    /// <summary>
    /// The game-friend Init copies fields into this object, so edits such as OnSendHeart leave the
    /// source GameFriendInfo as it was. SetGameInfo instead replaces it with the object it is
    /// given.
    /// </summary>
    FriendGameInfo m_friendGameInfo = new FriendGameInfo();


    void Start()
    {
        m_inviteBtn.gameObject.GetComponent<FriendPanelItemBtn>().m_friendPanelItem = this;
        m_sendCoinBtn.gameObject.GetComponent<FriendPanelItemBtn>().m_friendPanelItem = this;
        m_infoBtn.gameObject.GetComponent<FriendPanelItemBtn>().m_friendPanelItem = this;
        m_delBtn.gameObject.GetComponent<FriendPanelItemBtn>().m_friendPanelItem = this;
        m_inviteGameBtn.gameObject.GetComponent<FriendPanelItemBtn>().m_friendPanelItem = this;

        m_goSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Rechecks the heart cooldown on every re-enable so the remaining time reflects the current
    /// clock.
    /// </summary>
    void OnEnable()
    {
        if (m_sendCoinBtn.gameObject.activeSelf)
        {
            this.CheckHeartCoolTime();
        }
    }

    /// <summary>
    /// Example: a heart sent 20 hours ago leaves 86400 - 72000 = 14400 s of an 86400 s cooldown on
    /// the button, and the delete button stays hidden. After 24 hours the delete button is shown.
    /// </summary>
    void CheckHeartCoolTime()
    {
        TimeSpan timeSpan = GlobalObj.GetLocalTime().Subtract(m_friendGameInfo.m_dtHeartTime);

        if ( timeSpan.TotalHours < 24.0d)
        {
            m_sendCoinBtn.GetComponent<FriendPanelItemBtn>().SetCoolTime(86400.0f, 86400.0f - (float)timeSpan.TotalSeconds);
            m_delBtn.gameObject.SetActive(false);
        }
        else
        {
            m_delBtn.gameObject.SetActive(true);
        }
    }

    public void OnSendHeart()
    {
        // Stamps the local time in this row's copy, which restarts the full 24-hour cooldown.
        m_friendGameInfo.m_dtHeartTime = GlobalObj.GetLocalTime();

        this.CheckHeartCoolTime();
    }

    public void Init(CommonDef.EFriendType eType, GameFriendInfo info)
    {
        m_eFriendType = eType;
        m_lUserID = info.m_lUserID;

        m_nameLbl.text = info.m_sName;

        // A cleared mission of 0 is displayed as mission 101.
        if (info.m_nClearMission == 0)
        {
            m_missionLbl.text = GlobalObj.scriptMng.GetMissionToFullString(101);
        }
        else
        {
            m_missionLbl.text = GlobalObj.scriptMng.GetMissionToFullString(info.m_nClearMission);
        }
        // The "#" format prints an empty string for zero stars.
        m_starLbl.text = info.m_nStar.ToString("#");

        m_friendGameInfo.m_lUserID = info.m_lUserID;
        m_friendGameInfo.m_sName = info.m_sName;
        m_friendGameInfo.m_nClearMission = info.m_nClearMission;
        m_friendGameInfo.m_nStar = info.m_nStar;
        m_friendGameInfo.m_nRobotType = info.m_nRobotType;
        m_friendGameInfo.m_nMemoryCardType = info.m_nMemoryCardType;
        m_friendGameInfo.m_nMemoryCardLevel = info.m_nMemoryCardLevel;
        m_friendGameInfo.m_dtUseTime = info.m_dtUseTime;
        m_friendGameInfo.m_dtHeartTime = info.m_dtHeartTime;

        // InitState must follow the copy above, because SetRobot, SetMission and SetUseGage read
        // m_friendGameInfo.
        this.InitState(eType);

        m_profileTex.enabled = false;

        this.CheckHeartCoolTime();
    }

    public void Init(CommonDef.EFriendType eType, FindFriendInfo info)
    {
        m_eFriendType = eType;
        m_lUserID = info.m_lUserID;
        m_nameLbl.text = info.m_sName;

        // InitState then calls SetMission, which rewrites both labels from m_friendGameInfo and
        // hides the mission section.
        m_missionLbl.text = string.Empty;
        m_starLbl.text = string.Empty;

        this.InitState(eType);

        m_profileTex.enabled = false;
    }

    public void Init(CommonDef.EFriendType eType, KakaoFriendInfo info)
    {
        m_eFriendType = eType;
        // m_lUserID is not set here, so on a fresh row it stays 0 and InitState hides the info
        // button until SetGameInfo supplies a nonzero ID.
        m_lKakaoID = info.m_lKakaoID;
        m_nameLbl.text = info.m_sName;

        m_missionLbl.text = string.Empty;
        m_starLbl.text = string.Empty;

        this.InitState(eType);

        // A cache hit shows the picture at once. A miss hides the texture and starts an
        // asynchronous load keyed by the Kakao ID.
        m_profileTex.mainTexture = GlobalObj.profileMng.Get(m_lKakaoID);

        if (null == m_profileTex.mainTexture)
        {
            m_profileTex.enabled = false;
            m_bProfileImage = false;

            GlobalObj.profileLoader.LoadImage(m_lKakaoID, info.m_sProfileUrl, this.OnLoadProfileImageCompleted);
        }
        else
        {
            m_profileTex.enabled = true;
        }
    }

    /// <summary>
    /// Only raises the flag; Update fetches the now-cached texture and enables it.
    /// </summary>
    void OnLoadProfileImageCompleted()
    {
        m_bProfileImage = true;
    }

    /// <summary>
    /// Turns the robot, mission and gauge sections on whatever the row's type. The info button
    /// follows whether the incoming user ID is nonzero.
    /// </summary>
    public void SetGameInfo(FriendGameInfo info)
    {
        m_friendGameInfo = info;

        m_lUserID = info.m_lUserID;
        this.SetRobot(true);
        this.SetMission(true);
        this.SetUseGage(true);

        if(m_lUserID != 0)
        {
            m_infoBtn.gameObject.SetActive(true );
        }
        else
        {
            m_infoBtn.gameObject.SetActive(false );
        }
    }

    void Update()
    {
        // The countdown runs only while the gauge is visible and the go sprite is hidden. m_goSpr
        // is hidden only in Start, so once the wait ends the countdown stops for the life of this
        // row.
        if (m_useGage.activeSelf && !m_goSpr.gameObject.activeSelf)
        {
            if (0 > m_nextDateTime.CompareTo(GlobalObj.GetLocalTime()))
            {
                m_goSpr.gameObject.SetActive(true);
                m_useTimeLbl.gameObject.SetActive(false);
                m_useTimeGageSpr.fillAmount = 1.0f;
            }
            else
            {
                m_timeSpan = m_nextDateTime.Subtract(GlobalObj.GetLocalTime());

                // Example: 5 h 3 m 7 s left shows "05:03:07", and the fill is 1 - 18187 / 43200 ≈
                // 0.58, growing toward full as the wait ends.
                m_useTimeLbl.text = m_timeSpan.Hours.ToString("#00:") + m_timeSpan.Minutes.ToString("#00:") + m_timeSpan.Seconds.ToString("#00");
                m_useTimeGageSpr.fillAmount = 1.0f - (float)(m_timeSpan.TotalSeconds / 43200.0d);
            }
        }

        if (m_bProfileImage)
        {
            m_bProfileImage = false;

            m_profileTex.mainTexture = GlobalObj.profileMng.Get(m_lKakaoID);

            m_profileTex.enabled = true;
        }
    }

    /// <summary>
    /// Sets the buttons and sections for each type; an unlisted type leaves their previous states.
    /// Only find rows get the invite button, only invite-Kakao rows get the game-invite button, and
    /// among these types only game rows start with delete shown.
    /// </summary>
    void InitState(CommonDef.EFriendType eType)
    {
        switch (eType)
        {
            case CommonDef.EFriendType.eFT_Kakao:
                {
                    m_inviteBtn.gameObject.SetActive(false );
                    m_sendCoinBtn.gameObject.SetActive(m_bInviteMsg);
                    m_infoBtn.gameObject.SetActive(true );
                    m_delBtn.gameObject.SetActive(false );
                    m_inviteGameBtn.gameObject.SetActive(false);

                    this.SetRobot(true);
                    this.SetMission(false);
                    this.SetUseGage(true);
                }
                break;
            case CommonDef.EFriendType.eFT_InviteKakao:
                {
                    m_inviteBtn.gameObject.SetActive(false );
                    m_sendCoinBtn.gameObject.SetActive(false );
                    m_infoBtn.gameObject.SetActive(false );
                    m_delBtn.gameObject.SetActive(false );
                    m_inviteGameBtn.gameObject.SetActive(true);

                    this.SetRobot(false);
                    this.SetMission(false);
                    this.SetUseGage(false);
                }
                break;
            case CommonDef.EFriendType.eFT_Game:
                {
                    m_inviteBtn.gameObject.SetActive(false );
                    m_sendCoinBtn.gameObject.SetActive(m_bInviteMsg);
                    m_infoBtn.gameObject.SetActive(true );
                    m_delBtn.gameObject.SetActive(true);
                    m_inviteGameBtn.gameObject.SetActive(false);

                    this.SetRobot(true);
                    this.SetMission(true);
                    this.SetUseGage(true);
                }
                break;
            case CommonDef.EFriendType.eFT_Find:
                {
                    m_inviteBtn.gameObject.SetActive(true);
                    m_sendCoinBtn.gameObject.SetActive(false );
                    m_infoBtn.gameObject.SetActive(true );
                    m_delBtn.gameObject.SetActive(false );
                    m_inviteGameBtn.gameObject.SetActive(false);

                    this.SetRobot(false);
                    this.SetMission(false);
                    this.SetUseGage(false);
                }
                break;
        }

        // A row without a game user ID has nothing for the info request to look up, so its info
        // button is hidden whatever the type.
        if(m_lUserID == 0)
        {
            m_infoBtn.gameObject.SetActive(false );
        }
    }

    /// <summary>
    /// state only toggles visibility; the target time is recomputed from the current info each
    /// call.
    /// </summary>
    void SetUseGage(bool state)
    {
        m_useGage.SetActive(state);

        m_nextDateTime = m_friendGameInfo.m_dtUseTime.AddSeconds(43200.0d);
    }

    void SetMission(bool state)
    {
        m_missionObj.SetActive(state);

        // Same mission-101 fallback as Init, applied to whatever info the row now holds.
        m_missionLbl.text = GlobalObj.scriptMng.GetMissionToFullString(m_friendGameInfo.m_nClearMission == 0 ? 101 : m_friendGameInfo.m_nClearMission);
        m_starLbl.text = m_friendGameInfo.m_nStar.ToString("#");
    }

    void SetRobot(bool state)
    {
        m_robotSpr.gameObject.SetActive(true);
        // The robot type is formatted into the sprite name; for example, type 3 gives "Friend03".
        m_robotSpr.spriteName = m_friendGameInfo.m_nRobotType.ToString("Friend0#");
    }
}
