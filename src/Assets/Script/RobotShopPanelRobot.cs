/*
 * One robot card of the shop carousel, showing the robot's sprite, name, description and four
 * attribute rows. It marks whether the robot is the main selection and locks itself when the
 * player does not own it. Init fills the display from the script data for a robot type.
 * UpdateUserInfo refreshes the mark and lock state and is called on Start, on
 * EVENT_UPDATE_ROBOTFLAG and through the user-info notify hook. OnPress sorts short presses into
 * swipes, which fire EVENT_MOVE_ROBOTLIST, or taps, which Click turns into main or partner
 * selections sent over the network bridge.
 */
using UnityEngine;

public class RobotShopPanelRobot : MonoBehaviour {

	public UISprite m_robotSpr;
	public RobotShopPanel robotShopPanel;
	public GameObject m_selectedObj;
	public GameObject m_lockObj;
	public UILabel m_nameLbl;
	public UILabel m_descLbl;

	[SerializeField] private GameObject			m_gridObj;
	[SerializeField] private GameObject			m_itemPfb;

	[SerializeField] private GameObject 		m_buyBtnObj;
	
	[SerializeField] private TweenColor			m_buyBtnTweenColor;
	[SerializeField] private TweenColor			m_lockTweenColor;
	
	
	/// <summary>
	/// The four attribute rows, created in Awake and added to the list control in this order; Init
	/// writes the robot's values into them.
	/// </summary>
	private MemoryCardInfoPanelAttrItem		m_attrMaxEnergy;		
	private MemoryCardInfoPanelAttrItem		m_attrAttack;			
	private MemoryCardInfoPanelAttrItem		m_attrMaxSpeed;		
	private MemoryCardInfoPanelAttrItem		m_attrAccelelation;
	
	private XF_ListControl		m_listCtrl = new XF_ListControl();	
	private ScriptRobotInfo		m_scriptRobotInfo;
	
	private int 				m_nRobotType;
	
	/// <summary>
	/// OnPress records the press position and time here; on release they tell a tap from a swipe.
	/// </summary>
	private XF_IInputDevice		m_inputDevice = new XF_InputMouse();
	private Vector3				m_press = Vector3.zero;
	private float		 		m_pressTime;

	void Awake()
	{
		SwEventManager.instance.AddListener("EVENT_UPDATE_ROBOTFLAG", OnUpdateRobotFlag);
		m_selectedObj.SetActive( false );
		m_lockObj.SetActive( false );
		// Registers UpdateUserInfo as a notify callback on the shared user info as well.
		GlobalObj.myInfo.AddNotifyObj( UpdateUserInfo );
		
		// Builds the rows here so all four exist when Init writes the robot's values into them.
		m_listCtrl.Init( m_gridObj, m_gridObj );
		
		GameObject copy = null;
		copy = (GameObject)Instantiate(m_itemPfb);
		m_attrMaxEnergy = copy.GetComponent<MemoryCardInfoPanelAttrItem>();
		m_attrMaxEnergy.Init( GlobalObj.GetLocalizeString("#UI_MEMORYCARD_ATTR_MAXENERGY") );
		m_listCtrl.AddItem( copy );
		
		copy = (GameObject)Instantiate(m_itemPfb);
		m_attrAttack = copy.GetComponent<MemoryCardInfoPanelAttrItem>();
		m_attrAttack.Init( GlobalObj.GetLocalizeString("#UI_MEMORYCARD_ATTR_ATTACK") );
		m_listCtrl.AddItem( copy );
		
		copy = (GameObject)Instantiate(m_itemPfb);
		m_attrMaxSpeed = copy.GetComponent<MemoryCardInfoPanelAttrItem>();
		m_attrMaxSpeed.Init( GlobalObj.GetLocalizeString("#UI_MEMORYCARD_ATTR_MAXSPEED") );
		m_listCtrl.AddItem( copy );
		
		copy = (GameObject)Instantiate(m_itemPfb);
		m_attrAccelelation = copy.GetComponent<MemoryCardInfoPanelAttrItem>();
		m_attrAccelelation.Init( GlobalObj.GetLocalizeString("#UI_MEMORYCARD_ATTR_ACCELELATION") );
		m_listCtrl.AddItem( copy );
	}

	void Start() 
	{
		UpdateUserInfo( GlobalObj.myInfo );
	}

	void OnUpdateRobotFlag()
	{
		UpdateUserInfo( GlobalObj.myInfo );
	}

