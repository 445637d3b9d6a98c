/*
 * One friend row in the ready panel, showing the name, profile picture and the friend's memory
 * card. Clicks are reported to ReadyPanel, which switches this row between the join and release
 * looks. The selection sprite's active state doubles as the selected flag and decides what goes
 * into uiShareInfo.m_startFriend. When a profile picture is not cached, a load is requested; its
 * callback only sets a flag, and Update then swaps the texture in.
 */
using UnityEngine;

public class ReadyPanelFriend : MonoBehaviour
{
    private ReadyPanel          m_readyPanel;

    public UIImageButton        m_joinBtn;
    public UITexture            m_profileTex;
    public UILabel              m_nameLbl;

    [SerializeField] private MemoryCardPanelMemoryCard m_memoryCard;
    [SerializeField] private UISprite m_selectedSpr;

    private FriendGameInfo      m_gameInfo;
    
    private bool                m_bProfileImage = false;
    private long                m_lKakaoID = 0L;

    private void OnClick_Select()
    {
        // ClickFriend runs first and sets the selection sprite, so the state read next is the
        // state after this click.
        m_readyPanel.ClickFriend(this);

        GlobalObj.uiShareInfo.m_startFriend = m_selectedSpr.gameObject.activeSelf ? m_gameInfo : null;
    }

    public void SetJoinBtn()
    {
        m_selectedSpr.gameObject.SetActive(false);

        // UIImageButton:Sendmessage
        m_joinBtn.normalSprite = "Ready03_Normal";
        m_joinBtn.hoverSprite = "Ready03_Normal";
        m_joinBtn.pressedSprite = "Ready03_Pressed";
        m_joinBtn.disabledSprite = "Ready03_Normal";

        // UpdateImage is sent so the button applies the new sprite names; DontRequireReceiver
        // avoids an error if nothing handles the message.
        m_joinBtn.SendMessage("UpdateImage", SendMessageOptions.DontRequireReceiver);
    }

    public void SetReleaseBtn()
    {
        m_selectedSpr.gameObject.SetActive(true);

        // UIImageButton:Sendmessage
        m_joinBtn.normalSprite = "Ready04_Normal";
        m_joinBtn.hoverSprite = "Ready04_Normal";
        m_joinBtn.pressedSprite = "Ready04_Pressed";
        m_joinBtn.disabledSprite = "Ready04_Normal";

        m_joinBtn.SendMessage("UpdateImage", SendMessageOptions.DontRequireReceiver);
    }

    public void Init(ReadyPanel readyPanel, KakaoFriendInfo kakaoInfo, FriendGameInfo gameInfo)
    {
        m_readyPanel = readyPanel;
        m_gameInfo = gameInfo;

        m_nameLbl.text = kakaoInfo.m_sName;


        m_profileTex.enabled = true;
        m_profileTex.mainTexture = GlobalObj.profileMng.Get(kakaoInfo.m_lKakaoID);
        // On a cache miss the default picture is shown and the id is kept; once the load callback
        // fires, Update fetches the texture again by that id.
        if (null == m_profileTex.mainTexture)
        {
            m_profileTex.mainTexture = GlobalObj.profileLoader.m_defaultProfileTex;
            m_bProfileImage = false;
            m_lKakaoID = kakaoInfo.m_lKakaoID;
            GlobalObj.profileLoader.LoadImage(kakaoInfo.m_lKakaoID, kakaoInfo.m_sProfileUrl, new delegate_OnKakaoProfileTex(OnLoadProfileImage));
        }

        SetInfo();

        m_selectedSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Friends built from game info only get the default picture, and no image load is requested.
    /// </summary>
    public void Init(ReadyPanel readyPanel, FriendGameInfo gameInfo)
    {
        m_readyPanel = readyPanel;
        m_gameInfo = gameInfo;

        m_nameLbl.text = gameInfo.m_sName;

        m_profileTex.enabled = true;
        m_profileTex.mainTexture = GlobalObj.profileLoader.m_defaultProfileTex;

        SetInfo();

        m_selectedSpr.gameObject.SetActive(false);
    }

    private void SetInfo()
    {
        ScriptMemoryCardInfo scriptMemory = GlobalObj.scriptMng.GetMemoryCardInfo(m_gameInfo.m_nMemoryCardType);
        // An unknown card type leaves the memory card display unchanged.
        if (null != scriptMemory)
        {
            MemoryCardInfo memoryCardInfo = new MemoryCardInfo();
            memoryCardInfo.nType = m_gameInfo.m_nMemoryCardType;
            memoryCardInfo.nLevel = m_gameInfo.m_nMemoryCardLevel;
            m_memoryCard.Init(scriptMemory, memoryCardInfo);
        }
    }

    private void OnLoadProfileImage()
    {
        m_bProfileImage = true;
    }

    private void Update()
    {
        if (m_bProfileImage)
        {
            m_bProfileImage = false;
            m_profileTex.mainTexture = GlobalObj.profileMng.Get(m_lKakaoID);
        }
    }
}
