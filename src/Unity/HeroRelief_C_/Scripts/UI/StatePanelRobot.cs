/// <summary>
/// Shows the player's main or partner robot model in one state-panel slot and opens the robot shop
/// on it. Start caches the shop panel. Clicks set the shop's robot and mode, and Update lights the
/// effect only while the shop's mode equals this slot's type.
/// </summary>
public class StatePanelRobot : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject m_effectObj = null;

	public StatePanelRobotMdl m_robotMdl;

	private RobotShopPanel m_robotShopPanel = null;

	public RobotShopPanel.EShopMode m_eBtnType = RobotShopPanel.EShopMode.eSM_MyRobot;

	protected void Awake()
	{
		GlobalObj.myInfo.AddNotifyObj(this.UpdateUserInfo);
		GlobalObj.friendInfo.AddNotifyObj(this.UpdateFriendInfo);

		this.m_effectObj.SetActive(false);
	}

	void Start()
	{
		// Needs the char shop panel to exist by Start; OnClick and Update both use the cached
		// component.
		Panel panel = GlobalObj.panelMng.FindPanel(CommonDef.EPanelID.ePID_CharShop);
		this.m_robotShopPanel = panel.gameObject.GetComponent<RobotShopPanel>();
	}

	private void OnClick()
	{
		if(true == GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_FriendInfo))
		{
			return;
		}

		// The start animation plays on the robot this slot shows, before the shop opens.
		if(RobotShopPanel.EShopMode.eSM_MyRobot == this.m_eBtnType)
		{
			this.m_robotShopPanel.SelectRobotType(GlobalObj.myInfo.nMyRobotType);
			this.m_robotMdl.ShowAnimation(StatePanelRobotMdl.Animation_START);
		}
		else if(RobotShopPanel.EShopMode.eSM_PartnerRobot == this.m_eBtnType)
		{
			this.m_robotShopPanel.SelectRobotType(GlobalObj.myInfo.nPartnerRobotType);
			this.m_robotMdl.ShowAnimation(StatePanelRobotMdl.Animation_START);
		}

		// The mode is set for either type, so the Update highlight follows it on the next frame.
		this.m_robotShopPanel.SetMode(this.m_eBtnType);

		GlobalObj.panelMng.ShowInHomeState(CommonDef.EPanelID.ePID_CharShop, 0.0f, 0); 

		GlobalObj.rockManUIMain.PlaySoundClick();
	}

	public void UpdateState(UserInfo info)
	{
		if(RobotShopPanel.EShopMode.eSM_MyRobot == this.m_eBtnType)
		{
			this.m_robotMdl.ShowRobot(info.nMyRobotType);
		}
		else if(RobotShopPanel.EShopMode.eSM_PartnerRobot == this.m_eBtnType)
		{
			this.m_robotMdl.ShowRobot(info.nPartnerRobotType);
		}
	}

	private void UpdateUserInfo(UserInfo info)
	{
		this.UpdateState(info);
	}

	private void UpdateFriendInfo(UserInfo info)
	{
		// Friend models replace the own model only while the friend-info panel is showing.
		if(false == GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_FriendInfo))
		{
			return;
		}

		this.UpdateState(info);
	}

	// Update is called once per frame
	void Update()
	{
		if(this.m_robotShopPanel.GetMode() == this.m_eBtnType)
		{
			if(false == this.m_effectObj.activeSelf)
			{
				this.m_effectObj.SetActive(true);
			}
		}
		else
		{
			if(true == this.m_effectObj.activeSelf)
			{
				this.m_effectObj.SetActive(false);
			}
		}
	}
}
