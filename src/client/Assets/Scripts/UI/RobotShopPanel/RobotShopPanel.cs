/*
 * @file RobotShopPanel.cs
 * @brief 케릭터 상점 패널 컨트롤
 */
using UnityEngine;

/// <summary>
/// The robot shop panel keeps the selected robot type for either the player's own slot or the
/// partner slot. It keeps the robot list's current entry in step with that selection through event
/// listeners and the panel enable and disable hooks.
/// </summary>
public class RobotShopPanel : Panel
{
	/// <summary>
	/// eSM_None means no mode has been chosen. OnPanelDisable sets it, and OnPanelEnable turns it
	/// into eSM_MyRobot.
	/// </summary>
	public enum EShopMode
	{
		eSM_None,
		eSM_MyRobot,
		eSM_PartnerRobot
	};
	
	/// <summary>
	/// This default is overwritten from myInfo in Init and OnPanelEnable.
	/// </summary>
	public int					m_nSelectedRobotType = 1;
	public EShopMode			m_eShopMode;
	public RobotShopPanelRobotList m_robotList;
	[SerializeField] private RobotShopPanelLockPanel	m_lockPanel;	//잠금 해제 패널
	
	protected override void Awake()
	{
		base.Awake();

		// The whole list is rebuilt with Init whenever an asset bundle is applied.
		SwEventManager.instance.AddListener( "EVENT_APPLYASSETBUNDLE", InitShop );
		SwEventManager.instance.AddListener( "EVENT_SHOW_LOCKPANEL", OnShowLockPanel );

		// All three events re-check whether a robot can be released and broadcast the result.
		SwEventManager.instance.AddListener( "EVENT_NEWMEMORYCARD", OnCheckLockState );
		SwEventManager.instance.AddListener( "EVENT_UPDATE_ROBOTFLAG", OnCheckLockState );
		SwEventManager.instance.AddListener( "EVENT_LOGIN_COMPLETED", OnCheckLockState );
	}
	
	protected override void Start()
	{
		base.Start();
	}

	/*
	***********************************************************
	 * @brief   로봇 상점 리스트 초기화.
	 			
	 * @history 	
	***********************************************************/
	void InitShop()
	{
		Init();
	}

	public override void Init()
	{
		base.Init();
		m_robotList.Init();

		// Any mode other than eSM_MyRobot, including eSM_None, reads the partner robot type.
		if( m_eShopMode == EShopMode.eSM_MyRobot )
		{
			m_nSelectedRobotType = GlobalObj.myInfo.nMyRobotType;
		}
		else
		{
			m_nSelectedRobotType = GlobalObj.myInfo.nPartnerRobotType;
		}

		// The list state is updated only when the list contains that robot type.
		if( m_robotList.FindRobot(m_nSelectedRobotType) )
		{
			m_robotList.UpdateState( false );
		}
	}
		
	/*
	***********************************************************
	 * @brief   로봇 타입을 설정한다. 
	 * @history 	
	***********************************************************/
	public void SelectRobotType( int robotType )
	{
		// The type is stored even when the list does not contain it.
		m_nSelectedRobotType = robotType;
		
		if( m_robotList.FindRobot(robotType) )
		{
			m_robotList.UpdateState( false );
		}
	}
	
	/*
	***********************************************************
	 * @brief   상점모드를 설정한다. 
				(m_nMyRobotType 에 바로 장착할것인지,
				 m_nPartnerRobotType 에 장착할것인지)
	 * @history 	
	***********************************************************/
	public void	SetMode( EShopMode mode )
	{
		m_eShopMode = mode;
	}
	
	/*
	***********************************************************
	 * @brief   상점모드를 얻어온다.
	 * @history 	
	***********************************************************/
	public EShopMode GetMode()
	{
		return m_eShopMode;
	}
	
	/*
	***********************************************************
	 * @brief   활성화 되었을때, 제어해야할 동작 처리
	 * @history 	
	***********************************************************/
	protected override void OnPanelEnable()
	{
		base.OnPanelEnable();

		// A mode set through SetMode before the panel is enabled is kept; without one, the panel
		// defaults to the player's own robot.
		if( m_eShopMode == EShopMode.eSM_None )
		{
			m_eShopMode = EShopMode.eSM_MyRobot;
			m_nSelectedRobotType = GlobalObj.myInfo.nMyRobotType;
		}
		
		if( m_robotList.FindRobot(m_nSelectedRobotType) )
		{
			m_robotList.UpdateState( false );
		}
		
		// The lock panel always starts hidden when the panel is enabled.
		ShowLockPanel( false );

		//튜토리얼
		if( MobileDef.bTutorial )
		{
			// The tutorial is shown only while the stored int under this key is 0.
			if( 0 == ResourceManager.instance.LoadInt("TUTORIAL_ROBOTPANEL_KEY") )
			{
				GlobalObj.panelMng.ShowSeq( CommonDef.EPanelID.ePID_Tutorial, 
										"TUTORIAL_ROBOTPANEL_KEY", null );
			}
		}
	}
	
	/*
	***********************************************************
	 * @brief   비활성화 되었을때, 처리할 처리
	 * @history 	
	***********************************************************/
	protected override void OnPanelDisable()
	{
		base.OnPanelDisable();

		// Resetting the mode makes the next enable fall back to eSM_MyRobot unless SetMode is
		// called first.
		m_eShopMode = EShopMode.eSM_None;
	}
	
	/*
	***********************************************************
	 * @brief   잠금기능 완료 메세지 처리
	 * @history 	
	***********************************************************/
	void OnShowLockPanel( object obj )
	{
		// The event is ignored unless the char shop panel is showing. Its payload must be a bool.
		if( GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_CharShop) )
		{
			ShowLockPanel( (bool)obj );
		}
	}
	
	/*
	***********************************************************
	 * @brief   잠금기능 완료
	 * @history 	
	***********************************************************/
	void ShowLockPanel( bool state )
	{
		m_lockPanel.gameObject.SetActive(state);
	}
	
	/*
	***********************************************************
	 * @brief   로봇 잠금기능이 가능한지 상태 체크
	 * @history 	
	***********************************************************/
	void OnCheckLockState()
	{
		// The event carries the result of CheckAbleToRelease as its last argument.
		if( m_robotList.CheckAbleToRelease() )
		{
			SwEventManager.instance.FireEvent( false, "EVENT_NOTIFY_ABLE_TO_RELEASE_ROBOT", true );
		}
		else
		{
			SwEventManager.instance.FireEvent( false, "EVENT_NOTIFY_ABLE_TO_RELEASE_ROBOT", false );
		}
	}
}