	public void Init( int robotType, string sprName )
	{
		// SetRobotType writes the type number into the description label. A found script info then
		// replaces that text with the real description; otherwise UNKNOWN replaces it.
		SetRobotType( robotType );
		m_robotSpr.spriteName = sprName;
		
		m_scriptRobotInfo = GlobalObj.scriptMng.GetRobotInfo( robotType );
		if( m_scriptRobotInfo != null )
		{
			m_nameLbl.text = m_scriptRobotInfo.m_sName;
			m_descLbl.text = m_scriptRobotInfo.m_sDesc;
			m_attrMaxEnergy.SetValue( m_scriptRobotInfo.m_nAttrMaxEnergy, 28 );
			m_attrAttack.SetValue( m_scriptRobotInfo.m_fAttrAttack, 42 );
			m_attrMaxSpeed.SetValue( m_scriptRobotInfo.m_fAttrMaxSpeed, 35 );
			m_attrAccelelation.SetValue( m_scriptRobotInfo.m_fAttrAccelelation, 32 );
		}
		else
		{
			m_nameLbl.text = "UNKNOWN";
			m_descLbl.text = "UNKNOWN";
			m_attrMaxEnergy.SetValue( 0 );
			m_attrAttack.SetValue( 0 );
			m_attrMaxSpeed.SetValue( 0 );
			m_attrAccelelation.SetValue( 0 );
		}
	}
	
	//-------------------------------------------------------------------------------------------
	// <Summary>
	// <Description> 잠겨 있는 로봇을 클릭했을 때
	//-------------------------------------------------------------------------------------------
	void OnClick_LockBtn()
	{		
		// Fires the info event first so the lock panel already holds this robot's data when the
		// show event opens it.
		SwEventManager.instance.FireEvent(false,"EVENT_SET_ROBOTSCRIPTINFO", m_scriptRobotInfo ); // 로봇 스크립트 정보
		
		SwEventManager.instance.FireEvent(false,"EVENT_SHOW_LOCKPANEL", true ); // 랙 패널 출력
	}

	// 잠금
	private void SetLock()
	{
		m_lockObj.SetActive( true );
		m_buyBtnObj.SetActive( true );
		m_robotSpr.color = Color.red;
	}
	
	// 잠금 해제
	private void SetUnlock()
	{
		m_lockObj.SetActive( false );
		m_buyBtnObj.SetActive( false );
		m_robotSpr.color = Color.white;
	}
	
	//-------------------------------------------------------------------------------------------
	// <Summary>
	// <Description> 로봇의 타입값을 세팅
	//-------------------------------------------------------------------------------------------
	public void SetRobotType( int robotType )
	{
		m_nRobotType = robotType;
		m_descLbl.text = robotType.ToString();
	}
	
	//-------------------------------------------------------------------------------------------
	// <Summary>
	// <Description> 로봇의 타입값을 리턴
	//-------------------------------------------------------------------------------------------
	public int GetRobotType()
	{
		return m_nRobotType;
	}
	
	private void OnPress(bool isPressed)
	{		
		if( isPressed  )
		{
			m_press = m_inputDevice.GetPos();
			m_pressTime = Time.time;			
		}
		else
		{
			// Only releases within 0.3 seconds of the press count. A 20-unit dead zone sorts the
			// rest: pressing at x 100 and releasing at 130 fires eMove_Left, releasing at 70 fires
			// eMove_Right, and releasing at 85 stays inside 80..120 and counts as a tap.
			if( Time.time - m_pressTime > 0.3f )
				return;
			
			if( ( m_press.x + 20 ) < m_inputDevice.GetPos().x )
			{
				SwEventManager.instance.FireEvent(false,"EVENT_MOVE_ROBOTLIST", (int)EMove.eMove_Left );
			}
			else if( ( m_press.x - 20 ) > m_inputDevice.GetPos().x )
			{
				SwEventManager.instance.FireEvent(false,"EVENT_MOVE_ROBOTLIST", (int)EMove.eMove_Right );
			}
			else
			{
				Click();
			}
		}
		
	}
	
