public class TitlePanelTitleSpr : UnityEngine.MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
	}

	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	void LateUpdate()
	{
	}

	// UI

	private void OnClick()
	{
		// Taps only advance login from WaitTouch. In other states they are ignored, so repeated
		// taps do not restart the connection.
		if(false == GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_WaitTouch))
		{
			return;
		}

		GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_ConnectGameServer);
	}
}
