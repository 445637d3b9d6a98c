/*
 * One shop tab button: Init stores its type and click callback and sets its localised name and
 * icon. OnToggle plays its tween forward or back according to the toggle state, and a click passes
 * the tab itself to the callback.
 */
using UnityEngine;

public class ShopPanelTab : MonoBehaviour
{
    public UISprite m_iconSpr;
    public UILabel m_nameLbl;

    // 자신의 타입
    public enum ETabType
    {
        eTT_None = 0,
        eTT_MemoryCard,
        eTT_R,
        eTT_ECan,
        eTT_LCell,
    }

    public ETabType m_eTabType;

    ShopPanelTab_OnClickTabBtn m_OnClick;

    public void Init(ETabType tabType, ShopPanelTab_OnClickTabBtn function)
    {
        m_eTabType = tabType;
        m_OnClick = function;

        // eTT_None keeps the prefab's label and icon.
        switch(m_eTabType)
        {
        case ETabType.eTT_MemoryCard:
            m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_SHOPPANEL_TAB_1");
            m_iconSpr.spriteName = "Icon09_64";
            break;
        case ETabType.eTT_R:
            m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_SHOPPANEL_TAB_2");
            m_iconSpr.spriteName = "Icon04_64";
            break;
        case ETabType.eTT_ECan:
            m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_SHOPPANEL_TAB_3");
            m_iconSpr.spriteName = "Icon05_64";
            break;
        case ETabType.eTT_LCell:
            m_nameLbl.text = GlobalObj.GetLocalizeString("#UI_SHOPPANEL_TAB_4");
            m_iconSpr.spriteName = "Icon03_64";
            break;
        }
    }

    public void OnToggle()
    {
        GetComponent<UIPlayTween>().Play(GetComponent<UIToggle>().value);
    }

    void OnClick()
    {
        // Init must run first, because the callback field is null until then.
        m_OnClick(this);
    }
}
