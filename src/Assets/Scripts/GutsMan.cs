/*
 * Drives one Character subclass with extra states for skills, carrying and throwing a rock,
 * diving, leaping and summoning, all layered on the base state machine. Each frame Update either
 * runs only buffs, rendering and animation from GameManager.m_vVelocity (when m_nType is 6), or
 * runs AIProc, which rolls random numbers to pick an action, then buffs, movement and rendering.
 * SetState cross-fades the clip for each state, using the rock-carrying variants while m_bIsRock
 * is set, and passes states it does not handle to the base. m_bIsRock is set on pickup and leap,
 * cleared by the AI throw and by death, and each change also shows or hides the "rock" child. The
 * key handlers call the base check first, then the m_sPlayer object, and change state only if both
 * succeed.
 */
using UnityEngine;
using System.Text;

public class GutsMan : Character
{
	/// <summary>
	/// Extra state ids that SetState, AnimationProc, SetAnimationEnabled and AIProc handle in this
	/// class instead of passing them to the base.
	/// </summary>
	public const int SKILL_STATE = 17;
	public const int SKYSKILL_STATE = 18;
	public const int PICKUPROCK_STATE = 19;
	public const int DIVE_STATE = 20;
	public const int LEAP_STATE = 21;
    public const int BOSSSUMMON_STATE = 22;
	public const int AIRATTACK_STATE = SKYATTACK_STATE;

	public AnimationClip m_SkillAnimationClip = null;
	public AnimationClip m_DiveAnimationClip = null;
	public AnimationClip m_LeapAnimationClip = null;
	public AnimationClip m_IdleArmAnimationClip = null;
	public AnimationClip m_IdleRockAnimationClip = null;
	public AnimationClip m_BreakArmAnimationClip = null;
	public AnimationClip m_RunRockAnimationClip = null;
	public AnimationClip m_MoveRockAnimationClip = null;
	public AnimationClip m_PickupRockAnimationClip = null;
	public AnimationClip m_JumpApexRockAnimationClip = null;
	public AnimationClip m_JumpLandRockAnimationClip = null;
	public AnimationClip m_BossSummonAnimationClip = null;
	
	/// <summary>
	/// Bone subtree used as the mixing transform, so that layered attack, skill and break-arm clips
	/// animate only that part of the hierarchy.
	/// </summary>
	Transform m_tMixTransform;

	/// <summary>
	/// Picks the rock variant of idle, run, move and jump clips, and makes AIProc favour throwing
	/// over picking up or diving.
	/// </summary>
	bool m_bIsRock = false;
	/// <summary>
	/// Earliest Time.time at which AIProc may end a dive with Leap.
	/// </summary>
	float m_fDiveTime = 0;
	
	public override void Awake()
	{
		base.Awake();

		m_tMixTransform = transform.Find("pl020_null/pl0000/pl0001");

		m_nJumpSound = GameManager.LoadSound("Sound/Player/G_Jump" );
		m_nDeadSound = GameManager.LoadSound("Sound/Player/G_Dead" );
		m_nDamageSound = GameManager.LoadSound("Sound/Player/G_Damage" );
		m_nBulletSound = GameManager.LoadSound("Sound/Player/G_Bullet" );
		m_nAttackSound = GameManager.LoadSound("Sound/Player/G_Attack");
	}

	public override void Start()
	{
		base.Start();
		
		// Animation speeds read by the base class; the jump apex and land speeds are also applied
		// directly in SetState below.
		m_fRunMaxAniSpeed = 1.4f;
		m_fWalkMaxAniSpeed = 1.0f;
		m_fJumpApexAniSpeed = 1.0f;
		m_fJumpLandAniSpeed = 0.4f;
		
		m_vIcePos.Set(0, 1.8f, 0);
		m_vIceSize.Set(1.6f, 2.5f, 1.5f);
		m_tIceParent = transform.FindChild("pl020_null/pl0000");

		Init();
	}

