/*
 * Moves one player character each frame and turns card stats, input and script messages into
 * speed, lane and state changes on its Character. Update steps the Character through
 * MoveController: forward along GameManager.m_vMoveDir or toward a target point, sideways toward a
 * target lane offset, then down under gravity, and it checks landing and falls. LateUpdate runs
 * after it and eases speed per game mode, reads input through KeyProc, which calls back into
 * Character key handlers, and repositions the camera. Speeds and jump height stay zero until
 * RecvPlayerInfo supplies stats. Swap hands the motion fields to the incoming player's RecvSwap.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
	/// <summary>
	/// Cap of the action gauge. Awake starts the gauge full, and the HUD shows it as a percent, so
	/// a gauge of 3 displays 3 / 5 * 100 = 60.
	/// </summary>
	public const int MAX_ACTION = 5;

	private CameraManager m_sCameraManager;
	private Character m_sCharacter;

	private GameObject m_oWindTail;

	/// <summary>
	/// Only RecvPlayerInfo sets this, and Start enables or disables the whole object with it. If
	/// Start runs before RecvPlayerInfo, the default false hides the player.
	/// </summary>
	protected bool m_bIsActive;

	/// <summary>
	/// Set by RecvMove or RecvSpeed(0). LateUpdate in EVENTING mode raises ScriptManager.m_bEvent
	/// once the player has stopped, then clears this flag so it fires once.
	/// </summary>
	private bool m_bIsScript = false;

	private float	m_fAirSpeed;
	private float	m_fAddSpeed;
	private float	m_fTarSpeed;
	/// <summary>
	/// Current forward speed. LateUpdate eases it toward m_fTarSpeed, rising at m_fAddSpeed or
	/// falling at 5 per DELTA_UPDATE.
	/// </summary>
	private float	m_fMoveSpeed;
	private float	m_fJumpHeight;

	/// <summary>
	/// Target sideways offset, changed in steps of 2.4 and kept within ±2.4 * GameManager.m_nTrack.
	/// m_fTotHori is the offset actually covered, and m_fMoveHori is this frame's requested step.
	/// </summary>
	private float	m_fTarHori;
	private float	m_fTotHori;
	private float	m_fMoveHori;
	/// <summary>
	/// Sidestep rate. Update raises it from 10 toward 30 while a sidestep is under way and resets
	/// it to 10 when the sidestep ends.
	/// </summary>
	private float	m_fSmoothHori;
	
	private float	m_fSkillSpeed;

	/// <summary>
	/// Vector3.zero means "no target". A target at the world origin therefore cannot be walked to.
	/// </summary>
	private Vector3 m_vTarPos;
	private Vector3	m_vAirSpeed;
	private Vector3	m_vVerSpeed;
	private Vector3 m_vHoriSpeed;

	private float	m_fORTime;
	/// <summary>
	/// Swap needs this to be at least 100 and resets both fields to zero.
	/// </summary>
	private float	m_fORValue;

	#region 장착 카드 정보
	private int		m_nActGage;					// 어트리뷰트 발동 포인트.

	private float	m_fSP;						// 이동 속도.
	private float	m_fAC;						// 가속도.
	private int		m_nSA;						// 스킬 어트리뷰트 발동 포인트.
	private float	m_fJH;						// 점프 가능 높이.
	private float	m_fJS;						// 공중 이동 속도.
	private float	m_fRA;						// 행동 범위.
	private float	m_fAP;						// 모니터의 밝기 증가.

	private float	m_fOR;						// 스왑의 효율.

	private int		m_nAction;					// 행동.
	private float	m_fActVal;					// 행동 값.

	private int		m_nSubAction;				// 보조 행동.

	private float	m_fSubActVal;				// 보조행동 값.
	
	private float	m_fAddAC;					// 추가된 가속도.
	private float	m_fAddJH;					// 추가된 점프높이.
	#endregion 장착 카드 정보


	private void Awake()
	{
		m_fTarHori				= 0.0f;
		m_fTotHori				= 0.0f;
		m_fMoveHori				= 0.0f;
		m_fSmoothHori			= 10.0f;

		m_fORTime				= 0.0f;
		m_fORValue				= 0.0f;

		m_fAddSpeed				= 0.0f;
		m_fAirSpeed				= 0.0f;
		m_fTarSpeed				= 0.0f;
		m_fJumpHeight			= 0.0f;
		
		m_fSkillSpeed			= 0.0f;

		m_fAddJH				= 0.0f;
		
		m_fActVal				= 0.0f;
		m_nAction				= 0;

		// The action gauge starts full, so Action is possible from the first frame.
		m_nActGage				= MAX_ACTION;

		m_nSubAction			= 0;
		m_fSubActVal			= 0.0f;

		m_vTarPos				= Vector3.zero;
		m_vAirSpeed				= Vector3.zero;
		m_vVerSpeed				= Vector3.zero;
		m_vHoriSpeed			= Vector3.zero;
	}

	private void Start()
	{
		if( (m_sCameraManager = GameManager.m_oCameraManager.GetComponent<CameraManager>()) == null ){
		}

		if( (m_sCharacter = transform.GetComponent<Character>()) == null ){
		}

		m_fAddAC = 0.0f;
		m_oWindTail = null;

		// Shows the gauge as a percent, here 100 because Awake filled it.
		GlobalObj.hud.attrActionGage.SetTargetHP( ((float)m_nActGage / (float)MAX_ACTION) * 100.0f );
		gameObject.SetActive( m_bIsActive );
	}

	private void Update()
	{
		if( GameManager.IsMode(PlayerMode.STANDBY)	== true ||
			GameManager.IsPause()					== true || 
			GameManager.IsStop()					== true )
			return;

		// While the Character is in any of these five states, no movement, gravity or fall check
		// runs.
		if( m_sCharacter.IsState(0)		== true ||
			m_sCharacter.IsState(3)		== true ||
			m_sCharacter.IsState(10)	== true ||
			m_sCharacter.IsState(11)	== true ||
			m_sCharacter.IsState(12)	== true )
			return;

		float	fChangeHori	= 0.0f;
		Vector3 vMoveSpeed	= Vector3.zero;

		if (m_fTotHori != m_fTarHori) 
		{
			// The step limit is m_fSmoothHori * DELTA_UPDATE, and the rate itself rises by 5 per
			// second. A long sidestep therefore speeds up from rate 10 toward rate 30.
			fChangeHori = Mathf.MoveTowards(m_fTotHori, m_fTarHori, (m_fSmoothHori = Mathf.MoveTowards(m_fSmoothHori, 30.0f, 5.0f * Time.deltaTime)) * _CommonDef.DELTA_UPDATE);

			//좌, 우 가속 벡터 값 구하기.
			m_fMoveHori = fChangeHori - m_fTotHori;

			// With no target direction, sidesteps follow world X. Otherwise they follow the
			// player's own right.
			if (GameManager.m_vTarDir == Vector3.zero)
				m_vHoriSpeed = Vector3.right * m_fMoveHori;
			else
				m_vHoriSpeed = transform.right * m_fMoveHori;
		}
		else
		{
			m_fMoveHori = 0.0f;
			m_fSmoothHori = 10.0f;
			m_vHoriSpeed = Vector3.zero;
		}

		// Runs before any movement, so transform.right and the sideways vector match the current
		// run direction.
		transform.rotation = Quaternion.LookRotation(GameManager.m_vMoveDir);

		if( m_vTarPos != Vector3.zero )//Player는 m_vTarPos값을 받으면서 m_vTarPos값은 Vector(0,0,0)을 벗어난다.
		{
			// Takes a step toward the target that is no longer than m_fMoveSpeed * DELTA_UPDATE,
			// expressed as an offset from the current position.
			vMoveSpeed = Vector3.MoveTowards(transform.position, m_vTarPos, m_fMoveSpeed * _CommonDef.DELTA_UPDATE) - transform.position;

			GameManager.m_vVelocity = m_sCharacter.MoveController( vMoveSpeed );

			// Arrival is tested by exact Vector3 equality, which holds once MoveTowards lands on
			// the target.
			if( m_vTarPos == transform.position )
			{
				m_fTarSpeed = 0.0f;
				m_fMoveSpeed = 0.0f;
				m_vTarPos = Vector3.zero;//Player는 m_vTarPos값을 Vector3.zero값을 사용하여 이동을 멈추고 캐릭터의 상태를 등록시킨다.
			}
			else
				m_fTarSpeed = m_fSP;
		}
		else
		{
			// Normal running: forward speed along the move direction, plus the air drift that
			// LateUpdate builds while airborne.
			vMoveSpeed = GameManager.m_vMoveDir * m_fMoveSpeed * _CommonDef.DELTA_UPDATE + m_vAirSpeed;

			GameManager.m_vVelocity = m_sCharacter.MoveController( vMoveSpeed );
		}

		if( m_fMoveHori != 0.0f )
		{
			// The sidestep counts as progress only by the size of the vector MoveController
			// returns, rounded to 5 decimals and signed by the step's direction. A blocked move
			// therefore advances m_fTotHori less.
			vMoveSpeed = m_sCharacter.MoveController( m_vHoriSpeed );
			fChangeHori = vMoveSpeed.magnitude * Time.deltaTime;
			fChangeHori = RoundToFloat( fChangeHori, 5 );

			m_fTotHori += fChangeHori * Mathf.Sign( m_fMoveHori );
			fChangeHori = RoundToFloat( m_fTotHori, 2 );

			// Snaps to the target when the total rounds to it at 2 decimals. For example, 2.3951
			// rounds to 2.40, which equals a target of 2.4.
			if( m_fTarHori == fChangeHori )
				m_fTotHori = m_fTarHori;


			GameManager.m_vVelocity += vMoveSpeed;
		}

		// The point at zero sideways offset, found by undoing m_fTotHori along the player's right.
		GameManager.m_vNavigation = transform.position + transform.right * -m_fTotHori;

		// Gravity builds up every frame. Only a grounded check resets it.
		m_vVerSpeed -= Vector3.up * GameManager.m_fGravity * _CommonDef.DELTA_UPDATE;

		m_sCharacter.MoveController( m_vVerSpeed );

		if( m_sCharacter.IsGrounded() )
		{
			m_vVerSpeed = Vector3.zero;

			// Landing after a jump returns to the run or idle state that matches the current mode.
			if( m_sCharacter.IsJump() )
			{
				if( GameManager.IsMode(PlayerMode.RUNNING) )
                    m_sCharacter.SetRunState();
				else if( GameManager.IsMode(PlayerMode.STANDING) )
                    m_sCharacter.SetIdleState();
			}
		}
		else if((m_vVerSpeed.y <= 0.0f) && (m_sCharacter.IsJumpApex()))
		{
			// Falling past the apex slows forward speed by 10 percent and switches to the landing
			// state.
			m_fMoveSpeed *= 0.9f;
			m_sCharacter.SetJumpLandState();
		}
		else if( GameManager.m_oNavigation.transform.position.y - transform.position.y >= 2.5f )
		{
			// A drop of 15 or more below the navigation object fails the mission. A drop from 2.5
			// up to 15 without jumping slows the player by 10 percent and sets state 7.
			if( GameManager.m_oNavigation.transform.position.y - transform.position.y >= 15.0f )
			{
				GlobalObj.hud.ShowMissionResult( false );
				m_sCharacter.SetState( 16 );
			}
			else if(m_sCharacter.IsJump()==false)
			{

				m_fMoveSpeed *= 0.9f;
				m_sCharacter.SetState( 7 );
			}
		}
		else if( GameManager.m_oNavigation.transform.position.y <= -10.0f )
		{
			// Both the navigation object and the player must be at or below -10 before the mission
			// fails.
			if( transform.position.y <= -10.0f )
			{
				GlobalObj.hud.ShowMissionResult( false );
				m_sCharacter.SetState( 16 );
			}
		}
	}

	private void LateUpdate()
	{
		// Unlike Update, this runs in STANDBY, and it ignores the Character's state.
		if( GameManager.IsPause() ||
			GameManager.IsStop() )
			return;

		Vector3 vMoveDir = Vector3.zero;

		// During events, a running boost ends at once, and the player halts once the target speed
		// is zero and the current speed is at or below one acceleration step.
		if( GameManager.IsMode(PlayerMode.EVENTING) )
		{
			if( m_oWindTail != null && m_oWindTail.activeSelf == true )
			{
				m_oWindTail.SetActive( false );
				m_sCharacter.DelSlideState();
				m_fMoveSpeed = m_fTarSpeed;
			}

			if( m_fTarSpeed == 0.0f && m_fMoveSpeed <= m_fAddSpeed )
			{
				GameManager.m_vVelocity = Vector3.zero;
				m_fMoveSpeed = 0.0f;

				// State 3 is set unless the Character is already in state 2.
				if( m_sCharacter.GetState()!=2 )
					m_sCharacter.SetState( 3 );

				if( m_bIsScript == true )
				{
					if( ScriptManager.m_bEvent == false)
						ScriptManager.m_bEvent = true;

					m_bIsScript = false;
				}
			}
		}
		else if( GameManager.IsMode(PlayerMode.RUNNING) )
		{
			// A stopped Character in RUNNING mode skips input, speed easing and the camera for
			// this frame.
			if(m_sCharacter.IsStop()==true)
				return ;

			// Only RUNNING mode sets a drift direction, so air drift builds only in that mode.
			vMoveDir = GameManager.m_vTarDir;

			if(m_fMoveSpeed<8.0f)
			{
				// Running never goes below 8.
				m_fMoveSpeed=8.0f;
			}
		}
		else if( m_fSkillSpeed != 0.0f && GameManager.IsMode(PlayerMode.STANDING) )
		{
			// The skill speed decays toward m_fSP at 5 per DELTA_UPDATE. Once it reaches m_fSP,
			// the slide state is cleared and the skill speed drops to zero.
			if(m_fSkillSpeed > m_fSP)
				m_fSkillSpeed = Mathf.MoveTowards( m_fSkillSpeed, m_fSP, 5.0f * _CommonDef.DELTA_UPDATE );
			else
			{
				m_sCharacter.DelSlideState();
				m_fSkillSpeed = 0;
			}
		}

		// Input is read after the mode handling and before speed easing, so a boost from a key
		// press is eased starting this same frame.
		KeyProc();

		if( GameManager.IsMode(PlayerMode.STANDING) == false &&
			GameManager.IsMode(PlayerMode.STANDBY) == false &&
			m_sCharacter.IsBuff(Buff.RUSHATTACK) == false )
		{
			// Above the target (after AddSpeed, for example), speed falls at a fixed 5 per
			// DELTA_UPDATE. Otherwise it rises at the card acceleration, and the wind effect and
			// slide state are cleared because the boost is over.
			if( m_fMoveSpeed > m_fTarSpeed )
			{
				m_fMoveSpeed = Mathf.MoveTowards( m_fMoveSpeed, m_fTarSpeed, 5.0f * _CommonDef.DELTA_UPDATE );
			}
			else
			{
				m_fMoveSpeed = Mathf.MoveTowards( m_fMoveSpeed, m_fTarSpeed, m_fAddSpeed * _CommonDef.DELTA_UPDATE );

				if( m_oWindTail != null && m_oWindTail.activeSelf == true )
				{
					m_oWindTail.SetActive( false );
					m_sCharacter.DelSlideState();
				}
			}
		}

		if( m_sCharacter.IsGrounded() == true )
		{
			m_vAirSpeed = Vector3.zero;
		}
		else
			m_vAirSpeed += vMoveDir.normalized * _CommonDef.DELTA_UPDATE * m_fAirSpeed ;

		CameraProc();
	}

	private void CameraProc()
	{
		// Maps speed to a camera value: with m_fSP = 20, speed 10 gives 0 and speed 26 gives (26 -
		// 10) / 16 = 1, and a stop gives -0.625.
		float fPercent = ((m_fMoveSpeed - m_fSP*0.5f) / (m_fSP-(m_fSP*0.19999999f) ));

		m_sCameraManager.SetPosition( fPercent );
	}

	private void KeyProc()
	{
		// The five action keys form an else-if chain, so at most one of them fires per frame, and
		// it fires on press. Jump, left, right and swap are checked separately below.
		if( GlobalObj.hud.GetKey(CommonDef.EHudKey.eHK_AttrAction) == true || Input.GetKeyDown(KeyCode.S) == true )
		{
			m_sCharacter.SkillKey();
		}
		else if( GlobalObj.hud.GetKey(CommonDef.EHudKey.eHK_FireMyCard) == true || Input.GetKeyDown(KeyCode.C) == true )
		{
			m_sCharacter.CardKey();
		}
		else if( GlobalObj.hud.GetKey(CommonDef.EHudKey.eHK_FireMyCard02) == true || Input.GetKeyDown(KeyCode.V) == true )
		{
			m_sCharacter.SubCardKey();
		}
		else if( GlobalObj.hud.GetKey(CommonDef.EHudKey.eHK_FireFriendCard) == true || Input.GetKeyDown(KeyCode.F) == true )
		{
			m_sCharacter.FriendKey();
		}
		else if( GlobalObj.hud.GetKey(CommonDef.EHudKey.eHK_Click) == true || Input.GetKeyDown(KeyCode.Return) == true )
		{
			m_sCharacter.AttackKey();
		}

		if( GlobalObj.hud.GetKey(CommonDef.EHudKey.eHK_Jump) == true || Input.GetKeyDown(KeyCode.Space) == true )
		{
			m_sCharacter.JumpKey();
		}

		// Left and right use GetKey, so holding the key calls the handler every frame. Left and
		// Right refuse while a sidestep is still under way.
		if( GlobalObj.hud.GetKey(CommonDef.EHudKey.eHK_LeftArrow) == true || Input.GetKey(KeyCode.LeftArrow) == true )
		{
			m_sCharacter.LeftKey();
		}

		if( GlobalObj.hud.GetKey(CommonDef.EHudKey.eHK_RightArrow) == true || Input.GetKey(KeyCode.RightArrow) == true )
		{
			m_sCharacter.RightKey();
		}

		if( Input.GetKeyDown( KeyCode.D ) == true )
		{
			m_sCharacter.SwapKey();
		}
		
	}

	#region 점프
	public void ActJump( float fJump )
	{
		// The vertical speed is the square root of fJump times the total jump height times
		// gravity, so four times fJump gives twice the speed. State 6 is set here, unlike in Jump.
		m_vVerSpeed = Vector3.up * Mathf.Sqrt( fJump * (m_fJumpHeight + m_fAddJH) * GameManager.m_fGravity );
		m_sCharacter.SetState( 6 );
	}

	public bool Jump()
	{
		// If either action code is a real action (100 or more), Action is tried first. The jump
		// happens whether or not it succeeds.
		if( m_nAction >= 100 || m_nSubAction >= 100 )
		{
			if( Action() == true ) { }
		}

		m_vVerSpeed = Vector3.up * Mathf.Sqrt( 0.5f * (m_fJumpHeight + m_fAddJH) * GameManager.m_fGravity );
		
		// Tells the script manager when a scripted step is waiting for this key.
		if( ScriptManager.m_eKey == Key.JUMP_KEY )
			GameManager.m_oScriptManager.SendMessage( "RecvKey", true, SendMessageOptions.DontRequireReceiver );

		GameManager.m_sPlayData.nJump++;

		return true;
	}
	#endregion 점프





	#region 좌,우,행동,스킬,스왑
	public bool Left()
	{
		// No new sidestep starts until the previous one is complete. The outermost lane is -2.4 *
		// m_nTrack, so m_nTrack = 1 gives lanes at -2.4, 0 and 2.4.
		if (m_fTotHori != m_fTarHori)
			return false;

		if( m_fTarHori <= -2.4f * GameManager.m_nTrack )
			return false;

		m_fTarHori -= 2.4f;

		if( m_nAction >= 100 || m_nSubAction >= 100 )
		{
			if( Action() == true ) { }
		}

		// The camera changes only at the centre or the outermost lane. Inner lanes keep the camera
		// as it was.
		if( m_fTarHori == 0.0f )
			m_sCameraManager.SetTarHori( 0, 0.0f );
		else if( m_fTarHori <= -2.4f*GameManager.m_nTrack )
		{
			if( GameManager.IsMode(PlayerMode.RUNNING) )
				m_sCameraManager.SetTarHori( -1, -1.0f );
			else
				m_sCameraManager.SetTarHori( -1, 0 );
		}

		if( ScriptManager.m_eKey == Key.LEFT_KEY )
			GameManager.m_oScriptManager.SendMessage( "RecvKey", true, SendMessageOptions.DontRequireReceiver );

		return true;
	}

	public bool Right()
	{
		// Mirrors Left, with the limit at +2.4 * m_nTrack.
		if (m_fTotHori != m_fTarHori)
			return false;

		if( m_fTarHori >= 2.4f * GameManager.m_nTrack )
			return false;

		m_fTarHori += 2.4f;

		if( m_nAction >= 100 || m_nSubAction >= 100 )
		{
			if( Action() == true ) { }
		}

		if( m_fTarHori == 0.0f )
			m_sCameraManager.SetTarHori( 0, 0.0f );
		else if(m_fTarHori>=2.4f*GameManager.m_nTrack )
		{
			if( GameManager.IsMode(PlayerMode.RUNNING) )
				m_sCameraManager.SetTarHori( 1, 1.0f );
			else
				m_sCameraManager.SetTarHori( 1, 0 );
		}

		if( ScriptManager.m_eKey == Key.RIHGT_KEY )
			GameManager.m_oScriptManager.SendMessage( "RecvKey", true, SendMessageOptions.DontRequireReceiver );

		return true;
	}

	public bool Action()
	{
		// Needs RUNNING mode, a full gauge and at least half the base speed. With m_fSP = 20,
		// speed 9 fails.
		if(!GameManager.IsMode(PlayerMode.RUNNING))
			return false;

		if( m_nActGage < MAX_ACTION || m_fMoveSpeed < m_fSP * 0.5f )
			return false;

		RaycastHit hit;
		Transform	oAction;

		if( (oAction = transform.FindChild( "RAPos" )) == null )
		{
			return false;
		}

		// Casts from the child "RAPos" up to m_fRA on the EnemyCastCollider layer, and only a
		// collider tagged Enemy counts.
		if( Physics.Raycast( oAction.position, oAction.forward, out hit, m_fRA, 1<<LayerMask.NameToLayer("EnemyCastCollider") ) &&
			hit.collider.gameObject.CompareTag("Enemy") == true )
		{
			// Code 100 sends RecvDead up the hit object's hierarchy, and 101 boosts speed by the
			// action value. Each of these spends one gauge point, and 102 and 103 do nothing.
			switch( m_nAction )
			{
				case 100:
				{
					hit.collider.gameObject.SendMessageUpwards( "RecvDead", true, SendMessageOptions.DontRequireReceiver );
					RecvActValue( -1 );

					break;
				}

				case 101:
				{
					AddSpeed( m_fActVal );
					RecvActValue( -1 );
					break;
				}

				case 102:
				{
					break;
				}

				case 103:
				{
					break;
				}
			}

			// A sub action with the same code as the main one is skipped, so it is never applied
			// twice. Main 100 with sub 101 costs 2 points, taking the gauge from 5 to 3.
			if( m_nAction != m_nSubAction )
			{
				switch( m_nSubAction )
				{
					case 100:
					{
						hit.collider.gameObject.SendMessageUpwards( "RecvDead", true, SendMessageOptions.DontRequireReceiver );
						RecvActValue( -1 );

						break;
					}

					case 101:
					{
						AddSpeed( m_fSubActVal );
						RecvActValue( -1 );
						break;
					}

					case 102:
					{
						break;
					}

					case 103:
					{
						break;
					}
				}
			}

            // Counted as a success for any enemy hit, including codes 102 and 103.
            GameManager.m_sPlayData.nAction++;

			return true;
		}

		return false;
	}

	public bool Skill()
	{
		// Only checks that the gauge covers the skill cost. SkillActValue spends it.
		if(m_nActGage < m_nSA)
			return false;

		return true;
	}

	public bool Swap()
	{
		if(m_fORValue < 100.0f)
			return false;

		if( m_oWindTail != null && m_oWindTail.activeSelf == true )
		{
			m_oWindTail.SetActive( false );
			m_sCharacter.DelSlideState();
		}

		m_fORTime	= 0.0f;
		m_fORValue	= 0.0f;

		// Captures the motion and state that the incoming player restores in RecvSwap.
		SwapInfo sSwapInfo;
		
		sSwapInfo.nState		= m_sCharacter.GetState();

		sSwapInfo.fTarHori		= m_fTarHori;
		sSwapInfo.fTotHori		= m_fTotHori;
		sSwapInfo.fTarSpeed		= m_fTarSpeed;
		sSwapInfo.fMoveSpeed	= m_fMoveSpeed;
		sSwapInfo.vVerSpeed		= m_vVerSpeed;

		GameManager.SwapPlayer( sSwapInfo );

		GlobalObj.hud.robotSwapGage.transform.Find( "MaxForeSpr" ).gameObject.SetActive( false );

		return true;
	}

	#endregion 좌,우,행동,스킬,스왑





	#region 상태
	public bool Dead()
	{
		// Speed is zeroed first and CameraProc does not change it, so the return value is true.
		m_fMoveSpeed = 0.0f;
		GameManager.m_vVelocity = Vector3.zero;

		if( m_oWindTail != null && m_oWindTail.activeSelf == true )
		{
			m_oWindTail.SetActive( false );
			m_sCharacter.DelSlideState();
		}

		GlobalObj.HPGage.SetTargetHP( m_sCharacter.GetTargetHP() );

		CameraProc();

		return (m_fMoveSpeed == 0.0f ? true : false);
	}

	public bool Damage()
	{
		if( GameManager.IsMode(PlayerMode.RUNNING) ) 
		{
			// When running, each hit removes half the target speed, stopping at zero. With a
			// target of 20, 25 becomes 15 and 8 becomes 0.
			if( m_fMoveSpeed > m_fTarSpeed * 0.5f )
				m_fMoveSpeed -= m_fTarSpeed * 0.5f;
			else
				m_fMoveSpeed = 0.0f;
		}

		if( m_oWindTail != null && m_oWindTail.activeSelf == true )
		{
			m_oWindTail.SetActive( false );
			m_sCharacter.DelSlideState();
		}

		CameraProc();

		return (m_fMoveSpeed == 0.0f ? true : false);
	}

	public void AddSpeed( float	fAddSpeed )
	{
		if( GameManager.IsMode(PlayerMode.STANDING) == true )
			return;

		if( fAddSpeed > 0 )
		{
			// A positive value jumps the current speed to m_fSP * (1 + fAddSpeed), for example 20
			// * 1.5 = 30. LateUpdate then brings it back down to m_fTarSpeed.
			m_fMoveSpeed = m_fSP + m_fSP * fAddSpeed;
		
			if( m_oWindTail == null )
			{
				// The wind effect is created once from effect slot 14, attached to the player and
				// reused afterwards.
				if( (m_oWindTail = Instantiate( GameManager.m_oEffectList[14], transform.position + transform.forward * 3.0f + transform.up * 2.0f, transform.rotation ) as GameObject) != null )
				{
					m_oWindTail.transform.parent = transform;
					m_oWindTail.SetActive( true );
				}
			}
			else
			{
				m_oWindTail.SetActive( true );
			}

			CameraProc();
		}
		else
		{
			// Zero or less changes the target instead: AddSpeed(0) restores m_fSP, and a negative
			// value lowers the target and caps the current speed at it.
			m_fTarSpeed = m_fSP + m_fSP * fAddSpeed;

			if( m_fMoveSpeed > m_fTarSpeed )
			{
				m_fMoveSpeed = m_fTarSpeed;
				CameraProc();
			}
		}
	}
	
	public void SetSkillSpeed( float fSkillSpeed )
	{
		// Uses the same scaling as AddSpeed: 0.5 on m_fSP = 20 gives 30.
		m_fSkillSpeed = m_fSP + m_fSP * fSkillSpeed;
	}
	#endregion 상태





	#region 이벤트
	public void RecvSwap( SwapInfo sSwapInfo )
	{
		// Init runs before the saved state is applied, so the restored state and motion come after
		// it.
		m_sCharacter.Init();

		m_sCharacter.SetState(sSwapInfo.nState);

		m_fTarHori		= sSwapInfo.fTarHori;
		m_fTotHori		= sSwapInfo.fTotHori;
		m_fTarSpeed		= sSwapInfo.fTarSpeed;
		m_fMoveSpeed	= sSwapInfo.fMoveSpeed;
		m_vVerSpeed		= sSwapInfo.vVerSpeed;

		// HP정보 초기화
		GameManager.m_sPlayer		= this;
		GameManager.m_sCharacter	= m_sCharacter;

		GlobalObj.hud.robotSwapGage.SetTargetHP( m_fORValue );

        GlobalObj.hud.myHPGage.SetRobotType(m_sCharacter.GetNO());
        GlobalObj.hud.myHPGage.SetTargetHP(m_sCharacter.GetTargetHP());
	}

	public void RecvMove( Vector3 vPos )
	{
		m_fTarHori = 0.0f;

		// Sets the target point, and Update then walks straight to it. Clearing m_fTarHori ends
		// any sidestep.
		m_vTarPos = vPos;

		if( ScriptManager.m_bEvent == false )
			m_bIsScript = true;

		m_sCameraManager.SetTarHori( 0, 0.0f );
		m_sCharacter.SetTrack( 0 );
		m_sCharacter.SetState( 4 );
    }

    // X좌표.
    public void RecvHori( float fHori )
    {
        // Offsets beyond the outermost lane are ignored. AddSpeed(0) below resets the target speed
        // to m_fSP, except in STANDING mode.
        if( fHori > 2.4f * GameManager.m_nTrack || fHori < 2.4f * -GameManager.m_nTrack )
			return ;

        if( fHori != m_fTarHori )
		{
			m_fTarHori = fHori;
		}
		
		AddSpeed( 0 );
		m_sCharacter.DelSlideState();
		m_sCameraManager.SetTarHori( 0, 0.0f );
    }

	public void RecvSpeed( float fSpeed )
	{
		// Works only in EVENTING. A value of 0 halts the player and flags the script, a positive
		// value sets the target speed, and a negative value restores m_fSP.
		if(!GameManager.IsMode(PlayerMode.EVENTING))
			return;

		if( fSpeed == 0 )
		{
			m_fTarSpeed = fSpeed;
			m_bIsScript = true;
		}
		else if(fSpeed > 0)
			m_fTarSpeed = fSpeed;
		else
			AddSpeed( 0 );

		// A new speed cancels any walk to a target point.
		if(m_vTarPos!=Vector3.zero)
		{
			m_vTarPos=Vector3.zero;
		}

		m_sCharacter.SetState( 4 );
	}

	public void RecvState( int nState )
	{
		m_sCharacter.SetState( nState );
	}

	public void RecvPlayerInfo( PlayerInfo sPlayerInfo )
	{
		// Turns raw card stats into game units: fSP 50 gives 25, fAC 30 gives 3, fJH 100 gives
		// 0.35 and fRA 12 gives 20.
		m_fSP		= sPlayerInfo.fSP * 0.2f + 15.0f;
		m_fAC		= sPlayerInfo.fAC / 10.0f;	
		m_nSA		= sPlayerInfo.nSA;
		m_fJH		= sPlayerInfo.fJH * 0.002f + 0.15f;
		m_fJS		= sPlayerInfo.fJS;
		m_fRA		= sPlayerInfo.fRA + 8.0f;
		m_fAP		= sPlayerInfo.fAP * 0.03f;
		m_fOR		= sPlayerInfo.fOR;

		m_nAction	= sPlayerInfo.nAction;					// 행동.
		m_fActVal	= sPlayerInfo.fValue;

		m_nSubAction	= sPlayerInfo.nSubAction;			// 보조행동.
		m_fSubActVal	= sPlayerInfo.fSubValue;


		// The base speed, acceleration, jump height and air speed become the working values used
		// by the movement code.
		m_fTarSpeed		= m_fSP;
		m_fAddSpeed		= m_fAC;

		m_fJumpHeight	= m_fJH;
		m_fAirSpeed		= m_fJS;

		m_bIsActive		= sPlayerInfo.bActive;
	}

	public void RecvActValue( int nValue )
	{
		// Gains are ignored when the gauge is full, and the result is clamped to 0..MAX_ACTION. A
		// gauge of 4 with +3 reaches 5 and turns the charge effect on, while 2 with -5 becomes 0.
		if( m_nActGage >= MAX_ACTION && nValue > 0 )
			return ;

		m_nActGage += nValue;

		if( m_nActGage >= MAX_ACTION )
		{
			m_nActGage = MAX_ACTION;

			m_sCharacter.SetActionEffect();
			m_sCharacter.SetChargeEffect( true );
		}
		else
		{
			if( m_nActGage < 0 )
				m_nActGage = 0;

			m_sCharacter.SetChargeEffect( false );
		}

		GlobalObj.hud.attrActionGage.SetTargetHP( ((float)m_nActGage / (float)MAX_ACTION) * 100.0f );
	}

	public void SetAddAbility()
	{
		// Adds the acceleration bonus from memory card slot 2. DelAddAbility removes it, so calls
		// must be paired to keep m_fAddAC balanced.
		m_fAddAC		+= GlobalObj.gameStartInfo.lMemoryCardSlot[2].fAttrAccelelation;

		m_fAddSpeed		= m_fAC + m_fAddAC;
	}

	public void DelAddAbility()
	{
		m_fAddAC		-= GlobalObj.gameStartInfo.lMemoryCardSlot[2].fAttrAccelelation;

		m_fAddSpeed		= m_fAC + m_fAddAC;
	}

	public void SkillActValue()
	{
		RecvActValue( -m_nSA );
	}
	#endregion 이벤트
		




	#region 외부 정보 리턴 함수
	public float GetMoveSpeed()
	{
		return m_fMoveSpeed;
	}

	public int GetTrack()
	{
		// Lane index from the target offset: 4.8 gives 2 and -2.4 gives -1.
		return Mathf.RoundToInt(m_fTarHori/2.4f);
	}
	#endregion 외부 정보 리턴 함수





	/// <summary>
	/// 스킬 어트리뷰트 점프 높이 값 설정 함수
	/// </summary>
	/// <param name="fAddJH">Attribute에 설정된 높이 값</param>
	public void SetAddJH( float fAddJH )
	{
		// Added to the card jump height in both Jump and ActJump.
		m_fAddJH = fAddJH;
	}





	/// <summary>
	/// 소수점을 지정 자리에서 반올림하는 함수.
	/// </summary>
	/// <param name="fValue">반올림할 값</param>
	/// <param name="nDig">소수점 자리 수</param>
	/// <returns>float</returns>
	public float RoundToFloat( float fValue, int nDig )
	{
		// Rounds half up at nDig decimals: 1.23456 with nDig 2 gives floor(123.956) / 100 = 1.23.
		return Mathf.Floor(fValue * Mathf.Pow(10.0f, nDig) + 0.5f) / Mathf.Pow(10.0f, nDig);

	}
}
