/*
 * Drives one character that runs either as the player-controlled character (m_nType equals
 * BossType.CHARACTER) or as a computer-driven opponent. The player path is fed by the key
 * handlers, and its animation follows GameManager.m_vVelocity. The opponent path runs AIProc and
 * MoveProc every frame. SetState is the hub: it hides the child objects of the old state, shows
 * those of the new one, toggles the dust object, crossfades the matching clip and records the
 * previous and current state. AIProc and AnimationProc move back to base states once one-shot
 * clips end. m_nUseBul counts cutters in flight: attacks and skills raise it, RecvReturnBul lowers
 * it, and m_nBulCnt caps it.
 */
using UnityEngine;
using System.Text;

public class CutMan : Character
{
	/// <summary>
	/// These values share m_nCurState with the CharState values and Character.CLEAR_STATE. They
	/// must stay distinct from them, because the switches below mix both kinds as case labels.
	/// </summary>
	public const int SKILL_STATE = 17;			//클라이넷 스킬
	public const int SKYSKILL_STATE = 18;		//클라이넷 스카이스킬
	public const int RECEIVE_STATE = 19;		//공격 받기
	public const int SKYRECEIVE_STATE = 20;	//공중 공격 받기
	public const int BIGATTACK_STATE = 21;		//우리끼리 대쉬 공격
	public const int BIGRECEIVE_STATE = 22;	//우리끼리 대쉬 공격 받기
	public const int BOSSSUMMON_STATE = 23;	//우리끼리 스킬 공격
	
	/// <summary>
	/// Each clip is looked up by name in m_Animation, so each must also be present on the Animation
	/// component.
	/// </summary>
	public AnimationClip m_SkillAnimationClip;			//클라이넷 스킬 모션
	public AnimationClip m_BigAttackAnimationClip;		//우리끼리 대쉬 공격 모션
	public AnimationClip m_ReceiveAnimationClip;			//공격 받기 모션
	public AnimationClip m_BossSummonAnimationClip;		//우리끼리 스킬 공격 모션
	
	/// <summary>
	/// This subtree is added as the only mixing transform when a clip is moved to layer 1. The clip
	/// then drives just this part of the rig on top of the layer-0 run motion.
	/// </summary>
	Transform m_tMixTransform;							//모션 필요 부위
	
	/// <summary>
	/// Only the player overload of RecvInit creates this object. It stays null for opponents, which
	/// is why SetChargeEffect checks it.
	/// </summary>
	GameObject m_oChargeHead;							//충짐 머리
		
