/*
 * Shows the URLs in GlobalObj.noticeList one at a time in a web view. Each press of the close
 * button moves to the next URL, and the panel hides after the last. m_nIndex is the index of the
 * next URL to open. On enable nothing opens if the list is empty or a web view already exists.
 * When the last notice closes with the today-off box checked, the database manager records the
 * device identifier to suppress notices.
 */
using UnityEngine;

public class NoticePanel : Panel
{
	public override void SendMessageEx(object obj1, object obj2) 
	{	
	}

	protected override void OnPanelEnable()
	{
		base.OnPanelEnable();

		// The today-off checkbox is shown and cleared on every enable.
		m_todayOffBtn.gameObject.SetActive(true);
		m_todayOffBtn.Init();

		if (GlobalObj.noticeList.Count <= 0)
		{
			return;
		}

		if (null != m_webView)
		{
			return;
		}
		
		m_nIndex = 0;
		OpenUrl(GlobalObj.noticeList[m_nIndex]);
		m_nIndex++;
	}

	void OpenUrl(string url)
	{
		m_webView = gameObject.AddComponent<WebViewObject>();
		m_webView.Init();
		m_webView.LoadURL(url);
		m_webView.SetVisibility(true);
		// The bottom margin is 5% of screen height. For example, 1920 gives 96 pixels.
		m_webView.SetMargins(0, 0, 0, (int)(Screen.height * 0.05f));

		switch (Application.platform)
		{
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.IPhonePlayer:
				// On macOS and iOS, after page load this injects window.Unity.call, which adds and
				// then removes an iframe whose src is 'unity:' plus the message.
				m_webView.EvaluateJS("window.addEventListener('load', function() {\twindow.Unity = {\t\tcall:function(msg) {\t\t\tvar iframe = document.createElement('IFRAME');\t\t\tiframe.setAttribute('src', 'unity:' + msg);\t\t\tdocument.documentElement.appendChild(iframe);\t\t\tiframe.parentNode.removeChild(iframe);\t\t\tiframe = null;\t\t}\t}}, false);");
				break;
		}

		// After page load, every click in the page calls Unity.call('clicked').
		m_webView.EvaluateJS("window.addEventListener('load', function() {\twindow.addEventListener('click', function() {\t\tUnity.call('clicked');\t}, false);}, false);");
	}
	
	public void OnClick_CloseBtn()
	{
		if (null != m_webView)
		{
			// A new WebViewObject component is added for each URL, so the current one is destroyed
			// first.
			Destroy(m_webView);
			m_webView = null;
		}

		// Example with three notices: enable opens 0, the first two closes open 1 and then 2, and
		// the third close hides the panel.
		if (m_nIndex < GlobalObj.noticeList.Count)
		{
			OpenUrl(GlobalObj.noticeList[m_nIndex]);
			m_nIndex++;
		}
		else
		{
			// 오늘 다시 열지 않기.
			if (m_todayOffBtn.IsChecked())
			{
				GlobalObj.dbMng.SetNotificationTodayOffDateTime(SystemInfo.deviceUniqueIdentifier.ToString());
			}

			GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Notice);
		}
	}

	public UITexture m_webImgTex;
	public NoticePanelTodayOffBtn m_todayOffBtn;

	int m_nIndex = 0;

	private WebViewObject m_webView;
}
