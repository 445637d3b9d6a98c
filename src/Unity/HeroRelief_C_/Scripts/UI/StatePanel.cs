/// <summary>
/// Shows the player's current mission on the status panel, and a friend's mission while the
/// friend-info panel is up. Both UserInfo notifiers feed it. Own data, once login is complete, sets
/// the backdrop sprite and label and turns the action objects on, while friend data turns them off.
/// The start button swaps between two sprite sets as the main map panel is enabled or disabled.
/// OnProfileTex only raises a flag, which the next Update consumes to show the profile texture.
/// </summary>
public class StatePanel : Panel
{
	public UISprite m_robotBackSpr = null;

	public UILabel m_missionLbl = null;

	public UnityEngine.GameObject[] m_updateObj = null;

	[UnityEngine.SerializeField]
	private UIImageButton m_startBtn = null;

	[UnityEngine.SerializeField]
	private UITexture m_profileTex = null;

	[UnityEngine.SerializeField]
	private UISprite m_profileSpr = null;

	private bool m_bProfileImage = false;

	protected override void Awake()
	{
		base.Awake();

		GlobalObj.myInfo.AddNotifyObj(this.UpdateUserInfo);
		GlobalObj.friendInfo.AddNotifyObj(this.UpdateFriendInfo);

		// Kept hidden until UpdateUserInfo has mission data to name its sprite.
		this.m_robotBackSpr.gameObject.SetActive(false);

		SwEventManager.instance.AddListener("EVENT_PANELENABLE", this.OnSetReadyBtn);
		SwEventManager.instance.AddListener("EVENT_PANELDISABLE", this.OnSetNormalBtn);
	}

	protected override void Start()
	{
		base.Start();

		this.UpdateUserInfo(GlobalObj.myInfo);
	}

	// private

	private void UpdateUserInfo(UserInfo info)
	{
		// Own data is ignored before login completes; Start calls this once, and later changes
		// arrive through the notifier registered in Awake.
		if(false == GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed))
		{
			return;
		}

		this.m_robotBackSpr.spriteName = GlobalObj.scriptMng.GetMissionInfo(info.nCurMission).m_sSprName;
		this.m_robotBackSpr.gameObject.SetActive(true);

		// Mission 1 uses the short text, ids above 10000 are event quests, and any other id uses
		// the full text.
		if(info.nCurMission == 1)
		{
			this.m_missionLbl.text = GlobalObj.scriptMng.GetMissionToString(info.nCurMission);
		}
		else if(10000 < info.nCurMission)
		{
			EventQuestInfo cInfo = null;
			for(int i=0; i<GlobalObj.eventQuestInfoList.m_list.Count; i++)
			{
				cInfo = GlobalObj.eventQuestInfoList.m_list[i];
				// Takes the first type 4 entry whose condition equals the mission, e.g. mission
				// 10003 matches m_nConditionParam 10003; with no match the label keeps its
				// previous text.
				if(4 == cInfo.m_nType)
				{
					if(info.nCurMission == cInfo.m_nConditionParam)
					{
						this.m_missionLbl.text = cInfo.m_sDesc;
						break;
					}
				}
			}
		}
		else
		{
			this.m_missionLbl.text = GlobalObj.scriptMng.GetMissionToFullString(info.nCurMission);
		}

		for(int i=0; i<this.m_updateObj.Length; i++)
		{
			this.m_updateObj[i].SetActive(true);
		}

		// Own data always falls back to the profile sprite; the texture only replaces it after
		// OnProfileTex.
		this.m_profileTex.gameObject.SetActive(false);
		this.m_profileSpr.gameObject.SetActive(true);
	}

	private void OnProfileTex()
	{
		this.m_bProfileImage = true;
	}

	private void Update()
	{
		// Checked each frame; the flag is cleared first so each request fetches the texture once.
		if(true == this.m_bProfileImage)
		{
			this.m_bProfileImage = false;
			this.m_profileTex.gameObject.SetActive(true);
			this.m_profileSpr.gameObject.SetActive(false);

			this.m_profileTex.mainTexture = GlobalObj.profileMng.Get(GlobalObj.myInfo.lKakaoID);
		}
	}

	private void UpdateFriendInfo(UserInfo info)
	{
		if(false == GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_FriendInfo))
		{
			return;
		}

		// Rounds the mission down to a hundred, so mission 1234 gives 1200 and the sprite name
		// Mission1200.
		this.m_robotBackSpr.spriteName = "Mission" + (info.nCurMission/100*100).ToString("#");
		this.m_robotBackSpr.gameObject.SetActive(true);

		// The friend's label is built from the cleared mission, not the current one.
		this.m_missionLbl.text = GlobalObj.scriptMng.GetMissionToFullString(info.nClearMission);

		// 해당 버튼들 비활성
		for(int i=0; i<this.m_updateObj.Length; i++)
		{
			this.m_updateObj[i].SetActive(false);
		}
	}

	// UI

	private void OnClick_Event()
	{
		GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_Event);
	}

	private void OnClick_MyInfoBtn()
	{
		GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_MyInfo);
	}

	private void OnSetReadyBtn(object obj)
	{
		// The payload must be an EPanelID, since any other type throws on this cast; only the main
		// map panel changes the button.
		CommonDef.EPanelID ePID = (CommonDef.EPanelID)obj;

		if(CommonDef.EPanelID.ePID_MainMap == ePID)
		{
			this.m_startBtn.normalSprite = "State01_Normal";
			this.m_startBtn.hoverSprite = "State01_Normal";
			this.m_startBtn.pressedSprite = "State01_Pressed";
			this.m_startBtn.disabledSprite = "State01_Normal";
			// UpdateImage makes the button apply the new sprite names, and a missing receiver is
			// allowed.
			this.m_startBtn.SendMessage("UpdateImage", UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnSetNormalBtn(object obj)
	{
		CommonDef.EPanelID ePID = (CommonDef.EPanelID)obj;

		if(CommonDef.EPanelID.ePID_MainMap == ePID)
		{
			this.m_startBtn.normalSprite = "State02_Normal";
			this.m_startBtn.hoverSprite = "State02_Normal";
			this.m_startBtn.pressedSprite = "State02_Pressed";
			this.m_startBtn.disabledSprite = "State02_Normal";
			this.m_startBtn.SendMessage("UpdateImage", UnityEngine.SendMessageOptions.DontRequireReceiver);
		}
	}
}
