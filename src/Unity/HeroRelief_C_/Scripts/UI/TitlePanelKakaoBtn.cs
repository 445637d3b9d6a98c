public class TitlePanelKakaoBtn : UnityEngine.MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	// UI

	private void OnClick()
	{
		// The button stays visible after the request, so it can be clicked again.
		GlobalObj.platformBridge.ReqLoginKakao();
	}
}