	public void Update()
	{
		// Nothing advances while the game is paused or stopped, or after death.
		if(GameManager.IsPause()||GameManager.IsStop()) return;
		if(m_nCurState==DEAD_STATE) return;

		if(m_nType==6)
		{
			BuffProc();
			RenderProc();

			AnimationProc(GameManager.m_vVelocity);
		}
		else
		{
			AIProc();
			BuffProc();
			MoveProc();
			RenderProc();
		}
	}

	public override void Init()
	{
		base.Init();
	}
	
	public override bool AIProc()
	{
		if(base.AIProc()==false) return false;

		switch(m_nCurState)
		{
            case PICKUPROCK_STATE :
                // Holds the pickup state until its clip ends, then drops to state 0 before rolling
                // a new action in the same call.
                if(m_Animation.IsPlaying(m_PickupRockAnimationClip.name)==true) return false;
                SetState(0);
                break;

            case DIVE_STATE :
                // A dive ends only after both its clip has finished and the random delay set in
                // Dive has passed. Leap then moves the character and enters LEAP_STATE.
                if(m_Animation.IsPlaying(m_DiveAnimationClip.name)==true) return false;
                else
                {
                    if(m_fDiveTime > Time.time ) return false;
                    Leap();
                    return true;
                }
			case LEAP_STATE : 
				if(m_Animation.IsPlaying(m_LeapAnimationClip.name)==false) break;
				return false;
					
            case BOSSSUMMON_STATE : 
				if(m_Animation.IsPlaying(m_BossSummonAnimationClip.name)==true) return false;
				SetState(0);
				break;
		}

		// A pending AI move vector takes priority over any random action.
		if(m_vAIMove!=Vector3.zero)
		{
			SetState(RUN_STATE);

			return false;
		}

		int nRand = 0;
		int nValue = Random.Range(0, 10);
		
		// nValue is in 0..9. With m_fNum 1 the divisor is 3, so values 1, 2, 4, 5, 7 and 8 (6 of
		// 10) reach the first branch and 0, 3, 6 and 9 the else branch. A larger m_fNum raises
		// that share.
		if(nValue%(2+Mathf.RoundToInt(m_fNum))>0)
		{
			// Within one track of the character, an even roll throws a held rock (5) or summons
			// when none is active (6). Otherwise it picks 2 or 3, since Random.Range's integer
			// maximum is exclusive.
			if(Mathf.Abs(m_nTrack-GameManager.m_sCharacter.GetTrack())<2)
			{
				if(nValue%2==0)
				{
					if(m_bIsRock) nRand = 5;
					else if(GameManager.m_bSummon==false) nRand = 6;
					else nRand = Random.Range(2, 4);
				}
				else
				{
					if(m_bIsRock) nRand = 4;
					else nRand = Random.Range(2, 4);
				}
			}
			else
			{
				// Farther away, a rock holder throws or side-moves, and an empty-handed one picks
				// 2, 3 or 4.
				if(m_bIsRock && nValue%2==0) nRand = Random.Range(4, 6);
				else if(m_bIsRock) nRand = 4;
				else nRand = Random.Range(2, 5);
			}
		}
		else
		{
			// The low branch idles, jumps, picks up or dives only when even and not holding a
			// rock; every other case side-moves.
			if(nValue%2==0 && m_bIsRock==false) nRand = Random.Range(0, 4);
			else nRand = 4;
		}

		switch(nRand)
		{
            case 0 :
                transform.rotation = m_qAIDir;

                SetState(IDLE_STATE);
                break;

			case 1 :
				transform.rotation = m_qAIDir;
				// Upward speed is sqrt(0.1 × gravity); for example, a gravity of 10 gives 1.0.
				m_vAIVer = Vector3.up*Mathf.Sqrt(0.1f*GameManager.m_fGravity);
				SetState(JUMPAPEX_STATE);
				break;

			case 2 :
                // Already holding a rock, nothing changes, but AIProc still returns true.
                if(m_bIsRock) break;

                transform.rotation = m_qAIDir;
                SetState(PICKUPROCK_STATE);
				break;
            case 3 : Dive();
				break;

			case 4 :
				int nRand1 = 0;
				// The offset either heads for m_sPlayer's track or is random in [-2N, 2N], where N
				// is GameManager.m_nTrack.
				if(Random.Range(0,10)%(2+Mathf.RoundToInt(m_fNum))>0)
					nRand1 = GameManager.m_sPlayer.GetTrack()-m_nTrack;
				else 
					nRand1 = Random.Range(GameManager.m_nTrack*-2, GameManager.m_nTrack*2+1);	

				// Clamps the destination to [-N, N]. With N 2, track 1 and offset 3, 1+3 exceeds
				// 2, so the offset becomes 1.
				if(m_nTrack+nRand1<-GameManager.m_nTrack)
					nRand1 = -GameManager.m_nTrack-m_nTrack;
				else if(m_nTrack+nRand1>GameManager.m_nTrack)
					nRand1 = GameManager.m_nTrack-m_nTrack;
				
				// A zero offset is forced non-zero. From an edge track it picks a step inward of
				// up to 2N, which still lands inside the range.
				if(nRand1==0)
				{
					if(m_nTrack==-GameManager.m_nTrack)
						nRand1 = Random.Range(1, GameManager.m_nTrack*2+1);
					else if(m_nTrack==GameManager.m_nTrack)
						nRand1 = Random.Range(GameManager.m_nTrack*-2, 0);
					else nRand1 = (Random.Range(0, 2)==0)?1:-1;
				}
					
				SetSideMove(nRand1);
				break;
			
			case 5 :
				transform.rotation = m_qAIDir;
				// A failed Attack leaves the rock held and skips the bullet timer.
				if(Attack()==false) return false;
				SetState(ATTACK_STATE);
				// The next bullet time is now plus the base and added attack speed.
				m_fBulTime = Time.time+(m_fAS+m_fAddAS);

				m_bIsRock = false;
				transform.FindChild("rock").gameObject.SetActive(m_bIsRock);
				break;

            case 6 : 
                transform.rotation = m_qAIDir;
                SetState(BOSSSUMMON_STATE);
                break;
		}

		return true;
	}

