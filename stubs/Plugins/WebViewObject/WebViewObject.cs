// Stand-in for unity-webview (gree's plug-in): WebViewObject, a browser view over the game. There is no browser here,
// so the calls the game makes (Init, LoadURL, SetVisibility, SetMargins, EvaluateJS) show nothing and no page calls back.
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	public void Init() { }
	public void LoadURL(string url) { }
	public void SetVisibility(bool v) { }
	public void SetMargins(int left, int top, int right, int bottom) { }
	public void EvaluateJS(string js) { }
}
