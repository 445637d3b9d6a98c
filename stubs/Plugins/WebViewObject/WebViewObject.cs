// Stand-in for unity-webview (gree's plug-in): WebViewObject keeps its URL, margins, visibility and
// the scripts it was asked to run; there is no browser, so nothing is shown and no page calls back.
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;

	public string url { get; private set; }
	public bool visibility { get; private set; }
	public int marginLeft { get; private set; }
	public int marginTop { get; private set; }
	public int marginRight { get; private set; }
	public int marginBottom { get; private set; }
	public bool initialized { get; private set; }
	public readonly List<string> evaluatedScripts = new List<string>();

	public void Init(Action<string> cb = null)
	{
		callback = cb;
		initialized = true;
	}

	public void LoadURL(string url) { this.url = url; }
	public void SetVisibility(bool v) { visibility = v; }
	public bool GetVisibility() { return visibility; }

	public void SetMargins(int left, int top, int right, int bottom)
	{
		marginLeft = left; marginTop = top; marginRight = right; marginBottom = bottom;
	}

	public void EvaluateJS(string js) { evaluatedScripts.Add(js); }

	// What the page's `Unity.call(msg)` reaches in the plug-in; tests may call it to stand in for the page.
	public void CallFromJS(string message) { if (callback != null) callback(message); }
}