	public override void MoveProc()
	{
		// No base movement while diving, so the position holds until Leap shifts it.
		if(IsState(DIVE_STATE)) return;

		base.MoveProc();
	}

	public override void AnimationProc(Vector3 vVelocity)
	{
		if(m_Animation==null) return;

		switch(m_nCurState)
		{
			case SKILL_STATE : 
				// Once the skill clip ends, the state returns to run or idle depending on the
				// player mode. In any other mode it stays in SKILL_STATE.
				if(m_Animation.IsPlaying(m_SkillAnimationClip.name)!=true)
				{
					if(GameManager.IsMode(PlayerMode.RUNNING))
						SetState(RUN_STATE);
					else if(GameManager.IsMode(PlayerMode.STANDING))
						SetState(IDLE_STATE);
				}
				break;
			
			case SKYSKILL_STATE : 
				if(m_Animation.IsPlaying(m_SkillAnimationClip.name)!=true)
					SetState(JUMPAPEX_STATE);
				break;
			
			case PICKUPROCK_STATE : 
				if(m_Animation.IsPlaying(m_PickupRockAnimationClip.name)!=true)
				{
					if(GameManager.IsMode(PlayerMode.RUNNING))
						SetState(RUN_STATE);
					else if(GameManager.IsMode(PlayerMode.STANDING))
						SetState(IDLE_STATE);
				}
				break;

			default : base.AnimationProc(vVelocity);break;
		}
	}

