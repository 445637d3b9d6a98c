/*
 * Calls the callback given in Init when the button is clicked.
 */
using UnityEngine;

public class ShopPanelBuyBtn : MonoBehaviour
{
    ShopPanelItem_OnClick m_onClick;
    
    public void Init(ShopPanelItem_OnClick onClick)
    {
        m_onClick = onClick;
    }

    void OnClick()
    {
        m_onClick();
    }
}
