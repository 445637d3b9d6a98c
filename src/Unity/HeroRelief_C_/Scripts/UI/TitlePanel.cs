/// <summary>
/// Sets up the title screen: it hides the two login buttons and hands them to uiShareInfo, picks a
/// random center image, and shows progress text received through EVENT_SET_PROGRESS_MSG.
/// </summary>
public class TitlePanel : Panel
{
	[UnityEngine.SerializeField]
	private UnityEngine.GameObject m_googleBtn = null;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject m_kakaoBtn = null;

	[UnityEngine.SerializeField]
	private UISprite m_centerSpr = null;

	[UnityEngine.SerializeField]
	private UISprite m_titleSpr = null;

	[UnityEngine.SerializeField]
	private UILabel m_msgLbl = null;

	[UnityEngine.SerializeField]
	private UnityEngine.GameObject m_texGrade = null;

	protected override void Awake()
	{
		base.Awake();

		SwEventManager.instance.AddListener("EVENT_SET_PROGRESS_MSG", this.OnSetMsg);

		// The buttons start hidden, and other code reaches them through these shared references.
		GlobalObj.uiShareInfo.m_googleBtn = this.m_googleBtn;
		GlobalObj.uiShareInfo.m_kakaoBtn = this.m_kakaoBtn;
		this.m_googleBtn.SetActive(false);
		this.m_kakaoBtn.SetActive(false);

		// The int overload of Range excludes 6, so a number from 1 to 5 is formatted into the
		// sprite name.
		this.m_centerSpr.spriteName = UnityEngine.Random.Range(1, 6).ToString("Title1#");
		this.m_centerSpr.MakePixelPerfect();

		this.m_titleSpr.spriteName = "Title09_Fore";
		this.m_titleSpr.MakePixelPerfect();

		this.m_texGrade.SetActive(false);
	}

	protected override void Start()
	{
		base.Start();
	}

	protected override void OnPanelEnable()
	{
		base.OnPanelEnable();
	}

	protected override void OnPanelDisable()
	{
		base.OnPanelDisable();
	}

	private void OnSetMsg(object obj)
	{
		// The payload must be a string, since any other type throws here.
		string sMsg = (string)obj;
		this.m_msgLbl.text = sMsg;
	}
}