	public override void SetState(int nNextState)
	{
		if(m_nCurState==DEAD_STATE) return;
		// Re-entering the current state is ignored, so clips are not restarted each frame.
		if(m_nCurState==nNextState) return;

		switch(nNextState)
		{
			case 12 : break;

			default : 
				// Leaving BREAK_STATE while holding a rock undoes the layer-2 mixing that the
				// BREAK_STATE case adds. This is skipped when the next state is 12.
				switch(m_nCurState)
				{
					case BREAK_STATE : 
						if(m_bIsRock)
						{
							m_Animation[m_BreakArmAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
							m_Animation[m_BreakArmAnimationClip.name].layer = 0;
						}
						break;
				}
				break;
		}

		// The dust object is shown for move and run, and for attack or skill while in running
		// mode. It is hidden for every other next state, including ones passed to the base.
		if( ( nNextState == MOVE_STATE || nNextState == RUN_STATE ) 
            || ( GameManager.IsMode(PlayerMode.RUNNING) 
            && (nNextState == ATTACK_STATE 
               || nNextState == SKILL_STATE)
              ) 
          )
        {
            if (m_oDust.activeSelf == false) m_oDust.SetActive(true);
        }
        else
        {
            if (m_oDust.activeSelf) m_oDust.SetActive(false);
        }

		switch(nNextState)
		{
			case IDLE_STATE : 
				if(m_bIsRock)
				{
					m_Animation[m_IdleRockAnimationClip.name].wrapMode = WrapMode.Loop;
					m_Animation.CrossFade(m_IdleRockAnimationClip.name);
				}
				else
				{
					m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Loop;
					m_Animation.CrossFade(m_IdleAnimationClip.name);
				}
				break;

			case BREAK_STATE : 
				if(m_bIsRock)
				{
					// With a rock, the arm break clip runs on layer 2 over m_tMixTransform, on top
					// of the full-body break clip cross-faded just after it.
					m_Animation[m_BreakArmAnimationClip.name].AddMixingTransform (m_tMixTransform);
					m_Animation[m_BreakArmAnimationClip.name].wrapMode = WrapMode.ClampForever;
					m_Animation[m_BreakArmAnimationClip.name].layer = 0x02;
					m_Animation.CrossFade(m_BreakArmAnimationClip.name);
				}
				m_Animation[m_BreakAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_BreakAnimationClip.name);
				break;

			case RUN_STATE :
				if(m_bIsRock)
				{
					m_Animation[m_RunRockAnimationClip.name].wrapMode = WrapMode.Loop;
					m_Animation.CrossFade(m_RunRockAnimationClip.name);
				}
				else
				{
					m_Animation[m_RunAnimationClip.name].wrapMode = WrapMode.Loop;
					m_Animation.CrossFade(m_RunAnimationClip.name);
				}
				break;

			case MOVE_STATE : 
				if(m_bIsRock)
				{
					m_Animation[m_MoveRockAnimationClip.name].wrapMode = WrapMode.Once;
					m_Animation.CrossFade(m_MoveRockAnimationClip.name);
				}
				else
				{
					m_Animation[m_MoveAnimationClip.name].wrapMode = WrapMode.Once;
					m_Animation.CrossFade(m_MoveAnimationClip.name, 0.1f);
				}
				break;

			case JUMPAPEX_STATE : 
				if(m_bIsRock)
				{
					m_Animation[m_JumpApexRockAnimationClip.name].wrapMode = WrapMode.ClampForever;
					m_Animation[m_JumpApexRockAnimationClip.name].speed = m_fJumpApexAniSpeed;
					m_Animation.CrossFade(m_JumpApexRockAnimationClip.name);
				}
				else
				{
					m_Animation[m_JumpApexAnimationClip.name].wrapMode = WrapMode.ClampForever;
					m_Animation[m_JumpApexAnimationClip.name].speed = m_fJumpApexAniSpeed;
					m_Animation.CrossFade(m_JumpApexAnimationClip.name);
				}
				GameManager.m_sCameraManager.PlayEffSound(m_nJumpSound);
				break;

			case JUMPLAND_STATE : 
				if(m_bIsRock)
				{
					m_Animation[m_JumpLandRockAnimationClip.name].wrapMode = WrapMode.ClampForever;
					m_Animation[m_JumpLandRockAnimationClip.name].speed = m_fJumpLandAniSpeed;
					m_Animation.CrossFade(m_JumpLandRockAnimationClip.name);
				}
				else
				{
					m_Animation[m_JumpLandAnimationClip.name].wrapMode = WrapMode.ClampForever;
					m_Animation[m_JumpLandAnimationClip.name].speed = m_fJumpLandAniSpeed;
					m_Animation.CrossFade(m_JumpLandAnimationClip.name);
				}
				break;

			case ATTACK_STATE :
				if(m_nType==6)
				{
					// The layer checks stop the mixing transform from being added twice. In
					// running mode the attack clip drives only m_tMixTransform on layer 1;
					// standing mode returns it to full body on layer 0.
					if(GameManager.IsMode(PlayerMode.RUNNING) && m_Animation[m_AttackAnimationClip.name].layer==0x00)
					{
						m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
						m_Animation[m_AttackAnimationClip.name].layer = 0x01;
					}
					else if(GameManager.IsMode(PlayerMode.STANDING) && m_Animation[m_AttackAnimationClip.name].layer==0x01)
					{
						m_Animation[m_AttackAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
						m_Animation[m_AttackAnimationClip.name].layer = 0x00;
					}
				}
				m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_AttackAnimationClip.name, 0.2f);
				GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
				break;

			case DEAD_STATE : 
				m_Animation[m_DeadAnimationClip.name].wrapMode = WrapMode.ClampForever;
				m_Animation[m_DeadAnimationClip.name].speed = 0.3f;
				m_Animation.CrossFade(m_DeadAnimationClip.name);
				GameManager.m_sCameraManager.PlayEffSound(m_nDeadSound);

				m_bIsRock = false;
				transform.FindChild("rock").gameObject.SetActive(m_bIsRock);
				
				SetDead();
				break;
			
			case AIRATTACK_STATE : 
				// AIRATTACK_STATE is the base SKYATTACK_STATE id. The clip stays on layer 1
				// afterwards; only the ATTACK_STATE branch for m_nType 6 in standing mode moves it
				// back.
				if(m_Animation[m_AttackAnimationClip.name].layer==0x00)
				{
					m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
					m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
					m_Animation[m_AttackAnimationClip.name].layer = 0x01;
				}
                m_Animation.CrossFade(m_AttackAnimationClip.name, 0.2f);
				break;
            case SKILL_STATE : 
				if(m_nType==6)
				{
					if(GameManager.IsMode(PlayerMode.RUNNING) && m_Animation[m_SkillAnimationClip.name].layer==0x00)
					{
						m_Animation[m_SkillAnimationClip.name].AddMixingTransform(m_tMixTransform);
						m_Animation[m_SkillAnimationClip.name].layer = 0x01;
					}
					else if(GameManager.IsMode(PlayerMode.STANDING) && m_Animation[m_SkillAnimationClip.name].layer==0x01)
					{
						m_Animation[m_SkillAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
						m_Animation[m_SkillAnimationClip.name].layer = 0x00;
					}
				}
				m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_SkillAnimationClip.name);
				GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
				break;

			case SKYSKILL_STATE : 
				if(m_Animation[m_SkillAnimationClip.name].layer==0x00)
				{
					m_Animation[m_SkillAnimationClip.name].AddMixingTransform(m_tMixTransform);
					m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
					m_Animation[m_SkillAnimationClip.name].layer = 0x01;
				}
                m_Animation.CrossFade(m_SkillAnimationClip.name);
				break;
			case PICKUPROCK_STATE : 
                m_Animation[m_PickupRockAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_PickupRockAnimationClip.name);

				m_bIsRock = true;
				transform.FindChild("rock").gameObject.SetActive(m_bIsRock);
				// Plays the same-named clip on the rock child's own Animation so the rock moves
				// with the pickup.
				transform.FindChild("rock").animation.Play(m_PickupRockAnimationClip.name);
				break;
			case DIVE_STATE : 
				m_Animation[m_DiveAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_DiveAnimationClip.name);
				break;
			case LEAP_STATE : 
				m_Animation[m_LeapAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_LeapAnimationClip.name);

				// Leaping sets the rock flag, so every dive ends with a rock held and the AI then
				// prefers throwing.
				m_bIsRock = true;
				transform.FindChild("rock").gameObject.SetActive(m_bIsRock);
				break;
            case BOSSSUMMON_STATE : 
				m_Animation[m_BossSummonAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_BossSummonAnimationClip.name);
				break;
			default :
				// Returns early so the base's handling is not followed by a second state update
				// below.
				base.SetState(nNextState); return;
		}
		
		// Only states handled in this method are recorded here.
		m_nPreState = m_nCurState;
		m_nCurState = nNextState;
	}
	
	public override void SetAnimationEnabled(int nState, bool bEnabled)
	{
		// Enabling makes nState current without playing or cross-fading anything; disabling leaves
		// the state as it is.
		if(bEnabled==true)
		{
			m_nPreState = m_nCurState;
			m_nCurState = nState;
		}

		switch(nState)
		{
			case IDLE_STATE : 
				// The variant is chosen from the current m_bIsRock, so the flag must match the one
				// used when the clip started.
				if(m_bIsRock)
					m_Animation[m_IdleRockAnimationClip.name].enabled = bEnabled;
				else
					m_Animation[m_IdleAnimationClip.name].enabled = bEnabled;
				break;

			// Only the full-body break clip is toggled, not the arm clip.
			case BREAK_STATE : m_Animation[m_BreakAnimationClip.name].enabled = bEnabled;break;

			case RUN_STATE :
				if(m_bIsRock)
					m_Animation[m_RunRockAnimationClip.name].enabled = bEnabled;
				else
					m_Animation[m_RunAnimationClip.name].enabled = bEnabled;
				break;

			case MOVE_STATE : 
				if(m_bIsRock)
					m_Animation[m_MoveRockAnimationClip.name].enabled = bEnabled;
				else
					m_Animation[m_MoveAnimationClip.name].enabled = bEnabled;
				break;

			case JUMPAPEX_STATE : 
				if(m_bIsRock)
					m_Animation[m_JumpApexRockAnimationClip.name].enabled = bEnabled;
				else
					m_Animation[m_JumpApexAnimationClip.name].enabled = bEnabled;
				break;

			case JUMPLAND_STATE : 
				if(m_bIsRock)
					m_Animation[m_JumpLandRockAnimationClip.name].enabled = bEnabled;
				else
					m_Animation[m_JumpLandAnimationClip.name].enabled = bEnabled;
				break;

			case PICKUPROCK_STATE : 
				m_Animation[m_PickupRockAnimationClip.name].enabled = bEnabled;
				transform.FindChild("rock").animation.enabled = bEnabled;
				break;

			case DIVE_STATE : m_Animation[m_DiveAnimationClip.name].enabled = bEnabled;break;
			case LEAP_STATE : m_Animation[m_LeapAnimationClip.name].enabled = bEnabled;break;
			
			case SKILL_STATE : m_Animation[m_SkillAnimationClip.name].enabled = bEnabled;break;
			case SKYSKILL_STATE : 
				// Sky skill toggles the jump apex and land clips too. It uses the non-rock
				// versions whatever m_bIsRock is.
				m_Animation[m_SkillAnimationClip.name].enabled = bEnabled;
				m_Animation[m_JumpApexAnimationClip.name].enabled = bEnabled;
				m_Animation[m_JumpLandAnimationClip.name].enabled = bEnabled;
				break;
			case BOSSSUMMON_STATE : m_Animation[m_BossSummonAnimationClip.name].enabled = bEnabled;break;
			
			default : 
				base.SetAnimationEnabled(nState, bEnabled);
				break;
		}
	}

	public bool Dive()
	{
		// Refuses while holding a rock. Otherwise it disables the controller and CastCollider and
		// returns true.
		if(m_bIsRock) return false;

		// A random wait of 0.5 to 1.0 seconds before AIProc allows Leap.
		m_fDiveTime = Time.time + Random.Range(0.5f, 1.0f );

		transform.rotation = m_qAIDir;
		m_Controller.enabled = false;
		if( transform.FindChild ("CastCollider" ) != null )
			transform.FindChild ("CastCollider" ).gameObject.SetActive(false);
		
        SetState(DIVE_STATE);
		
		return true;
	}

	public bool Leap()
	{
		// The track changes by -nRand and is clamped to [-N, N]. With N 2, track 1 and nRand -3,
		// the track would become 4, so nRand becomes -1 and the track 2.
		int nRand = Random.Range(-4, 5 );

		if(m_nTrack+-nRand<-GameManager.m_nTrack)
			nRand = GameManager.m_nTrack+m_nTrack;
		else if(m_nTrack+-nRand>GameManager.m_nTrack)
			nRand = m_nTrack-GameManager.m_nTrack;

		// RecvInit places track t at 2.4×t along the unrotated right vector and then turns the
		// body 180°. Moving +nRand along the current right therefore lowers the track by nRand.
		transform.position += transform.right*2.4f*nRand;
		m_nTrack = m_nTrack+-nRand;

		// Restores the controller and CastCollider that Dive disabled.
		m_Controller.enabled = true;
		if( transform.FindChild ("CastCollider" ) != null )
			transform.FindChild ("CastCollider" ).gameObject.SetActive(true);
		
        SetState( LEAP_STATE );
        
		return true;
	}

	public override bool Skill()
	{
		// Fails without calling base.Skill if bullet 29, fired from the camera manager position,
		// cannot be created.
		if(Bullet(GameManager.m_oCameraManager.transform.position+transform.up*0.5f, transform.rotation, 29)==null) return false;
		
		return base.Skill();
	}

    public void RecvInit( Obj sObj )
	{
		// ObjInfo is indexed by nType - 1, so nType must be at least 1.
		ObjInfo sObjInfo = GameManager.m_sObjInfo[sObj.nType - 1];
		
		m_fDis = sObj.nDis;
		m_fNum = sObj.fNum;
		
		// Any entry whose nType is not 5 destroys this object and skips the setup.
		if(sObjInfo.nType != 5)
		{
			Destroy(gameObject);
			return;
		}
		
		// Appends the rounded distance; for example, 120.4 gives the suffix "_120".
		gameObject.name = new StringBuilder(gameObject.name).AppendFormat("_{0}", Mathf.RoundToInt(m_fDis)).ToString();
		
		// nPos 1 is track 0 at the spawn point. nPos 3 shifts 4.8 along right and sets m_nTrack to
		// 2.
		if((int)sObj.nPos != 1)
			transform.position += transform.right.normalized*2.4f*((int)sObj.nPos-1);
		transform.rotation = Quaternion.Euler( transform.rotation.eulerAngles + new Vector3( 0, 180, 0));
		
		m_nNO = 3;
		m_nType = sObjInfo.nType;
		// HP, attack, defence and score are scaled by fNum; for example, fHP 1000 with fNum 1.5
		// gives 1500. The same m_fNum also sets the AI divisor.
		m_nMaxHP = Mathf.RoundToInt(sObjInfo.fHP*m_fNum);
		m_fAT = sObjInfo.fAT*m_fNum;
		m_fDE = sObjInfo.fDE*m_fNum;
		m_nBullet = sObjInfo.nBullet;
		m_fAS = sObjInfo.fAS;
		m_nBulCnt = sObjInfo.nBulCnt;
		m_fPercent = sObjInfo.fPercent;
		m_nItem = sObjInfo.nItem;
		m_nScore = Mathf.RoundToInt(sObjInfo.nScore*m_fNum);
		m_nTrack = (int)sObj.nPos -1;
		m_nIndex = sObj.nType-1;
		// Stores the facing that AIProc restores before most of its actions.
		m_qAIDir = transform.rotation;

		SetBullet(m_nBullet);
	}

	public void RecvInit(CharInfo sCharInfo)
	{
		Transform tPlayerController = null;
		GameObject oLoadEffect = null;
		if( ( tPlayerController = transform.FindChild("pl020_null") ) !=null )
		{
            // The friend effect is created only when memory card slot 2 is filled. Each effect is
            // parented under pl020_null and starts hidden.
            if (GlobalObj.gameStartInfo.lMemoryCardSlot[2] != null)
            {
                if ((m_oFriend = Instantiate(GameManager.m_oEffectList[9], tPlayerController.position + tPlayerController.up * 0.5f, Quaternion.Euler(Vector3.zero)) as GameObject) != null)
                {
                    m_oFriend.GetComponent<FriendCardEffect>().Init(GlobalObj.gameStartInfo.lMemoryCardSlot[2]);
                    m_oFriend.transform.parent = tPlayerController;
                    m_oFriend.SetActive(false);
                }
            }
            if ((oLoadEffect = Resources.Load("Prefab/Effect/Player/Action", typeof(GameObject)) as GameObject) != null)
            {
                m_oAction = Instantiate(oLoadEffect, tPlayerController.position + transform.up * 1.2f, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oAction.transform.parent = tPlayerController;
                m_oAction.SetActive(false);
            }
			if( ( oLoadEffect = Resources.Load("Prefab/Effect/Player/GM_Charge_Body", typeof(GameObject) ) as GameObject ) !=null)
			{
				m_oCharge = Instantiate(oLoadEffect, tPlayerController.position+transform.up*1.2f, Quaternion.Euler(Vector3.zero) ) as GameObject;
				m_oCharge.transform.parent = tPlayerController;
				m_oCharge.SetActive(false);
			}
		}
		
		// Runs even when pl020_null is missing, in which case no effects are created.
		SetInfo( sCharInfo );
	}
	
	public override bool RecvDamage(Damage sDamage)
	{
        // While summoning, only damage with bDot set gets through to the base.
        if (sDamage.bDot == false && m_nCurState == BOSSSUMMON_STATE) return false;
		if(base.RecvDamage(sDamage)==false) return false;
		
		return true;
	}
	
	public override bool IsJump()
	{
		// SKYSKILL_STATE counts as airborne, so a skill used again in the air stays a sky skill.
		if(m_nCurState==SKYSKILL_STATE) return true;
		return base.IsJump();
	}


	public override bool IsAttack()
	{
        // Dive, leap and summon states count as attacks.
        if(m_nCurState == DIVE_STATE 
            || m_nCurState == LEAP_STATE 
            || m_nCurState == BOSSSUMMON_STATE) return true;
		return base.IsAttack();
	}
	
	public override bool SkillKey()
	{
        if (base.SkillKey() == false) return false;
		if(Skill()==false) return false;
		if(IsJump())
		{
			SetState( SKYSKILL_STATE);
			return true;
		}
		SetState(SKILL_STATE);
		return true;
	}
	
	public override bool AttackKey()
	{
		if(base.AttackKey()==false) return false;
		if(Attack()==false) return false;
		if(IsJump())
		{
			SetState(AIRATTACK_STATE);
			return true;
		}
		SetState(ATTACK_STATE);
		return true;
	}

	public override bool JumpKey()
	{
		if(base.JumpKey()==false) return false;
        // Jumping needs ground contact, or running with no collision flags. If neither holds,
        // nothing happens but true is still returned.
        if ( IsGrounded() == true || ( m_nCurState == RUN_STATE && m_Collision == CollisionFlags.None ) )
		{
			if(m_sPlayer==null || m_sPlayer.Jump()==false) return false;
			else SetState(JUMPAPEX_STATE);
		}
		return true;
	}
	
	public override bool LeftKey()
	{
		if(base.LeftKey()==false) return false;
		if(m_sPlayer==null || m_sPlayer.Left()==false) return false;
		
		if(GameManager.IsMode(PlayerMode.STANDING))
			SetState( MOVE_STATE);
		
		// The track counter changes only after m_sPlayer accepts the move; MOVE_STATE is entered
		// only in standing mode.
		m_nTrack--;
		return true;
	}

	public override bool RightKey()
	{
		if(base.RightKey()==false) return false;
		if(m_sPlayer==null || m_sPlayer.Right()==false) return false;
		
		if(GameManager.IsMode(PlayerMode.STANDING))
			SetState( MOVE_STATE);
		
		m_nTrack++;
		return true;
	}

	public override bool SwapKey()
	{
		if(base.SwapKey()==false) return false;
		if(m_sPlayer==null || m_sPlayer.Swap()==false) return false;
		
		return true;
	}
}
