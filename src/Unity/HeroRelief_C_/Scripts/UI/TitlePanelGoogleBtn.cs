public class TitlePanelGoogleBtn : UnityEngine.MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void OnEnable()
	{
		// Deactivating inside OnEnable hides the button right away unless the Google login state
		// is current.
		if(GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_LoginGoogle))
		{
			this.gameObject.SetActive(true);
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}

	// UI

	private void OnClick()
	{
		GlobalObj.platformBridge.ReqLoginGoogle();
		// Hidden after the request so it cannot be sent twice.
		this.gameObject.SetActive(false);
	}
}
