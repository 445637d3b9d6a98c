/*
 * Routes this object's OnClick to the handler passed to Init, along with the GameObject. It also
 * shows or hides an optional pressed sprite.
 */
using UnityEngine;

public class XF_Button : MonoBehaviour 
{
    delegate_OnClickBtn m_eventOnClick;
    public UISprite m_pressedSpr;

    public void Init(delegate_OnClickBtn function)
    {
        m_eventOnClick = function;
    }

    private void OnClick()
    {
        // Init must run first, because the handler is called without a null check.
        m_eventOnClick(gameObject);
    }

    public void SetPressed(bool state)
    {
        if (null != m_pressedSpr)
        {
            m_pressedSpr.gameObject.SetActive(state);
        }
    }
}