	//=====================================================================================================
	public override void Awake()
	{
		base.Awake();
		
		// This stays null if the hierarchy lacks the path, and the layer-1 branches of SetState
		// use it.
		m_tMixTransform = transform.Find( "pl010_null/pl0000/pl0005" );
		
		// The handles are kept so that SetState, Skill and others can pass them to PlayEffSound
		// later.
		m_nJumpSound = GameManager.LoadSound( "Sound/Player/CFIT_Jump" );
		m_nDeadSound = GameManager.LoadSound( "Sound/Player/CF_Dead" );
		m_nDamageSound = GameManager.LoadSound( "Sound/Player/CF_Damage" );
		m_nBulletSound = GameManager.LoadSound( "Sound/Player/C_Bullet" );
		m_nAttackSound = GameManager.LoadSound( "Sound/Player/CFIT_Attack" );
		
		m_oChargeHead = null;
	}
	//=====================================================================================================
	public override void Start()
	{
		base.Start();
		
		// These are assigned after base.Start, so they override anything it set.
		m_fRunMaxAniSpeed	= 1.4f;
		m_fWalkMaxAniSpeed	= 1.0f;
		m_fJumpApexAniSpeed = 1.0f;
		m_fJumpLandAniSpeed	= 0.4f;
		
		// By default one cutter may be out at a time: AttackKey, SkillKey and AIProc refuse to
		// fire while m_nUseBul >= m_nBulCnt. RecvInit(Obj) replaces this with the ObjInfo value.
		m_nBulCnt			= 1;
		
		m_vIcePos.Set( 0, 1.4f, 0 );
		m_vIceSize.Set( 1.2f, 2, 1.2f );
		m_tIceParent = transform.FindChild( "pl010_null/pl0000" );

		Init();
	}
	//=====================================================================================================
	public void Update()
	{
		// While the game is paused or stopped, nothing in the character advances.
		if( GameManager.IsPause() || GameManager.IsStop() )
			return;
		
		// A dead character is not processed further; SetState also refuses to leave DEAD.
		if( m_nCurState == (int)CharState.DEAD )
			return;
		
		// The player skips AIProc and MoveProc and animates from the shared velocity. An opponent
		// chooses its action in AIProc before moving.
		if( m_nType == (int)BossType.CHARACTER )
		{
			BuffProc();
			RenderProc();
			AnimationProc( GameManager.m_vVelocity );
		}
		else
		{
			AIProc();
			BuffProc();
			MoveProc();
			RenderProc();
		}
	}
	//=====================================================================================================
	public override void Init()
	{
		base.Init();
	}
	//=====================================================================================================
	public override bool AIProc()
	{
		// If the base gate declines, no new action is chosen this frame.
		if( !base.AIProc() )
			return false;
		
		//우리끼리 대쉬 공격, 받기,스킬
		switch( m_nCurState )
		{
		// Each one-shot state returns false while its clip is still playing. Once the clip ends,
		// it drops to NONE (JUMP_V for the air receive) and a new action is chosen in the same
		// frame.
		case RECEIVE_STATE:
		case BIGRECEIVE_STATE:
			if( m_Animation.IsPlaying( m_ReceiveAnimationClip.name ) )
				return false;
			SetState( (int)CharState.NONE );
			break;
		case SKYRECEIVE_STATE:
			if( m_Animation.IsPlaying( m_ReceiveAnimationClip.name ) )
				return false;
			SetState( (int)CharState.JUMP_V );
			break;
		case BIGATTACK_STATE:
			if( m_Animation.IsPlaying( m_BigAttackAnimationClip.name ) )
				return false;
			SetState( (int)CharState.NONE  );
			break;
		case BOSSSUMMON_STATE:
			if( m_Animation.IsPlaying( m_BossSummonAnimationClip.name ) )
				return false;
			SetState( (int)CharState.NONE  );
			break;
		}
		
		//이동 중일때
		if( m_vAIMove != Vector3.zero )
		{
			SetState( (int)CharState.RUN );
			return false;
		}
		
		//난수계산
		int nRand = 0;
		// nSkill is 0–9. With m_fNum 1 the modulus is 3: rolls 0 and 6 fall to the last branch and
		// move (nRand 2), rolls 3 and 9 pick idle or jump at random, and the other six rolls take
		// the offensive branch. With m_fNum 2 (modulus 4), only 0, 4 and 8 fall through.
		int nSkill = Random.Range( 0, 10 );
		if( nSkill % (2 + Mathf.RoundToInt( m_fNum )) > 0 )
		{
			// On the player's lane: once m_fBulTime has passed, an even roll attacks (5) and an
			// odd roll dashes (3). Before that, an even roll moves (2) and an odd roll jumps (1).
			if( m_nTrack == GameManager.m_sCharacter.GetTrack() )
			{
				if( m_fBulTime <= Time.time )
				{
					if( nSkill % 2 == 0 )
						nRand = 5;
					else
						nRand = 3;
				}
				else if( nSkill % 2 == 0 )
					nRand = 2;
				else
					nRand = 1;
			}
			else if( Mathf.Abs( m_nTrack - GameManager.m_sCharacter.GetTrack() ) < 2 )
			{
				// One lane away: an even roll dashes. Otherwise it summons (4) if no summon is
				// active, or moves.
				if( nSkill % 2 == 0 )
					nRand = 3;
				else if( !GameManager.m_bSummon )
					nRand = 4;
				else
					nRand = 2;
			}
			else
			{
				// Two or more lanes away: it summons on an even roll when no summon is active;
				// otherwise it moves.
				if( nSkill % 2 == 0 && !GameManager.m_bSummon )
					nRand = 4;
				else
					nRand = 2;
			}
		}
		else if( nSkill % 2 == 0 )
			nRand = 2;
		else
			nRand = Random.Range( 0, 2 );
		
		// nRand picks the action: 0 idle, 1 vertical jump, 2 lane change, 3 dash attack, 4 summon,
		// 5 cutter attack. Every action except the lane change first restores the facing stored in
		// m_qAIDir.
		switch( nRand )
		{
		case 0:
			transform.rotation = m_qAIDir;
			SetState( (int)CharState.IDLE );
			break;
		case 1:
			transform.rotation = m_qAIDir;
			// The upward speed scales with the square root of gravity, so jump height does not
			// change when gravity is changed.
			m_vAIVer = Vector3.up * Mathf.Sqrt( 0.1f * GameManager.m_fGravity );
			SetState( (int)CharState.JUMP_V );
			break;
		case 2:
			//랜덤 이동 방향 구하기
			int i = Random.Range( GameManager.m_nTrack * -2, GameManager.m_nTrack * 2 + 1 );
			
			// Lanes run from -N to N, where N is GameManager.m_nTrack, and the offset keeps the
			// target inside them. With N 1, lane 1 and a roll of 2, the target 3 exceeds 1, so i
			// becomes 0 and is re-rolled below.
			if( m_nTrack + i < -GameManager.m_nTrack )
				i = -GameManager.m_nTrack - m_nTrack;
			else if( m_nTrack + i > GameManager.m_nTrack )
				i = GameManager.m_nTrack - m_nTrack;
			
			// A zero offset is turned into a real move. From the left edge it is 1..2N, from the
			// right edge -2N..-1, and elsewhere ±1. In the example above, lane 1 gets -2 or -1.
			if( i == 0 )
			{
				if( m_nTrack == -GameManager.m_nTrack )
					i = Random.Range( 1, GameManager.m_nTrack * 2 + 1 );
				else if( m_nTrack == GameManager.m_nTrack )
					i = Random.Range( GameManager.m_nTrack * -2, 0 );
				else
					i = (Random.Range( 0, 2 ) == 0) ? 1 : -1;
			}
			
			SetSideMove( i );
			break;
		case 3:
			transform.rotation = m_qAIDir;
			
			// If every cutter is out, it returns false and the state does not change.
			if( m_nUseBul >= m_nBulCnt )
				return false;
			
			SetState( BIGATTACK_STATE );
			break;
		case 4:
			transform.rotation = m_qAIDir;
			SetState( BOSSSUMMON_STATE );
			break;
		case 5:
			transform.rotation = m_qAIDir;
			
			if( m_nUseBul >= m_nBulCnt )
				return false;
			
			// If Attack fails, no cutter is counted.
			if( !Attack() )
				return false;
			
			m_nUseBul++;
			SetState( (int)CharState.RUN_ATTACK );
			break;
		}
		
		return true;
	}
	//=====================================================================================================
	public override void AnimationProc( Vector3 vVelocity )
	{
		// Without an Animation component, nothing here can run.
		if( m_Animation == null )
			return;
		
		switch( m_nCurState )
		{
		case (int)CharState.RUN_ATTACK:
			// m_fAIAniTime is set to Time.time + 0.2 on entry to RUN_ATTACK. During that 0.2 s the
			// bullet_cut child that SetChildActive just showed is hidden again every frame.
			if( m_fAIAniTime >= Time.time )
				transform.FindChild("pl010_null/pl0000/pl0005/pl0009/pl0010/pl0012/bullet_cut").gameObject.SetActive( false );
			
			// When the attack clip ends, it returns to RUN or IDLE to match the PlayerMode. In any
			// other mode the state is left as it is.
			if( !m_Animation.IsPlaying( m_AttackAnimationClip.name ) )
			{
				if( GameManager.IsMode( PlayerMode.RUNNING ) )
					SetState( (int)CharState.RUN );
				else if( GameManager.IsMode( PlayerMode.STANDING ) )
					SetState( (int)CharState.IDLE );
			}
			break;
		//우리끼리 받기 모션
		case RECEIVE_STATE:
		case BIGRECEIVE_STATE:
			//===================================
			if( !m_Animation.IsPlaying( m_ReceiveAnimationClip.name ) )
			{
				// The same return rule applies once the receive clip ends.
				if( GameManager.IsMode( PlayerMode.RUNNING ) )
					SetState( (int)CharState.RUN );
				else if( GameManager.IsMode( PlayerMode.STANDING ) )
					SetState( (int)CharState.IDLE );
			}
			break;
		case SKYRECEIVE_STATE:
			//===================================
			if( !m_Animation.IsPlaying( m_ReceiveAnimationClip.name ) )
				SetState ( (int)CharState.JUMP_V );
			break;
		//우리끼리 스킬 모션
		case SKILL_STATE:
			if( !m_Animation.IsPlaying( m_SkillAnimationClip.name ) )
			{
				if( GameManager.IsMode( PlayerMode.RUNNING ) )
					SetState( (int)CharState.RUN );
				else if( GameManager.IsMode( PlayerMode.STANDING ) )
					SetState( (int)CharState.IDLE );
			}
			break;
		case SKYSKILL_STATE:
			if( !m_Animation.IsPlaying( m_SkillAnimationClip.name ) )
				SetState( (int)CharState.JUMP_V );
			break;
		// Every state not listed here is animated by the base class.
		default:
			base.AnimationProc( vVelocity );
			break;
		}
	}
	//=====================================================================================================
	public override void SetState( int nNextState )
	{
		// DEAD is final. Re-entering the same state is ignored so a clip is not restarted. A move
		// into FREEZE leaves the current state's child objects visible.
		if( m_nCurState == (int)CharState.DEAD )
			return;
		
		//같은 스테이트일때
		if( m_nCurState == nNextState )
			return;
		
		//===================================
		if( nNextState != (int)CharState.FREEZE )
			SetChildActive( m_nCurState, false );
		
		//===================================
		if( nNextState == (int)CharState.JUMP_H || nNextState == (int)CharState.RUN
		|| ((nNextState == (int)CharState.RUN_ATTACK || nNextState == RECEIVE_STATE || nNextState == BIGRECEIVE_STATE || nNextState == SKILL_STATE) && GameManager.IsMode( PlayerMode.RUNNING ))
		)
		{
			// Dust shows for JUMP_H and RUN, and for RUN_ATTACK, RECEIVE, BIGRECEIVE and SKILL in
			// RUNNING mode; in every other case it is hidden. The activeSelf checks only call
			// SetActive on a change.
			if( !m_oDust.activeSelf )
				m_oDust.SetActive( true );
		}
		else if( m_oDust.activeSelf )
			m_oDust.SetActive( false );
		
		//===================================
		switch( nNextState )
		{
		// Idle loops. m_fAIAniTime is set one second ahead.
		case (int)CharState.IDLE:
			m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade( m_IdleAnimationClip.name );
			
			m_fAIAniTime = Time.time + 1.0f;
			break;
		case (int)CharState.RUN_ATTACK:
			// Only for the player: in RUNNING mode the clip goes to layer 1 with only
			// m_tMixTransform mixed, and in STANDING mode it returns to layer 0 for the whole rig.
			// The layer test keeps repeated calls from adding the mixing transform twice.
			if( m_nType == (int)BossType.CHARACTER )
			{
				if( GameManager.IsMode( PlayerMode.RUNNING ) && m_Animation[m_AttackAnimationClip.name].layer == 0 )
				{
					m_Animation[m_AttackAnimationClip.name].AddMixingTransform( m_tMixTransform );
					m_Animation[m_AttackAnimationClip.name].layer = 1;
				}
				else if( GameManager.IsMode( PlayerMode.STANDING ) && m_Animation[m_AttackAnimationClip.name].layer == 1 )
				{
					m_Animation[m_AttackAnimationClip.name].RemoveMixingTransform( m_tMixTransform );
					m_Animation[m_AttackAnimationClip.name].layer = 0;
				}
			}
			m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade( m_AttackAnimationClip.name, 0.1f );
			// AnimationProc reads this 0.2 s window to hide bullet_cut.
			m_fAIAniTime = Time.time + 0.2f;
			GameManager.m_sCameraManager.PlayEffSound( m_nAttackSound );
			break;
		// A jump attack always uses layer 1. Only the player's RUN_ATTACK in STANDING mode moves
		// the attack clip back to layer 0.
		case (int)CharState.JUMP_ATTACK:
			if( m_Animation[m_AttackAnimationClip.name].layer == 0 )
			{
				m_Animation[m_AttackAnimationClip.name].AddMixingTransform( m_tMixTransform );
				m_Animation[m_AttackAnimationClip.name].layer = 1;
			}
			m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade( m_AttackAnimationClip.name, 0.1f );
			m_fAIAniTime = Time.time + 0.2f;
			break;
		//우리끼리 받기 모션
		case RECEIVE_STATE:	//공격받기
		case SKYRECEIVE_STATE:	//공중 공격받기
		case BIGRECEIVE_STATE:	//우리끼리 대쉬 공격받기
			// The receive clip follows the same layer switching as the player's RUN_ATTACK.
			if( m_nType == (int)BossType.CHARACTER )
			{
				if( GameManager.IsMode( PlayerMode.RUNNING ) && m_Animation[m_ReceiveAnimationClip.name].layer == 0 )
				{
					m_Animation[m_ReceiveAnimationClip.name].AddMixingTransform( m_tMixTransform );
					m_Animation[m_ReceiveAnimationClip.name].layer = 1;
				}
				else if( GameManager.IsMode( PlayerMode.STANDING ) && m_Animation[m_ReceiveAnimationClip.name].layer == 1 )
				{
					m_Animation[m_ReceiveAnimationClip.name].RemoveMixingTransform( m_tMixTransform );
					m_Animation[m_ReceiveAnimationClip.name].layer = 0;
				}
			}
			m_Animation[m_ReceiveAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade( m_ReceiveAnimationClip.name, 0.1f );
			break;
		//우리끼리 스킬 모션
		case SKILL_STATE:
			// The skill clip is layered the same way. It crossfades faster (0.05 s) and plays the
			// attack sound.
			if( m_nType == (int)BossType.CHARACTER )
			{
				if( GameManager.IsMode( PlayerMode.RUNNING ) && m_Animation[m_SkillAnimationClip.name].layer == 0 )
				{
					m_Animation[m_SkillAnimationClip.name].AddMixingTransform( m_tMixTransform );
					m_Animation[m_SkillAnimationClip.name].layer = 1;
				}
				else if( GameManager.IsMode( PlayerMode.STANDING ) && m_Animation[m_SkillAnimationClip.name].layer == 1 )
				{
					m_Animation[m_SkillAnimationClip.name].RemoveMixingTransform( m_tMixTransform );
					m_Animation[m_SkillAnimationClip.name].layer = 0;
				}
			}
			m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade( m_SkillAnimationClip.name, 0.05f );
			GameManager.m_sCameraManager.PlayEffSound( m_nAttackSound );
			break;
		case SKYSKILL_STATE:
			// The Once wrap mode is set only while moving from layer 0, and unlike SKILL this
			// state plays no sound.
			if( m_Animation[m_SkillAnimationClip.name].layer == 0 )
			{
				m_Animation[m_SkillAnimationClip.name].AddMixingTransform( m_tMixTransform );
				m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation[m_SkillAnimationClip.name].layer = 1;
			}
			m_Animation.CrossFade( m_SkillAnimationClip.name );
			break;
		case BIGATTACK_STATE:
			m_Animation[m_BigAttackAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade( m_BigAttackAnimationClip.name );
			break;
		case BOSSSUMMON_STATE:
			m_Animation[m_BossSummonAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade( m_BossSummonAnimationClip.name );
			break;
		// This returns early, so the m_nPreState/m_nCurState update below runs only for states
		// handled in this switch.
		default:
			base.SetState( nNextState );
			SetChildActive( nNextState, true );
			return;
		}
		
		// The new state's children are shown before the state is recorded, and the old state's
		// children were hidden above.
		SetChildActive( nNextState, true );
		
		m_nPreState = m_nCurState;
		m_nCurState = nNextState;
	}
	//=====================================================================================================
	public override void SetAnimationEnabled( int nState, bool bEnabled )
	{
		// Enabling also makes nState current, keeping the old one in m_nPreState. Disabling leaves
		// the state unchanged.
		if( bEnabled )
		{
			m_nPreState = m_nCurState;
			m_nCurState = nState;
		}
		
		switch( nState )
		{
		//우리끼리 받기 모션
		case RECEIVE_STATE:	//공격받기
		case BIGRECEIVE_STATE:	//우리끼리 대쉬 공격받기
			m_Animation[m_ReceiveAnimationClip.name].enabled = bEnabled;
			break;
		//우리끼리 스킬 모션
		case SKILL_STATE:
			m_Animation[m_SkillAnimationClip.name].enabled = bEnabled;
			break;
		// The air skill also toggles the jump apex and land clips.
		case SKYSKILL_STATE:
			m_Animation[m_SkillAnimationClip.name].enabled	= bEnabled;
			m_Animation[m_JumpApexAnimationClip.name].enabled	= bEnabled;
			m_Animation[m_JumpLandAnimationClip.name].enabled	= bEnabled;
			break;
		//우리끼리 대쉬 모션
		case BIGATTACK_STATE:
			m_Animation[m_BigAttackAnimationClip.name].enabled = bEnabled;
			break;
		case BOSSSUMMON_STATE:
			m_Animation[m_BossSummonAnimationClip.name].enabled = bEnabled;
			break;
		default:
			base.SetAnimationEnabled( nState, bEnabled );
			break;
		}
	}
	//=====================================================================================================
	public bool ActiveCutter()
	{
		Transform tChildTransform = null;
		// This hides bullet_cut. It returns false only when that child cannot be found.
		if( (tChildTransform = transform.FindChild( "pl010_null/pl0000/pl0005/pl0009/pl0010/pl0012/bullet_cut" )) == null )
			return false;
		tChildTransform.gameObject.SetActive( false );
		
		return true;
	}
	//=====================================================================================================
	void SetChildActive( int nState, bool bActive )
	{
		// Each state shows its child objects on entry (bActive true) and hides them on exit.
		// pl010-05__B1 works the other way round: attack, skill and dash states hide it on entry,
		// receive states show it again on exit, and DAMAGE toggles it both ways. Every path must
		// exist, because the results are used without a null check.
		switch( nState )
		{
		case (int)CharState.JUMP_H:
		case (int)CharState.JUMP_V:
		case (int)CharState.FALL:
			transform.FindChild( "pl010-02__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010-04__B1" ).gameObject.SetActive( bActive );
			break;
		case (int)CharState.RUN_ATTACK:
		case (int)CharState.JUMP_ATTACK:
			if( bActive )
				transform.FindChild( "pl010-05__B1" ).gameObject.SetActive( !bActive );
			transform.FindChild( "pl010-02__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010-03__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010_null/pl0000/pl0005/pl0009/pl0010/pl0012/bullet_cut" ).gameObject.SetActive( bActive );
			break;
		case (int)CharState.DAMAGE:
			transform.FindChild( "pl010-01__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010-03__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010-05__B1" ).gameObject.SetActive( !bActive );
			transform.FindChild( "pl010_null/pl0000/pl0005/pl0013/pl0014/pl0016/BigCutter" ).gameObject.SetActive( bActive );
			break;
		case RECEIVE_STATE:	//공격받기
		case SKYRECEIVE_STATE:	//공중 공격받기
			if( !bActive )
				transform.FindChild( "pl010-05__B1" ).gameObject.SetActive( !bActive );
			transform.FindChild( "pl010-01__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010-04__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010_null/pl0000/pl0005/pl0013/pl0014/pl0016/bullet_cut" ).gameObject.SetActive( bActive );
			break;
		case SKILL_STATE:
		case SKYSKILL_STATE:
			if( bActive )
				transform.FindChild( "pl010-05__B1" ).gameObject.SetActive( !bActive );
			transform.FindChild( "pl010-01__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010-04__B1" ).gameObject.SetActive( bActive );
			break;
		case BIGATTACK_STATE:
			if( bActive )
				transform.FindChild( "pl010-05__B1" ).gameObject.SetActive( !bActive );
			transform.FindChild( "pl010-01__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010-04__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010_null/pl0000/pl0005/pl0013/pl0014/pl0016/BigCutter" ).gameObject.SetActive( bActive );
			break;
		case BIGRECEIVE_STATE:
			if( !bActive )
				transform.FindChild( "pl010-05__B1" ).gameObject.SetActive( !bActive );
			transform.FindChild( "pl010-01__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010-04__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010_null/pl0000/pl0005/pl0013/pl0014/pl0016/BigCutter" ).gameObject.SetActive( bActive );
			break;
		default:
			transform.FindChild( "pl010-01__B1" ).gameObject.SetActive( bActive );
			transform.FindChild( "pl010-03__B1" ).gameObject.SetActive( bActive );
			break;
		}
	}
	//=====================================================================================================
	public bool BossSkill()
	{
		Transform tChildTransform = null;
		// This fires bullet type 27 from BulletPos_1, counts it, and hides the BigCutter child.
		// The bullet is fired and counted before the BigCutter lookup, so a false return at that
		// step does not undo them.
		if( (tChildTransform = transform.FindChild( "BulletPos_1" )) == null )
			return false;
		if( Bullet( tChildTransform.position, tChildTransform.rotation, 27 ) == null )
			return false;
		m_nUseBul++;
		
		if( (tChildTransform = transform.FindChild( "pl010_null/pl0000/pl0005/pl0013/pl0014/pl0016/BigCutter" )) == null )
			return false;
		tChildTransform.gameObject.SetActive( false );
		
		return true;
	}
	//=====================================================================================================
	public override bool Skill()
	{
		Transform tChildTransform = null;
		// This fires bullet type 35 and plays the bullet sound, then returns the base result. The
		// cutter count is raised by SkillKey, not here.
		if( (tChildTransform = transform.FindChild( "BulletPos_1" )) == null )
			return false;
		if( Bullet( tChildTransform.position, tChildTransform.rotation, 35 ) == null )
			return false;
		GameManager.m_sCameraManager.PlayEffSound( m_nBulletSound );
		
		return base.Skill();
	}
	//=====================================================================================================
	public void RecvInit( Obj sObj )
	{
		// sObj.nType is one-based in m_sObjInfo. Data whose type is not CUTMAN destroys this
		// object instead of configuring it.
		ObjInfo sObjInfo = GameManager.m_sObjInfo[sObj.nType - 1];
		m_fDis = sObj.nDis;
		m_fNum = sObj.fNum;
		
		if( sObjInfo.nType != (int)BossType.CUTMAN )
		{
			Destroy( gameObject );
			return;
		}
		
		//0,0,0 인 곳에서 생성하니까 여기서 처리
		StringBuilder sSB = new StringBuilder( gameObject.name );
		// The rounded distance is appended to the name; for example, a distance of 12.6 adds
		// "_13".
		gameObject.name = sSB.AppendFormat( "_{0}", Mathf.RoundToInt( m_fDis ) ).ToString();
		// nPos 1 is the centre lane, and each lane step is 2.4 units along transform.right: nPos 3
		// shifts +4.8 and nPos 0 shifts -2.4. The 180° yaw then turns the character round.
		if( sObj.nPos != 1 )
			transform.position += transform.right.normalized * 2.4f * (sObj.nPos - 1);
		transform.rotation = Quaternion.Euler( transform.rotation.eulerAngles + new Vector3( 0, 180, 0 ) );
		
		m_nNO				= 7;
		m_nType				= sObjInfo.nType;
		// The stats scale with m_fNum. For example, fHP 100 with fNum 1.5 gives m_nMaxHP 150, and
		// HP and score are rounded to int.
		m_nMaxHP			= Mathf.RoundToInt(sObjInfo.fHP * m_fNum);
		m_fAT				= sObjInfo.fAT * m_fNum;
		m_fDE				= sObjInfo.fDE * m_fNum;
		//애니매이션 관련
		m_nBullet			= sObjInfo.nBullet;
		m_fAS				= sObjInfo.fAS;
		m_nBulCnt			= sObjInfo.nBulCnt;
		m_fPercent		 	= sObjInfo.fPercent;
		m_nItem				= sObjInfo.nItem;
		m_nScore			= Mathf.RoundToInt(sObjInfo.nScore * m_fNum);
		//컴퓨터용 초기화
		m_nTrack			= sObj.nPos - 1;
		m_nIndex			= sObj.nType - 1;
		// The facing is taken after the 180° turn, and AIProc restores it before each non-move
		// action.
		m_qAIDir			= transform.rotation;
		
		SetBullet( m_nBullet );
	}
	//=====================================================================================================
	public void RecvInit( CharInfo sCharInfo )
	{
		Transform tChildTransform = null;
		GameObject oGameObject = null;
		
		//===============================
		//1~4 이펙트
		if( (tChildTransform = transform.FindChild( "pl010_null" )) != null )
		{
			// The friend effect is created only when memory-card slot 2 is filled.
			if( GlobalObj.gameStartInfo.lMemoryCardSlot[2] != null )	//3 친구 보내기
			{
				if( (m_oFriend = Instantiate( GameManager.m_oEffectList[9], tChildTransform.position + tChildTransform.up * 0.5f, Quaternion.Euler( Vector3.zero ) ) as GameObject) != null )
				{
					m_oFriend.GetComponent<FriendCardEffect>().Init( GlobalObj.gameStartInfo.lMemoryCardSlot[2] );
					m_oFriend.transform.parent	= tChildTransform;
					m_oFriend.SetActive( false );
				}
			}
			if( (oGameObject = Resources.Load( "Prefab/Effect/Player/Action", typeof( GameObject ) ) as GameObject) != null )
			{
				m_oAction = Instantiate( oGameObject, tChildTransform.position + tChildTransform.up * 1.0f, Quaternion.Euler( Vector3.zero ) ) as GameObject;
				m_oAction.transform.parent = tChildTransform;
				m_oAction.SetActive( false );
			}
			if( (oGameObject = Resources.Load( "Prefab/Effect/Player/CM_Charge_Body", typeof( GameObject ) ) as GameObject) != null )
			{
				m_oCharge = Instantiate( oGameObject, tChildTransform.position + tChildTransform.up*1.0f, Quaternion.Euler( Vector3.zero ) ) as GameObject;
				m_oCharge.transform.parent = tChildTransform;
				m_oCharge.SetActive( false );
			}
		}
		
		if( (tChildTransform = transform.FindChild( "pl010_null/pl0000/pl0005/pl0006/pl0007" )) != null )
		{
			if( (oGameObject = Resources.Load( "Prefab/Effect/Player/CM_Charge_Head", typeof( GameObject ) ) as GameObject) != null )
			{
				m_oChargeHead = Instantiate( oGameObject, tChildTransform.position, Quaternion.Euler( Vector3.zero ) ) as GameObject;
				m_oChargeHead.transform.parent = tChildTransform;
				m_oChargeHead.SetActive( false );
			}
		}
		//===============================
		
		SetInfo( sCharInfo );
	}
	//=====================================================================================================
	public void RecvReturnBul( int nIndex )
	{
		//클리어 모션 중에는 받기 모션 없이 개수만 회수
		if( m_nCurState == Character.CLEAR_STATE )
		{
			m_nUseBul--;
			return;
		}
		//우리끼리 대쉬 공격,스킬 받기 모션
		if( nIndex == 26 || nIndex == 34 )
			SetState( (int)BIGRECEIVE_STATE );
		//공격 받기 모션
		else if( m_nCurState == (int)CharState.JUMP_V || m_nCurState == (int)CharState.FALL || m_nCurState == (int)CharState.JUMP_ATTACK )
			SetState( (int)SKYRECEIVE_STATE );
		else
			SetState( (int)RECEIVE_STATE );
		
		// The count still goes down even if SetState ignored the change, for example when already
		// in that state or dead.
		m_nUseBul--;
	}
	//=====================================================================================================
	public override bool RecvDamage( Damage sDamage )
	{
		//도트 데미지도 아니고 잡히는 모션 일때 데미지 먹지 않음.
		if( !sDamage.bDot )
		{
			// Hits that are not damage over time are ignored while dashing or summoning, but
			// damage over time still applies.
			if( m_nCurState == BIGATTACK_STATE || m_nCurState == BOSSSUMMON_STATE )
				return false;
		}
		if( !base.RecvDamage( sDamage ) )
			return false;
		return true;
	}
	//=====================================================================================================
	public override bool IsJump()
	{
		//공격 받을때 공중에 있으면 폭발 이펙트를 표시 해줄 수 있도록 예외 추가
		if( m_nCurState == SKYRECEIVE_STATE )
			return true;
		return base.IsJump();
	}
	//=====================================================================================================
	public override bool IsAttack()
	{
		// The dash and the summon also count as attacks.
		if( m_nCurState == BIGATTACK_STATE || m_nCurState == BOSSSUMMON_STATE )
			return true;
		return base.IsAttack();
	}	
	//=====================================================================================================
	public override void SetChargeEffect( bool bActive )
	{
		base.SetChargeEffect( bActive );
		// Only the player has a head-charge effect, so opponents stop after the base call.
		if( m_oChargeHead == null )
			return;
		
		if( m_oChargeHead.activeSelf != bActive )
			m_oChargeHead.SetActive( bActive );
	}
	//=====================================================================================================
	public override bool SkillKey()
	{
		// The order is: cap check, base gate, fire, count, then choose the air or ground skill
		// state with IsJump.
		if( m_nUseBul >= m_nBulCnt )
			return false;
			
		if( !base.SkillKey() )
			return false;
		
		if( !Skill() )
			return false;
		
		m_nUseBul++;
		
		if( IsJump() )
			SetState( SKYSKILL_STATE );
		else
			SetState( SKILL_STATE );
		
		return true;
	}
	//=====================================================================================================
	public override bool AttackKey()
	{
		// This keeps the same order as SkillKey, but uses Attack and the JUMP_ATTACK/RUN_ATTACK
		// states.
		if( m_nUseBul >= m_nBulCnt )
			return false;
		
		if( !base.AttackKey() )
			return false;
		
		if( !Attack() )
			return false;
		
		m_nUseBul++;
		
		if( IsJump() )
			SetState( (int)CharState.JUMP_ATTACK );
		else
			SetState( (int)CharState.RUN_ATTACK );
		
		return true;
	}
	//=====================================================================================================
	public override bool JumpKey()
	{
		if( !base.JumpKey() )
			return false;
		
		//공격 받을때 두번 뛰지 못하게
		if( m_nCurState == SKYRECEIVE_STATE )
			return false;
	
		// && binds tighter than ||, so a jump is allowed when grounded, or when running with no
		// collision flags. m_sPlayer must also accept the jump.
		if( IsGrounded() || m_nCurState == (int)CharState.RUN && m_Collision == CollisionFlags.None )
		{
			if( m_sPlayer == null || !m_sPlayer.Jump() )
				return false;
			SetState( (int)CharState.JUMP_V );
		}
		return true;
	}
	//=====================================================================================================
	public override bool LeftKey()
	{
		if( !base.LeftKey() )
			return false;
		
		if( m_sPlayer == null || !m_sPlayer.Left() )
			return false;
		
		// In STANDING mode a lane change plays the horizontal jump. The lane is updated only after
		// m_sPlayer.Left has succeeded.
		if( GameManager.IsMode( PlayerMode.STANDING ) )
			SetState( (int)CharState.JUMP_H );
		
		m_nTrack--;
		
		return true;
	}
	//=====================================================================================================
	public override bool RightKey()
	{
		if( !base.RightKey() )
			return false;
		
		if( m_sPlayer == null || !m_sPlayer.Right() )
			return false;
		
		// This mirrors LeftKey, moving one lane to the right.
		if( GameManager.IsMode( PlayerMode.STANDING ) )
			SetState( (int)CharState.JUMP_H );

		m_nTrack++;
		
		return true;
	}
	//=====================================================================================================
	public override bool SwapKey()
	{
		if( !base.SwapKey() )
			return false;
		
		// This only forwards the swap to m_sPlayer after the base gate.
		if( m_sPlayer == null || !m_sPlayer.Swap() )
			return false;
		
		return true;
	}
}
