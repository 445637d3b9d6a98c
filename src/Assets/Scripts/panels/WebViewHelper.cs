/*
 * Lazily creates one shared helper that keeps at most one WebViewObject open, closing the previous
 * one before attaching a new one to the given object.
 */
using UnityEngine;

// 웹뷰(WebViewObject) 하나를 열고 닫는 도우미
public class WebViewHelper
{
    private static WebViewHelper m_instance = null;

    public static WebViewHelper instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new WebViewHelper();
            }
            return m_instance;
        }
    }

    private WebViewObject m_webView = null;

    // target 오브젝트에 웹뷰를 붙여서 url 을 연다. 열려 있던 웹뷰는 닫는다.
    public void OpenUrl(GameObject target, string url)
    {
        Close();

        m_webView = target.AddComponent<WebViewObject>();
        m_webView.Init();
        m_webView.LoadURL(url);
        m_webView.SetVisibility(true);
        // The bottom margin is 5% of screen height, truncated to int: a 1920-pixel screen leaves
        // 96 pixels.
        m_webView.SetMargins(0, 0, 0, (int)(Screen.height * 0.05f));
    }

    public void Close()
    {
        if (null != m_webView)
        {
            // Destroys only the component, not the object it was attached to.
            Object.Destroy(m_webView);
            m_webView = null;
        }
    }
}
