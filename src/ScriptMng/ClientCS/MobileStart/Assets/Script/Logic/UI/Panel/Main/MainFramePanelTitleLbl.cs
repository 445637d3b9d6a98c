/*
 * Swaps the main frame's title graphic in two tween phases. SetMenu stores the panel id and plays
 * tween group 0; OnFadeOutEnd then sets the sprite for that id, shows or hides the friend's name
 * and profile picture, and plays tween group 1. Since OnFadeOutEnd reads m_ePanelID, the id from
 * the latest SetMenu call is the one applied.
 */
using UnityEngine;

public class MainFramePanelTitleLbl : MonoBehaviour 
{
    public UISprite m_titleSpr;
    public UILabel m_titleLbl;
    public UITexture m_friendProfileTex;

    CommonDef.EPanelID m_ePanelID = CommonDef.EPanelID.ePID_Mission;

    public void SetMenu(CommonDef.EPanelID panelID)
    {
        m_ePanelID = panelID;

        gameObject.GetComponent<UIPlayTween>().tweenGroup = 0;
        gameObject.GetComponent<UIPlayTween>().Play(true);
    }

    public void OnFadeInEnd()
    {
    }

    public void OnFadeOutEnd()
    {
        // Panel ids not listed here leave the sprite and the custom title as they were, but group
        // 1 still plays.
        switch (m_ePanelID)
        {
            case CommonDef.EPanelID.ePID_Friend:
                m_titleSpr.spriteName = "MainFrame01";
                SetCustomTitle(false);
                break;
            case CommonDef.EPanelID.ePID_MemoryShop:
                m_titleSpr.spriteName = "MainFrame02";
                SetCustomTitle(false);
                break;
            case CommonDef.EPanelID.ePID_CharShop:
                m_titleSpr.spriteName = "MainFrame03";
                SetCustomTitle(false);
                break;
            case CommonDef.EPanelID.ePID_ItemShop:
                m_titleSpr.spriteName = "MainFrame04";
                SetCustomTitle(false);
                break;
            case CommonDef.EPanelID.ePID_Mission:
                m_titleSpr.spriteName = "MainFrame05";
                SetCustomTitle(false);
                break;
            case CommonDef.EPanelID.ePID_FriendInfo:
                m_titleSpr.spriteName = "MainFrame00";
                SetCustomTitle(true);
                break;
        }

        gameObject.GetComponent<UIPlayTween>().tweenGroup = 1;
        gameObject.GetComponent<UIPlayTween>().Play(true);
    }

    /// <summary>
    /// With true, shows the friend's name and, only when profileMng returns a texture for the
    /// friend's Kakao ID, the profile picture; the fetched texture is also stored on
    /// GlobalObj.friendInfo. With false, both are hidden.
    /// </summary>
    private void SetCustomTitle(bool state)
    {
        if (true == state)
        {
            m_titleLbl.text = GlobalObj.friendInfo.sName;

            m_titleLbl.gameObject.SetActive(state);

            GlobalObj.friendInfo.profileTex = GlobalObj.profileMng.Get(GlobalObj.friendInfo.lKakaoID);
            if (null != GlobalObj.friendInfo.profileTex)
            {
                m_friendProfileTex.mainTexture = GlobalObj.friendInfo.profileTex;
                m_friendProfileTex.gameObject.SetActive(true);
            }
            else
            {
                m_friendProfileTex.gameObject.SetActive(false);
            }
        }
        else
        {
            m_titleLbl.gameObject.SetActive(state);
            m_friendProfileTex.gameObject.SetActive(state);
        }
    }
}