	private void Click()
	{	
		// Taps are ignored while the progress panel is showing or while this robot is locked.
		if( GlobalObj.progressPanel.IsShow() )
			return;
		
		if( m_lockObj.activeSelf ) // 잠겨 있을 경우
			return;

		// Because && binds tighter than ||, this reads as (main mode and this robot is the
		// partner) or (partner mode and this robot is the main). In either case the main and
		// partner are swapped and both selections are sent, rather than the same robot filling
		// both roles.
		if( robotShopPanel.GetMode() == RobotShopPanel.EShopMode.eSM_MyRobot && GlobalObj.myInfo.nPartnerRobotType == m_nRobotType ||
			( robotShopPanel.GetMode() == RobotShopPanel.EShopMode.eSM_PartnerRobot && GlobalObj.myInfo.nMyRobotType == m_nRobotType ) )
		{
			int temp = GlobalObj.myInfo.nMyRobotType;
			GlobalObj.myInfo.nMyRobotType = GlobalObj.myInfo.nPartnerRobotType;
			GlobalObj.myInfo.nPartnerRobotType = temp;
			GlobalObj.rockManUIMain.PlaySoundEquip();
			GlobalObj.networkBridge.send_CG_SEL_ROBOT( CommonDef.CATEGORY_TYPE.GT_MAIN, GlobalObj.myInfo.nMyRobotType );
			GlobalObj.networkBridge.send_CG_SEL_ROBOT( CommonDef.CATEGORY_TYPE.GT_PART, GlobalObj.myInfo.nPartnerRobotType );
			return;
		}
		
		// 공용 ( 내로봇 + 파트너 로봇 선택용 )
		if( robotShopPanel.GetMode() == RobotShopPanel.EShopMode.eSM_MyRobot ) // 내 로봇 선택시
		{
			// In main-robot mode the selection is sent only when it changes, but the equip sound
			// plays either way. Partner mode below sends on every tap.
			if( GlobalObj.myInfo.nMyRobotType != m_nRobotType )
			{
				GlobalObj.myInfo.nMyRobotType = m_nRobotType;
				GlobalObj.networkBridge.send_CG_SEL_ROBOT( CommonDef.CATEGORY_TYPE.GT_MAIN, m_nRobotType ); 
			}
			GlobalObj.rockManUIMain.PlaySoundEquip();
		}
		else if( robotShopPanel.GetMode() == RobotShopPanel.EShopMode.eSM_PartnerRobot ) // 파트너 로봇 선택시
		{
			GlobalObj.myInfo.nPartnerRobotType = m_nRobotType;
			GlobalObj.networkBridge.send_CG_SEL_ROBOT( CommonDef.CATEGORY_TYPE.GT_PART, m_nRobotType ); 
			GlobalObj.rockManUIMain.PlaySoundEquip();
		}
	}

	private void UpdateUserInfo( UserInfo info )
	{
		// The main robot's card shows the mark with the Robot27 sprite. A card that is neither
		// main nor partner hides it, and the partner's card keeps whatever state the mark already
		// had.
		if( m_nRobotType == info.nMyRobotType )
		{
			m_selectedObj.GetComponent<UISprite>().spriteName = "Robot27";
			m_selectedObj.SetActive( true );
		}
		else if( m_nRobotType != info.nPartnerRobotType )
		{
			m_selectedObj.SetActive( false );
		}

		// Owned robots are unlocked with the buy button hidden; the rest are locked with the
		// sprite tinted red.
		if( info.HasRobot(m_nRobotType) )
		{
			SetUnlock();
		}
		else
		{
			SetLock();
		}
	}

	public void SetCenter( bool state )
	{
		// Only the centred card takes clicks. The buy button's collider changes only while the
		// button is shown, which is while the robot is locked.
		gameObject.GetComponent<BoxCollider>().enabled = state;
		
		if( m_buyBtnObj.activeSelf )
		{
			m_buyBtnObj.GetComponent<BoxCollider>().enabled = state;
		}
	}

	public bool CheckAbleToRelease()
	{
		// The buy button and lock tweens run only while the robot can be released; otherwise they
		// stop and reset to their first frame.
		bool flag = _CheckAbleToRelease();
		m_buyBtnTweenColor.enabled	= flag;
		m_lockTweenColor.enabled	= flag;
		
		if( !flag )
		{
			m_buyBtnTweenColor.ResetToBeginning();
			m_lockTweenColor.ResetToBeginning();
		}

		return flag;
	}

	private bool _CheckAbleToRelease()
	{
		// Owned robots never count as releasable. Otherwise every required card type must pass
		// Has(type, 1), read from the m_scriptRobotInfo that Init fills.
		if( GlobalObj.myInfo.HasRobot( m_nRobotType ) )
			return false;

		foreach( int type in  m_scriptRobotInfo.m_nLockMemoryCardType)
		{
			if( !GlobalObj.memoryCardList.Has(type , 1) )
				return false;
		}

		return true;
	}

}
