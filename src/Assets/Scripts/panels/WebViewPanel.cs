/*
 * Panel that shows a web page through WebViewHelper. SendMessageEx stores the URL, enabling the
 * panel opens it, and the close handler closes the view and hides the panel.
 */
using UnityEngine;
public class WebViewPanel : Panel 
{
    private string m_sUrl = string.Empty;
    protected override void Awake()
    {
        base.Awake();

    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnPanelEnable()
    {
        base.OnPanelEnable();
        WebViewHelper.instance.OpenUrl(this.gameObject, m_sUrl);
    }

    protected override void OnPanelDisable()
    {
        base.OnPanelDisable();
    }

    public override void SendMessageEx(object obj1, object obj2)
    { 
        // obj1 must be a string and must arrive before enable, because OnPanelEnable reads m_sUrl.
        m_sUrl = (string)obj1; 
    }

    private void OnClick_CloseBtn()
    {
        WebViewHelper.instance.Close();
        GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_WebView);
    }
}
