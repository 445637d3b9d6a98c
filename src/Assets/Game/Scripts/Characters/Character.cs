/*
 * Shared base behaviour for a character that is either the player or an enemy, chosen by m_nType
 * against BlockType.PLAYER or BlockType.ENEMY. An integer state machine sits at its core: SetState
 * plays the state's animation clip and records the previous and current state. AnimationProc,
 * AIProc, MoveProc, BuffProc and RenderProc are per-frame steps that advance states when clips end
 * or deadlines pass. Buffs live in a bitmask with a per-bit timer array; SetBuff and DelBuff apply
 * and undo their side effects. RecvDamage turns hits into HP loss, status buffs and knock-back,
 * and death runs a coroutine per type. Start copies m_nMaxHP into m_nHP, so stats must be set
 * before Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class Character : MonoBehaviour
{
	/// <summary>
	/// Values for m_nCurState and m_nPreState, which SetState, AnimationProc, AIProc and the key
	/// checks switch on. START_STATE and DEAD_STATE also serve as plain numbers elsewhere: a random
	/// range in RecvDamage, the card bound in CardSkill and an effect index in SetAttUpEffect.
	/// Renumbering them changes those too.
	/// </summary>
	public const int NONE_STATE						= 0;
	public const int LOCK_STATE						= 1;
	public const int IDLE_STATE						= 2;
	public const int BREAK_STATE					= 3;
	public const int RUN_STATE						= 4;
	public const int MOVE_STATE						= 5;
	public const int JUMPAPEX_STATE					= 6;
	public const int JUMPLAND_STATE					= 7;
	public const int ATTACK_STATE					= 8;
	public const int DAMAGE_STATE					= 9;
	public const int START_STATE					= 10;
	public const int CLEAR_STATE					= 11;
	public const int STOP_STATE						= 12;
	public const int SKYATTACK_STATE				= 13;
	public const int BACKWARD_STATE					= 14;
	public const int STANDUP_STATE					= 15;
	public const int DEAD_STATE						= 16;
	
	/// <summary>
	/// Card number that RecvHP checks on both the main and the sub card to add their values to a
	/// heal percentage. CardKey and SubCardKey reject card numbers of 51 and up, so this card never
	/// fires through a key.
	/// </summary>
	public const int ADDHP_SKILL					= 51;
	
	/// <summary>
	/// Each clip's name indexes m_Animation. A state whose clip is unassigned throws as soon as
	/// SetState, AnimationProc or SetAnimationEnabled reads its name.
	/// </summary>
	public	AnimationClip		m_RunAnimationClip;
	public	AnimationClip		m_IdleAnimationClip;
	public	AnimationClip		m_BreakAnimationClip;
	public	AnimationClip		m_DeadAnimationClip;
	public	AnimationClip		m_MoveAnimationClip;
	public	AnimationClip		m_StartAnimationClip;
	public	AnimationClip		m_ClearAnimationClip;
	public	AnimationClip		m_AttackAnimationClip;
	public	AnimationClip		m_DamageAnimationClip;
	public	AnimationClip		m_JumpApexAnimationClip;
	public	AnimationClip		m_JumpLandAnimationClip;
	public	AnimationClip		m_StandUpAnimationClip;
	public	AnimationClip		m_BackwardAnimationClip;
	
	protected	Animation			m_Animation;			// 애니메이션 컨포넌트
	protected	CollisionFlags		m_Collision;			// 해당 캐릭터의 충돌 상태
	protected	CharacterController	m_Controller;			// 해당 캐릭터의 컨트롤러
	
	/// <summary>
	/// Player component on the same object, fetched in Start. Most uses guard it with a bool cast,
	/// but the player-type speed choice in Attack and Bullet, SetPlayerDead and RecvDamage's
	/// running branch call it directly. A PLAYER-type character therefore needs this component.
	/// </summary>
	protected	Player				m_sPlayer;
	
	/// <summary>
	/// Effect objects start null, are created from GameManager.m_oEffectList the first time they
	/// are needed, and are then reused by toggling SetActive.
	/// </summary>
	protected	GameObject			m_oIce;
	protected	GameObject			m_oStop;
	protected	GameObject			m_oFire;
	protected	GameObject			m_oDust;
	protected	GameObject			m_oRush;
	protected	GameObject			m_oHPUp;
	protected	GameObject			m_oCard;
	protected	GameObject			m_oAttUp;
	protected	GameObject			m_oShock;
	protected	GameObject			m_oMagnet;
	protected	GameObject			m_oShield;
	protected	GameObject			m_oCharge;
	protected	GameObject			m_oAction;
	protected	GameObject			m_oFriend;
	protected	GameObject			m_oBullet;
	
	/// <summary>
	/// Facing the character turns back to. LOCK_STATE and BREAK_STATE rotate toward it, SetInfo
	/// stores the spawn rotation here, and SetSideMove resets to it before turning sideways.
	/// </summary>
	protected	Quaternion			m_qAIDir;
	/// <summary>
	/// Vertical velocity. MoveProc adds gravity to it on each call and zeroes it on the ground.
	/// </summary>
	protected	Vector3				m_vAIVer;
	/// <summary>
	/// Sideways distance still to travel. While it is non-zero, MoveProc walks the character and
	/// skips gravity, and AIProc holds RUN_STATE.
	/// </summary>
	protected	Vector3				m_vAIMove;
	/// <summary>
	/// Offset and scale for the freeze, shock, fire, death and HP effects. Start zeroes both, so
	/// non-zero values must come from a subclass.
	/// </summary>
	protected	Vector3				m_vIcePos;
	protected	Vector3				m_vIceSize;
	/// <summary>
	/// Parent for the stop, freeze, shock, fire and dust effects. When it is null they attach to
	/// this character's own transform.
	/// </summary>
	protected	Transform			m_tIceParent;
	
	/// <summary>
	/// Lower and upper ends of the run clip's speed, blended by velocity in AnimationProc.
	/// </summary>
	protected	float				m_fRunMaxAniSpeed;
	protected	float				m_fWalkMaxAniSpeed;
	protected	float				m_fJumpApexAniSpeed;
	protected	float				m_fJumpLandAniSpeed;
	/// <summary>
	/// Time.time before which AttackKey refuses another shot. Attack sets it to now plus the shot
	/// interval.
	/// </summary>
	protected	float				m_fBulTime;
	/// <summary>
	/// Flash time left. RecvDamage sets it and RenderProc drains it by 0.02 per call.
	/// </summary>
	protected	float				m_fAlpTime;
	/// <summary>
	/// Countdowns between fire and shock damage ticks in BuffProc. Each reset to 1.0 is worth about
	/// 51 calls at 0.02 each.
	/// </summary>
	protected	float				m_fFireTime;
	/// <summary>
	/// Time.time deadline for leaving BACKWARD_STATE, set 0.3 s ahead by RecvDamage.
	/// </summary>
	protected	float				m_fFallTime;
	protected	float				m_fShockTime;
	/// <summary>
	/// Time accumulated in AnimationProc. RecvPartner adds it to this robot's total.
	/// </summary>
	protected	float				m_fPlayTime;
	
	protected	float				m_fAISpeed;
	/// <summary>
	/// Time.time deadline; AIProc holds IDLE_STATE until it passes.
	/// </summary>
	protected	float				m_fAIAniTime;
	/// <summary>
	/// Time.time deadlines after which AnimationProc hides the HP, action and card effects.
	/// </summary>
	protected	float				m_fHPEffTime;
	protected	float				m_fActEffTime;
	protected	float				m_fCardEffTime;
	
	/// <summary>
	/// Lane index. SetSideMove shifts it by nMove, each lane being 2.4 units wide, and it is passed
	/// on to bullets and items.
	/// </summary>
	protected	int					m_nTrack;
	/// <summary>
	/// One-based index into GameManager.m_sPlayData.nObj, incremented when this enemy dies.
	/// </summary>
	protected	int					m_nIndex;
	protected	int					m_nPreState;
	protected	int					m_nCurState;
	/// <summary>
	/// Position along the course. BuffProc compares it with GameManager.m_fDistance, and CreateItem
	/// and Summon copy it.
	/// </summary>
	protected	float				m_fDis;
	/// <summary>
	/// Enemy-side value: bullet speed is (m_fNum - 1) * 2.5, and Summon uses it as the summon value
	/// and, rounded, as the lane.
	/// </summary>
	protected	float				m_fNum;
	/// <summary>
	/// Robot number. RecvPartner uses it one-based as an index, and Attack treats robot 3
	/// specially.
	/// </summary>
	protected	int					m_nNO;
	protected	int					m_nHP;
	protected	int					m_nType;
	/// <summary>
	/// Set after a hit whose bSkip is false. RecvDamage then ignores further damage to the player
	/// until RenderProc clears it when the flash ends.
	/// </summary>
	protected	bool				m_bDamSkip;
	protected	int					m_nUseBul;
	/// <summary>
	/// Active buffs, with bit n for (int)Buff n. m_fBuff[n] holds that buff's remaining seconds.
	/// BuffProc ignores the mask once it reaches 2^16, which matches the 16 slots.
	/// </summary>
	protected	int					m_nBuff;
	protected	float[]				m_fBuff;
	/// <summary>
	/// Per-tick fire and shock damage, set by RecvDamage before defence is subtracted again on each
	/// tick.
	/// </summary>
	protected	float				m_fFireDamage;
	protected	float				m_fShockDamage;
	
	// status
	protected	int					m_nMaxHP;
	/// <summary>
	/// Base attack, defence and shot interval in seconds. Buffs add to these through the m_fAdd*
	/// fields rather than changing them.
	/// </summary>
	protected	float				m_fAT;
	protected	float				m_fDE;
	/// <summary>
	/// Zero-based index into GameManager.m_sBulletInfo, set by SetBullet from a one-based number.
	/// </summary>
	protected	int					m_nBullet;
	protected	float				m_fAS;
	/// <summary>
	/// Main and sub card numbers with their values, from CharInfo. They are checked in CardKey,
	/// SubCardKey and RecvHP.
	/// </summary>
	protected	int					m_nCard;
	protected	float				m_fCardVal;
	protected	int					m_nSubCard;
	protected	float				m_fSubCardVal;
	protected	int					m_nBulCnt;
	/// <summary>
	/// Drop chance in percent for CheckItem. 0 never drops, 100 always drops m_nItem.
	/// </summary>
	protected	float				m_fPercent;
	protected	int					m_nItem;
	protected	int					m_nScore;
	
	// add status
	protected	int					m_nAddHP;
	/// <summary>
	/// Bonuses layered on by buffs. The effective values are m_fAT + m_fAddAT, m_fDE + m_fAddDE,
	/// m_nMaxHP + m_nAddHP and m_fAS + m_fAddAS.
	/// </summary>
	protected	float				m_fAddAT;
	protected	float				m_fAddDE;
	protected	float				m_fAddAS;
	
	protected	bool				m_bSummon;
	/// <summary>
	/// Summon override from RecvSummon. A zero m_nSummon makes Summon pick at random.
	/// </summary>
	protected	int					m_nSummon;
	protected	float				m_fSummonNum;
	
	/// <summary>
	/// Sound ids for PlayEffSound, with -1 as the default until a subclass sets them.
	/// </summary>
	protected	int					m_nJumpSound;
	protected	int					m_nDeadSound;
	protected	int					m_nBulletSound;
	protected	int					m_nDamageSound;
	protected	int					m_nAttackSound;
	
	/// <summary>
	/// Caches the Animation and CharacterController components and resets fields to defaults. The
	/// prefab needs a child named Run_Effect, or the .gameObject access on the missing child
	/// throws.
	/// </summary>
	public virtual void Awake()
	{
		m_Animation = GetComponent<Animation>();
		m_Controller = GetComponent<CharacterController>();
		
		// default init
		m_nNO = 0;
		m_nType = 0;
		m_nCard = 0;
		m_nTrack = 0;
		m_nIndex = 0;
		m_nBullet = 0;
		m_nBulCnt = 1;
		m_fCardVal = 0.0f;
		m_oBullet = null;
		m_nSubCard = 0;
		m_fSubCardVal = 0.0f;
		m_nSummon = 0;
		m_fSummonNum = 0.0f;
		m_oIce = null;
		m_oStop = null;
		m_oFire = null;
		m_oRush = null;
		m_oHPUp = null;
		m_oCard = null;
		m_oAttUp = null;
		m_oShock = null;
		m_oMagnet = null;
		m_oShield = null;
		m_oCharge = null;
		m_oAction = null;
		m_oFriend = null;
		m_tIceParent = null;
		
		m_nJumpSound = -1;
		m_nDeadSound = -1;
		m_nBulletSound = -1;
		m_nDamageSound = -1;
		m_nAttackSound = -1;
		
		// One slot per buff bit, indexed by (int)Buff, in step with BuffProc's 2^16 mask limit.
		m_fBuff = new float[16];
		m_oDust = transform.FindChild("Run_Effect").gameObject;
	}
	
	/// <summary>
	/// Resets runtime values and fills HP from m_nMaxHP. SetInfo, or a subclass, must set m_nMaxHP
	/// before this runs, or HP starts at whatever m_nMaxHP held.
	/// </summary>
	public virtual void Start()
	{
		m_sPlayer = transform.GetComponent<Player>();
		
		// init
		m_vAIVer = Vector3.zero;
		m_vAIMove = Vector3.zero;
		m_vIcePos = Vector3.zero;
		m_vIceSize = Vector3.zero;
		m_nUseBul = 0;
		m_fAISpeed = 0.0f;
		m_fHPEffTime = 0.0f;
		m_fActEffTime = 0.0f;
		m_fCardEffTime = 0.0f;
		m_bSummon = false;
		m_bDamSkip = false;
		
		// add value
		m_nAddHP = 0;
		m_fAddAT = 0.0f;
		m_fAddDE = 0.0f;
		m_fAddAS = 0.0f;
		
		m_nHP = m_nMaxHP;
		m_nBuff = 0;
		m_fFireDamage = 0.0f;
		m_fShockDamage = 0.0f;
	}
	
	/// <summary>
	/// Prepares a round. It clears timers, sets both states to NONE so the first SetState records
	/// NONE as previous, and restores the neutral tint. A player then idles. An enemy enables and
	/// fills the HUD boss gauge, then plays its start clip. Any other type stays in NONE_STATE.
	/// </summary>
	public virtual void Init()
	{
		m_fBulTime = 0.0f;
		m_fAlpTime = 0.0f;
		m_fFallTime = 0.0f;
		m_fPlayTime = 0.0f;
		m_fFireTime = 0.0f;	
		m_fShockTime = 0.0f;
		
		m_nPreState = Character.NONE_STATE;
		m_nCurState = Character.NONE_STATE;
		
		SetColor(0.5f, 0.5f, 0.5f, 1.0f);
		
		if (m_nType == (int)BlockType.PLAYER)
		{
			SetState(Character.IDLE_STATE);
		}
		else if (m_nType == (int)BlockType.ENEMY)
		{
			GlobalObj.hud.bossHPGage.SetEnable(true);
			GlobalObj.hud.bossHPGage.SetRobotType(m_nNO);
			GlobalObj.hud.bossHPGage.SetTargetHP(GetTargetHP());
			
			SetState(Character.START_STATE);
		}
	}
	
	void OnDestroy()
	{
		
	}
	
	/// <summary>
	/// Per-frame animation step. It hides timed effects whose deadlines have passed, adds play
	/// time, then moves between states, mostly once a one-shot clip stops playing. Every branch
	/// reads m_Animation, so the method returns at once without one.
	/// </summary>
	public virtual void AnimationProc(Vector3 vVelocity)
	{
		if (m_Animation == null) return;
		
		if (m_oAction != null)
		{
			if (m_oAction.activeSelf)
			{
				if (m_fActEffTime <= Time.time) m_oAction.SetActive(false);
			}
		}
		
		if (m_oHPUp != null)
		{
			if (m_oHPUp.activeSelf)
			{
				if (m_fHPEffTime <= Time.time) m_oHPUp.SetActive(false);
			}
		}
		
		if (m_oCard != null)
		{
			if (m_oCard.activeSelf)
			{
				if (m_fCardEffTime <= Time.time) m_oCard.SetActive(false);
			}
		}
		
		m_fPlayTime += Time.deltaTime;
		
		switch (m_nCurState)
		{
		case LOCK_STATE:
			// Turns at most 10 degrees per call toward m_qAIDir, so a 90-degree gap closes in 9
			// calls. Only exact equality switches the game to RUNNING and starts the run.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, m_qAIDir, 10.0f);
			if (transform.rotation == m_qAIDir)
			{
				GameManager.SetMode(PlayerMode.RUNNING);
				SetState(Character.RUN_STATE);
			}
			break;
		case Character.BREAK_STATE:
			if (m_Animation.IsPlaying(m_BreakAnimationClip.name) == false)
			{
				SetState(Character.IDLE_STATE);
			}
			break;
		case Character.RUN_STATE:
			// Velocity 0 gives the walk speed and 50 or more gives the run speed, because Lerp
			// clamps its factor. For example, 25 gives the midpoint.
			m_Animation[m_RunAnimationClip.name].speed = Mathf.Lerp(m_fWalkMaxAniSpeed, m_fRunMaxAniSpeed, vVelocity.magnitude / 50);
			break;
		case Character.MOVE_STATE:
			if (m_Animation.IsPlaying(m_MoveAnimationClip.name) == false)
			{
				SetState(Character.IDLE_STATE);
			}
			break;
		case Character.ATTACK_STATE:
			if (m_Animation.IsPlaying(m_AttackAnimationClip.name) == false)
			{
				// Returns to run or idle to match the game mode. In any other mode the state stays
				// ATTACK with the clip finished.
				if (GameManager.IsMode(PlayerMode.RUNNING)) SetState(Character.RUN_STATE);
				else if (GameManager.IsMode(PlayerMode.STANDING)) SetState(Character.IDLE_STATE);
			}
			break;
		case Character.DAMAGE_STATE:
			if (m_Animation.IsPlaying(m_DamageAnimationClip.name) == false)
			{
				if (GameManager.IsMode(PlayerMode.RUNNING)) SetState(Character.RUN_STATE);
				else if (GameManager.IsMode(PlayerMode.STANDING)) SetState(Character.IDLE_STATE);
			}
			break;
		case Character.START_STATE:
			// Start clip done leads to LOCK_STATE, which turns to m_qAIDir and then runs. The
			// order is START, LOCK, RUN.
			if (m_Animation.IsPlaying(m_StartAnimationClip.name) == false)
			{
				SetState(Character.LOCK_STATE);
				GlobalObj.hud.ShowMsgStart();
			}
			break;
		case Character.CLEAR_STATE:
			// The state is left at CLEAR, so SetPlayData(true) is called again on every later call
			// once the clip has stopped.
			if (m_Animation.IsPlaying(m_ClearAnimationClip.name) == false) GameManager.SetPlayData(true);
			break;
		case Character.DEAD_STATE:
			break;
		case Character.STOP_STATE:
			break;
		case Character.SKYATTACK_STATE:
			if (m_Animation.IsPlaying(m_AttackAnimationClip.name) == false)
			{
				SetState(Character.JUMPAPEX_STATE);
			}
			break;
		case Character.BACKWARD_STATE:
			// Waits for the fall deadline, then stands up. AIProc runs the same check, so
			// whichever runs first makes the switch.
			if (m_fFallTime > Time.time) break;
			SetState(Character.STANDUP_STATE);
			m_fFallTime = 0.0f;
			break;
		case Character.STANDUP_STATE:
			if (m_Animation.IsPlaying(m_StandUpAnimationClip.name) == false)
			{
				if (GameManager.IsMode(PlayerMode.RUNNING)) SetState(Character.RUN_STATE);
				else if (GameManager.IsMode(PlayerMode.STANDING)) SetState(Character.IDLE_STATE);
			}
			break;
		}
	}
	
	/// <summary>
	/// Plays the clip for the new state and records the transition. Loop is used for ongoing
	/// states; Once for one-shot clips whose end AnimationProc and AIProc detect with IsPlaying;
	/// ClampForever holds the last frame for jump, knock-back and death. STOP_STATE plays nothing,
	/// because SetBuff has already disabled the current clip to freeze the pose.
	/// </summary>
	public virtual void SetState(int nNextState)
	{
		switch (nNextState)
		{
		case LOCK_STATE:
			m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_IdleAnimationClip.name);
			break;
		case Character.IDLE_STATE:
			m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_IdleAnimationClip.name);
			break;
		case Character.BREAK_STATE:
			m_Animation[m_BreakAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_BreakAnimationClip.name);
			break;
		case Character.RUN_STATE:
			m_Animation[m_RunAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_RunAnimationClip.name);
			break;
		case Character.MOVE_STATE:
			m_Animation[m_MoveAnimationClip.name].wrapMode = WrapMode.Once;
			// Only MOVE blends over an explicit 0.1 s; the other states use CrossFade's default
			// fade.
			m_Animation.CrossFade(m_MoveAnimationClip.name, 0.1f);
			break;
		case Character.JUMPAPEX_STATE:
			m_Animation[m_JumpApexAnimationClip.name].wrapMode = WrapMode.ClampForever;
			m_Animation[m_JumpApexAnimationClip.name].speed = m_fJumpApexAniSpeed;
			m_Animation.CrossFade(m_JumpApexAnimationClip.name);
			GameManager.m_sCameraManager.PlayEffSound(m_nJumpSound);
			break;
		case Character.JUMPLAND_STATE:
			m_Animation[m_JumpLandAnimationClip.name].wrapMode = WrapMode.ClampForever;
			m_Animation[m_JumpLandAnimationClip.name].speed = m_fJumpLandAniSpeed;
			m_Animation.CrossFade(m_JumpLandAnimationClip.name);
			break;
		case Character.ATTACK_STATE:
			m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_AttackAnimationClip.name);
			GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
			break;
		case Character.DAMAGE_STATE:
			m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_DamageAnimationClip.name);
			GameManager.m_sCameraManager.PlayEffSound(m_nDamageSound);
			break;
		case Character.START_STATE:
			m_Animation[m_StartAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_StartAnimationClip.name);
			break;
		case Character.CLEAR_STATE:
			m_Animation[m_ClearAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_ClearAnimationClip.name);
			break;
		case DEAD_STATE:
			m_Animation[m_DeadAnimationClip.name].wrapMode = WrapMode.ClampForever;
			// Death plays at 0.3 speed and runs SetDead, so each entry into DEAD_STATE spawns dust
			// and starts a death coroutine. RecvDamage and BuffProc check for DEAD_STATE before
			// acting.
			m_Animation[m_DeadAnimationClip.name].speed = 0.3f;
			m_Animation.CrossFade(m_DeadAnimationClip.name);
			GameManager.m_sCameraManager.PlayEffSound(m_nDeadSound);
			SetDead();
			break;
		case STOP_STATE:
			break;
		case BACKWARD_STATE:
			m_Animation[m_BackwardAnimationClip.name].wrapMode = WrapMode.ClampForever;
			m_Animation.CrossFade(m_BackwardAnimationClip.name);
			GameManager.m_sCameraManager.PlayEffSound(m_nDamageSound);
			break;
		case STANDUP_STATE:
			m_Animation[m_StandUpAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_StandUpAnimationClip.name);
			break;
		}
		
		// Runs even when the new state equals the current one, which then makes m_nPreState the
		// same state. DelBuff re-enables the clip of m_nPreState after a stop or freeze.
		m_nPreState = m_nCurState;
		m_nCurState = nNextState;
	}
	
	/// <summary>
	/// Freezes or resumes the clips a state uses without changing state. ATTACK also toggles the
	/// run clip, and SKYATTACK toggles the attack clip and both jump clips. NONE and STOP have no
	/// case, so they change nothing.
	/// </summary>
	public virtual void SetAnimationEnabled(int nState, bool bEnabled)
	{
		switch (nState)
		{
		case Character.LOCK_STATE:
		case Character.IDLE_STATE:
			m_Animation[m_IdleAnimationClip.name].enabled = bEnabled;
			break;
		case Character.BREAK_STATE:
			m_Animation[m_BreakAnimationClip.name].enabled = bEnabled;
			break;
		case Character.RUN_STATE:
			m_Animation[m_RunAnimationClip.name].enabled = bEnabled;
			break;
		case Character.MOVE_STATE:
			m_Animation[m_MoveAnimationClip.name].enabled = bEnabled;
			break;
		case Character.JUMPAPEX_STATE:
			m_Animation[m_JumpApexAnimationClip.name].enabled = bEnabled;
			break;
		case Character.JUMPLAND_STATE:
			m_Animation[m_JumpLandAnimationClip.name].enabled = bEnabled;
			break;
		case Character.ATTACK_STATE:
			m_Animation[m_RunAnimationClip.name].enabled = bEnabled;
			m_Animation[m_AttackAnimationClip.name].enabled = bEnabled;
			break;
		case Character.DAMAGE_STATE:
			m_Animation[m_DamageAnimationClip.name].enabled = bEnabled;
			break;
		case START_STATE:
			m_Animation[m_StartAnimationClip.name].enabled = bEnabled;
			break;
		case CLEAR_STATE:
			m_Animation[m_ClearAnimationClip.name].enabled = bEnabled;
			break;
		case Character.SKYATTACK_STATE:
			m_Animation[m_AttackAnimationClip.name].enabled = bEnabled;
			m_Animation[m_JumpApexAnimationClip.name].enabled = bEnabled;
			m_Animation[m_JumpLandAnimationClip.name].enabled = bEnabled;
			break;
		case Character.BACKWARD_STATE:
			m_Animation[m_BackwardAnimationClip.name].enabled = bEnabled;
			break;
		case Character.STANDUP_STATE:
			m_Animation[m_StandUpAnimationClip.name].enabled = bEnabled;
			break;
		case Character.DEAD_STATE:
			m_Animation[m_DeadAnimationClip.name].enabled = bEnabled;
			break;
		}
	}
	
	/// <summary>
	/// Damage flash. Each call takes 0.02 off m_fAlpTime, and the tint flips whenever
	/// floor(time*10) changes parity, which is about every 5 calls. A 0.3 flash lasts 15 calls. At
	/// the end it clears m_bDamSkip, so the player's post-hit immunity lasts exactly as long as the
	/// flash.
	/// </summary>
	public void RenderProc()
	{
		if (m_fAlpTime <= 0.0f) return;
		
		m_fAlpTime -= 0.02f;
		
		if (m_fAlpTime > 0.0f)
		{
			if (Mathf.FloorToInt(m_fAlpTime * 10.0f) % 2 == 1)
			{
				SetColor(0.7f, 0.2f, 0.2f, 1.0f);
			}
			else
			{
				SetColor(0.5f, 0.5f, 0.5f, 1.0f);
			}
		}
		else
		{
			m_fAlpTime = 0.0f;
			m_bDamSkip = false;
			SetColor(0.5f, 0.5f, 0.5f, 1.0f);
		}
	}
	
	/// <summary>
	/// Tints only the direct children's renderers, not deeper descendants. Accessing
	/// renderer.material gives each renderer its own material instance.
	/// </summary>
	public void SetColor(float fR, float fG, float fB, float fA)
	{
		Color clBlend = Color.clear;
		
		clBlend.r = fR;
		clBlend.g = fG;
		clBlend.b = fB;
		clBlend.a = fA;
		
		foreach (Transform c in transform)
		{
			if (c.renderer != null)
			{
				c.renderer.material.SetColor("_Color", clBlend);
			}
		}
	}
	
	/// <summary>
	/// Returns true when the AI may pick its next action this frame, and false while a clip is
	/// playing, a deadline is pending or the character is frozen, jumping or dead. Some branches
	/// also move the state on: damage under a STOP buff goes to STOP, knock-back goes to stand-up,
	/// and a finished stand-up goes to NONE. States without a case return true.
	/// </summary>
	public virtual bool AIProc()
	{
		switch (m_nCurState)
		{
		case Character.IDLE_STATE:
			if (m_fAIAniTime > Time.time) return false;
			m_fAIAniTime = 0.0f;
			break;
		case Character.BREAK_STATE:
			transform.rotation = Quaternion.RotateTowards(transform.rotation, m_qAIDir, 5.0f);
			// Turns back 5 degrees per call. The break ends only once the clip has stopped and the
			// facing matches m_qAIDir exactly.
			if (m_Animation.IsPlaying(m_BreakAnimationClip.name) || transform.rotation != m_qAIDir) return false;
			break;
		case Character.RUN_STATE:
			if (m_vAIMove != Vector3.zero) return false;
			break;
		case Character.JUMPAPEX_STATE:
		case Character.JUMPLAND_STATE:
			return false;
		case Character.ATTACK_STATE:
			if (m_Animation.IsPlaying(m_AttackAnimationClip.name)) return false;
			break;
		case Character.DAMAGE_STATE:
			if (m_Animation.IsPlaying(m_DamageAnimationClip.name)) return false;
			if (IsBuff(Buff.STOP))
			{
				SetState(Character.STOP_STATE);
				return false;
			}
			break;
		case Character.START_STATE:
			if (m_Animation.IsPlaying(m_StartAnimationClip.name)) return false;
			break;
		case Character.DEAD_STATE:
			return false;
		case Character.STOP_STATE:
			return false;
		case Character.BACKWARD_STATE:
			if (m_fFallTime > Time.time) return false;
			m_fFallTime = 0.0f;
			SetState(Character.STANDUP_STATE);
			break;
		case Character.STANDUP_STATE:
			if (m_Animation.IsPlaying(m_StandUpAnimationClip.name)) return false;
			SetState(Character.NONE_STATE);
			break;
		}
		
		return true;
	}
	
	/// <summary>
	/// Two modes. While m_vAIMove remains, it walks forward by speed * 0.02 per call, clamps the
	/// last step to what is left, then enters BREAK; gravity is skipped meanwhile. Otherwise it
	/// applies gravity and resolves jump landing. With SetSideMove(1) the distance is 2.4 at speed
	/// 10, so 0.2 per call for about 12 calls.
	/// </summary>
	public virtual void MoveProc()
	{
		if (m_nCurState == Character.DEAD_STATE) return;
		if (m_nCurState == Character.STOP_STATE) return;
		
		if (m_vAIMove != Vector3.zero)
		{
			Vector3 vMove = transform.forward * m_fAISpeed * 0.02f;
			
			if (vMove.magnitude >= m_vAIMove.magnitude)
			{
				vMove = m_vAIMove;
				m_vAIMove = Vector3.zero;
				SetState(Character.BREAK_STATE);
			}
			else
			{
				m_vAIMove -= vMove;
			}
			
			MoveController(vMove);
			
			return;
		}
		
		// The vertical velocity gains -gravity*0.02 per call and is then passed whole to Move as
		// that call's displacement.
		m_vAIVer -= Vector3.up * GameManager.m_fGravity * 0.02f;
		MoveController(m_vAIVer);
		
		// IsGrounded reads the flags from the Move just made. Landing zeroes the velocity and ends
		// JUMPLAND. Airborne JUMPAPEX becomes JUMPLAND once the velocity stops rising.
		if (IsGrounded())
		{
			m_vAIVer = Vector3.zero;
			if (IsState(Character.JUMPLAND_STATE)) SetState(Character.IDLE_STATE);
		}
		else
		{
			if (IsState(Character.JUMPAPEX_STATE))
			{
				if (m_vAIVer.y <= 0.0f) SetState(Character.JUMPLAND_STATE);
			}
		}
	}
	
	/// <summary>
	/// Ticks buff timers once per frame. Enemies are checked first against the global kill or coin
	/// buffs and the global stop-time buff. Set bits are then visited from highest to lowest:
	/// expired buffs are removed, and active fire and shock deal periodic damage through
	/// RecvDamage.
	/// </summary>
	public void BuffProc()
	{
		if (m_nCurState == Character.DEAD_STATE) return;
		
		// 보스일 경우 버프 시간리로직
		if (m_nType == (int)BlockType.ENEMY)
		{
			if (GameManager.IsGameBuff(GameBuff.ENEMYKILL) || GameManager.IsGameBuff(GameBuff.ENEMYCOIN))
			{
				// Within 20 units before the enemy's distance, the kill and coin game buffs
				// destroy it outright. The coin variant first drops an item of type 34.
				if (GameManager.m_fDistance >= m_fDis - 20.0f)
				{
					if (GameManager.IsGameBuff(GameBuff.ENEMYCOIN)) CreateItem(34);
					RecvDead(false);
					return;
				}
			}
			// While global stop-time is on, an enemy is kept stopped. Its zero-second STOP buff is
			// spared from expiry by the check further down.
			if (GameManager.IsGameBuff(GameBuff.STOPTIME) && IsBuff(Buff.STOP) == false) SetBuff(Buff.STOP, 0.0f);
		}
		
		if (m_nBuff <= 0) return;
		// Masks of 65536 or more would reach past the 16-slot m_fBuff array, so ticking is skipped
		// altogether.
		if (m_nBuff >= Mathf.Pow(2, 16)) return;
		
		int nBit = 0;
		int nTemp = m_nBuff;
		
		do
		{
			// Finds the highest set bit as ceil(log2 n), minus one when n is not a power of two.
			// For nTemp 12 (bits 2 and 3): log2 is about 3.58, so 4 drops to 3 and bit 3 is
			// cleared, leaving 4. log2 4 is exactly 2, so bit 2 is next.
			nBit = Mathf.CeilToInt(Mathf.Log(nTemp, 2));
			if (Mathf.Log(nTemp, 2) < nBit) nBit--;
			
			nTemp &= ~(1 << nBit);
			
			// A buff expires once its timer goes below zero. One set with 0 seconds therefore ends
			// on the next tick that has a positive deltaTime, unless it is an enemy's STOP kept by
			// stop-time.
			m_fBuff[nBit] -= Time.deltaTime;
			if (m_fBuff[nBit] < 0.0f)
			{
				if (m_nType == (int)BlockType.ENEMY)
				{
					if (nBit == (int)Buff.STOP && GameManager.IsGameBuff(GameBuff.STOPTIME))
					{
						// skip
					}
					else
					{
						DelBuff((Buff)nBit);
						m_fBuff[nBit] = 0.0f;
					}
				}
				else
				{
					DelBuff((Buff)nBit);
					m_fBuff[nBit] = 0.0f;
				}
			}
			else
			{
				// 예외 버프 -> 데미지 입는 버프
				if (nBit == (int)Buff.FIRE)
				{
					// Fire ticks about every 51 calls. The hit has bDot set so it lands during
					// knock-back, and bSkip set so it grants no immunity. Its NORMAL property
					// applies no new status. RecvDamage subtracts defence again: with defence 5
					// and a 20-point hit, m_fFireDamage is 5 + 10 = 15, and each tick deals 10.
					m_fFireTime -= 0.02f;
					if (m_fFireTime < 0.0f)
					{
						Damage sDamage;
						sDamage.fDamage = m_fFireDamage;
						sDamage.nPro	= (int)SkillProperty.NORMAL;
						sDamage.fAlpha	= 0.3f;
						sDamage.bDot	= true;
						sDamage.bSkip	= true;
						sDamage.bSkill  = false;
						sDamage.bCritical	= false;
						
						RecvDamage(sDamage);
						m_fFireTime = 1.0f;
					}
				}
				
				if (nBit == (int)Buff.SHOCK)
				{
					// Same tick scheme as fire, using the shock countdown and damage.
					m_fShockTime -= 0.02f;
					if (m_fShockTime < 0.0f)
					{
						Damage sDamage;
						sDamage.fDamage = m_fShockDamage;
						sDamage.nPro	= (int)SkillProperty.NORMAL;
						sDamage.fAlpha	= 0.3f;
						sDamage.bDot	= true;
						sDamage.bSkip	= true;
						sDamage.bSkill  = false;
						sDamage.bCritical 	= false;
						
						RecvDamage(sDamage);
						m_fShockTime = 1.0f;
					}
				}
			}
		}
		while (nTemp > 0);
	}
	
	/// <summary>
	/// Applies a buff's side effect, then sets its bit and timer. It does not check whether the
	/// buff is already active, and the timer is simply overwritten with fTime.
	/// </summary>
	public void SetBuff(Buff eBuff, float fTime)
	{
		switch (eBuff)
		{
		case Buff.STOP:
			if ((bool)m_oStop)
			{
				m_oStop.SetActive(true);
			}
			else
			{
				// The stop effect needs a child named DamagePos. It sits half a unit above that
				// child and is parented like the ice effect.
				if ((m_oStop = Instantiate(GameManager.m_oEffectList[12], transform.FindChild("DamagePos").position + transform.up * 0.5f,
									  		  Quaternion.Euler(Vector3.zero)) as GameObject) != null)
				{
					m_oStop.transform.parent = m_tIceParent == null ? transform : m_tIceParent;
				}
			}
			
			// Freezes the current clip, then enters STOP_STATE, which makes the interrupted state
			// m_nPreState so DelBuff can resume its clip.
			SetAnimationEnabled(m_nCurState, false);
			SetState(Character.STOP_STATE);
			
			break;
		case Buff.FREEZE:
			if ((bool)m_oIce)
			{
				m_oIce.SetActive(true);
			}
			else
			{
				if ((m_oIce = Instantiate(GameManager.m_oEffectList[0], transform.position + m_vIcePos,
									  		  Quaternion.Euler(Vector3.zero)) as GameObject) != null)
				{
					m_oIce.transform.localScale = m_vIceSize;
					m_oIce.transform.parent = m_tIceParent == null ? transform : m_tIceParent;
				}
			}
			
			SetAnimationEnabled(m_nCurState, false);
			SetState(Character.STOP_STATE);
			
			break;
		case Buff.SHOCK:
			if ((bool)m_oShock)
			{
				m_oShock.SetActive(true);
			}
			else
			{
				if ((m_oShock = Instantiate(GameManager.m_oEffectList[10], transform.position + m_vIcePos,
									  		  Quaternion.Euler(Vector3.zero)) as GameObject) != null)
				{
					m_oShock.transform.localScale = m_vIceSize;
					m_oShock.transform.parent = m_tIceParent == null ? transform : m_tIceParent;
				}
			}
			// Shock and fire countdowns start at 1.0, so the first damage tick comes about 51
			// calls after the hit.
			m_fShockTime = 1.0f;
			break;
		case Buff.FIRE:
			if ((bool)m_oFire)
			{
				m_oFire.SetActive(true);
			}
			else
			{
				if ((m_oFire = Instantiate(GameManager.m_oEffectList[11], transform.position + m_vIcePos,
									  		  Quaternion.Euler(Vector3.zero)) as GameObject) != null)
				{
					m_oFire.transform.localScale = m_vIceSize;
					m_oFire.transform.parent = m_tIceParent == null ? transform : m_tIceParent;
				}
			}
			m_fFireTime = 1.0f;
			break;
		case Buff.ATTACKUP:
			// Adds 20% of base attack to the bonus: base 10 gives +2. The 40 and 60 variants add 4
			// and 6.
			m_fAddAT += m_fAT * 0.2f;
			SetAttUpEffect(true);
			break;
		case Buff.JUMPBOOSTER:
			if ((bool)m_sPlayer)
			{
				m_sPlayer.SetAddJH(0.2f);
			}
			break;
		case Buff.INVINCIBLE:
			GameManager.SetGameBuff(GameBuff.INVINCIBLE);
			break;
		case Buff.ENEMYKILL:
			GameManager.SetGameBuff(GameBuff.ENEMYKILL);
			SetCardEffect(true);
			break;
		case Buff.ENEMYCOIN:
			GameManager.SetGameBuff(GameBuff.ENEMYCOIN);
			SetCardEffect(true);
			break;
		case Buff.COINMAGNET:
			if ((bool)m_oMagnet)
			{
				m_oMagnet.SetActive(true);
			}
			else
			{
				if ((m_oMagnet = Instantiate(GameManager.m_oEffectList[19], transform.position,
									  		  Quaternion.Euler(Vector3.zero)) as GameObject) != null)
				{
					m_oMagnet.transform.parent = transform;
				}
			}
			GameManager.SetGameBuff(GameBuff.COINMAGNET);
			break;
		case Buff.TIMESLEEP:
			// Sets the global stop-time buff, which BuffProc turns into STOP on an enemy.
			GameManager.SetGameBuff(GameBuff.STOPTIME);
			SetCardEffect(true);
			break;
		case Buff.RUSHATTACK:
			GameManager.SetGameBuff(GameBuff.INVINCIBLE);
			// Invincibility is set for any type, but the speed gain and the rush effect apply only
			// when a Player component exists.
			if ((bool)m_sPlayer)
			{
				m_sPlayer.AddSpeed(0.3f);
				if (m_oRush == null)
				{
					if ((m_oRush = Instantiate(GameManager.m_oEffectList[15], transform.position + transform.up * 1.5f,
									  		   transform.rotation) as GameObject) != null)
					{
						m_oRush.transform.parent = transform;
						m_oRush.SetActive(true);
					}
				}
				else
				{
					m_oRush.SetActive(true);
				}
			}
			break;
		case Buff.ADDABILITY:
			// Uses memory card slot 2 and does nothing when it is empty. The attack-speed value is
			// subtracted because a smaller m_fAS + m_fAddAS shortens the shot interval in Attack.
			if (GlobalObj.gameStartInfo.lMemoryCardSlot[2] == null) break;
			
			m_nAddHP += GlobalObj.gameStartInfo.lMemoryCardSlot[2].nAttrMaxEnergy;
			m_fAddAT += GlobalObj.gameStartInfo.lMemoryCardSlot[2].fAttrAttack;
			m_fAddDE += GlobalObj.gameStartInfo.lMemoryCardSlot[2].fAttrDefence;
			m_fAddAS -= GlobalObj.gameStartInfo.lMemoryCardSlot[2].fAttrAttackSpeed;
			
			// HP rises by the whole m_nAddHP bonus, which is 50 when the card gives 50 and no
			// other bonus was present.
			m_nHP += m_nAddHP;
			
			GlobalObj.HPGage.SetTargetHP(GetTargetHP());
			
			if ((bool)m_sPlayer)
			{
				m_sPlayer.SetAddAbility();
			}
			
			SetFriendEffect(true);
			
			break;
		case Buff.ATTACKUP40:
			m_fAddAT += m_fAT * 0.4f;
			SetAttUpEffect(true);
			break;
		case Buff.ATTACKUP60:
			m_fAddAT += m_fAT * 0.6f;
			SetAttUpEffect(true);
			break;
		}
		
		// The bit is set after the switch, so IsBuff on this buff inside the switch still sees its
		// old value.
		m_nBuff |= (1 << (int)eBuff);
		m_fBuff[(int)eBuff] = fTime;
	}
	
	/// <summary>
	/// Undoes a buff's side effect, then clears its bit and timer. STOP and FREEZE re-enable the
	/// clip of m_nPreState but leave m_nCurState as it is.
	/// </summary>
	public void DelBuff(Buff eBuff)
	{
		switch (eBuff)
		{
		case Buff.STOP:
			if ((bool)m_oStop)
			{
				m_oStop.SetActive(false);
			}
			SetAnimationEnabled(m_nPreState, true);
			break;
		case Buff.FREEZE:
			if ((bool)m_oIce)
			{
				m_oIce.SetActive(false);
			}
			SetAnimationEnabled(m_nPreState, true);
			break;
		case Buff.SHOCK:
			if ((bool)m_oShock)
			{
				m_oShock.SetActive(false);
			}
			m_fShockTime = 0.0f;
			break;
		case Buff.FIRE:
			if ((bool)m_oFire)
			{
				m_oFire.SetActive(false);
			}
			m_fFireTime = 0.0f;
			break;
		case Buff.ATTACKUP:
			m_fAddAT -= m_fAT * 0.2f;
			// The shared attack-up effect is hidden only when neither of the other two attack
			// buffs is active. This buff's own bit is cleared after the switch, so it is not
			// considered here.
			if (IsBuff(Buff.ATTACKUP40) == false && IsBuff(Buff.ATTACKUP60) == false)
			{
				if ((bool)m_oAttUp)
				{
					m_oAttUp.SetActive(false);
				}
			}
			break;
		case Buff.JUMPBOOSTER:
			if ((bool)m_sPlayer)
			{
				m_sPlayer.SetAddJH(0.0f);
			}
			break;
		case Buff.INVINCIBLE:
			GameManager.DelGameBuff(GameBuff.INVINCIBLE);
			break;
		case Buff.ENEMYKILL:
			GameManager.DelGameBuff(GameBuff.ENEMYKILL);
			break;
		case Buff.ENEMYCOIN:
			GameManager.DelGameBuff(GameBuff.ENEMYCOIN);
			break;
		case Buff.COINMAGNET:
			GameManager.DelGameBuff(GameBuff.COINMAGNET);
			if ((bool)m_oMagnet)
			{
				m_oMagnet.SetActive(false);
			}
			break;
		case Buff.TIMESLEEP:
			GameManager.DelGameBuff(GameBuff.STOPTIME);
			break;
		case Buff.RUSHATTACK:
			GameManager.DelGameBuff(GameBuff.INVINCIBLE);
			if ((bool)m_oRush)
			{
				m_oRush.SetActive(false);
			}
			break;
		case Buff.ADDABILITY:
			if (GlobalObj.gameStartInfo.lMemoryCardSlot[2] == null) break;
			
			m_nAddHP -= GlobalObj.gameStartInfo.lMemoryCardSlot[2].nAttrMaxEnergy;
			m_fAddAT -= GlobalObj.gameStartInfo.lMemoryCardSlot[2].fAttrAttack;
			m_fAddDE -= GlobalObj.gameStartInfo.lMemoryCardSlot[2].fAttrDefence;
			m_fAddAS += GlobalObj.gameStartInfo.lMemoryCardSlot[2].fAttrAttackSpeed;
			
			// Clamps HP to the reduced maximum: with base 100 and bonus 50, HP 130 becomes 100
			// when the bonus is removed.
			if (m_nHP > m_nMaxHP + m_nAddHP)
			{
				m_nHP = m_nMaxHP + m_nAddHP;
			}
			
			GlobalObj.HPGage.SetTargetHP(GetTargetHP());
			
			if ((bool)m_sPlayer)
			{
				m_sPlayer.DelAddAbility();
			}
			
			SetFriendEffect(false);
			
			break;
		case Buff.ATTACKUP40:
			m_fAddAT -= m_fAT * 0.4f;
			if (IsBuff(Buff.ATTACKUP) == false && IsBuff(Buff.ATTACKUP60) == false)
			{
				if ((bool)m_oAttUp)
				{
					m_oAttUp.SetActive(false);
				}
			}
			break;
		case Buff.ATTACKUP60:
			m_fAddAT -= m_fAT * 0.6f;
			if (IsBuff(Buff.ATTACKUP) == false && IsBuff(Buff.ATTACKUP40) == false)
			{
				if ((bool)m_oAttUp)
				{
					m_oAttUp.SetActive(false);
				}
			}
			break;
		}
		
		m_nBuff &= ~(1 << (int)eBuff);
		m_fBuff[(int)eBuff] = 0.0f;
	}
	
	public bool IsBuff(Buff eBuff)
	{
		// Any set bit from 0 to 30 yields a positive value.
		return (m_nBuff & (1 << (int)eBuff)) > 0 ? true : false;
	}
	
	public void EffectDie()
	{
		Instantiate(GameManager.m_oEffectList[4], transform.position + m_vIcePos, transform.rotation);
	}
	
	/// <summary>
	/// Starts death handling. Freeze is removed first so the ice effect hides, dust spawns at the
	/// effect offset, and a coroutine runs by type. Every non-player type takes the enemy path.
	/// </summary>
	public void SetDead()
	{
		GameObject oDust = null;
		
		if (IsBuff(Buff.FREEZE)) DelBuff(Buff.FREEZE);
		
		if ((oDust = Instantiate(GameManager.m_oEffectList[5], transform.position + m_vIcePos, transform.rotation) as GameObject) != null)
		{
			oDust.transform.parent = m_tIceParent == null ? transform : m_tIceParent;
		}
		
		if (m_nType == (int)BlockType.PLAYER) StartCoroutine(SetPlayerDead());
		else StartCoroutine(SetBossDead());
	}
	
	/// <summary>
	/// Hides the charge and friend effects, tells the Player it died, shows a failed mission
	/// result, and ends play data as a failure after 3 seconds.
	/// </summary>
	public IEnumerator SetPlayerDead()
	{
		SetChargeEffect(false);
		SetFriendEffect(false);
		m_sPlayer.Dead();
		
		GlobalObj.hud.ShowMissionResult(false);
		
		yield return new WaitForSeconds(3.0f);
		
		GameManager.SetPlayData(false);
	}
	
	/// <summary>
	/// Awards the score and updates the HUD, counts the kill in nObj[m_nIndex - 1] (m_nIndex must
	/// be at least 1), and marks the mission won. EVENTING mode then blocks damage and input while
	/// the camera follows this object. After 3 s an explosion effect spawns; after another 1.5 s
	/// the player gets two messages and this object is destroyed.
	/// </summary>
	public IEnumerator SetBossDead()
	{
		GameManager.SummonEnemyDead();
		
		// score
		GameManager.m_sPlayData.nScore += m_nScore;
		
		// hp
		GlobalObj.hud.bossHPGage.SetTargetHP(GetTargetHP());
		
		// score
		GlobalObj.hud.scoreLbl.SetTargetScore(GameManager.m_sPlayData.nScore);
		
		GameManager.m_sPlayData.nObj[m_nIndex - 1]++;
		GlobalObj.gameEndInfo.bMissionResult = true;
		
		// rev
		GlobalObj.hud.bossHPGage.SetEnable(false);
		GameManager.SetMode(PlayerMode.EVENTING);
		GameManager.m_sCameraManager.RecvTarObj(gameObject);
		
		yield return new WaitForSeconds(3.0f);
		
		Instantiate(GameManager.m_oEffectList[4], transform.position + m_vIcePos, transform.rotation);
		yield return new WaitForSeconds(1.5f);
		
		GameManager.m_oPlayer.SendMessage("RecvSpeed", -1.0f, SendMessageOptions.DontRequireReceiver);
		GameManager.m_oPlayer.SendMessage("RecvHori", 0.0f, SendMessageOptions.DontRequireReceiver);
		
		Destroy(gameObject);
	}
	
	public void CheckItem()
	{
		if (m_fPercent == 0) return;
		// Random.Range(1, 101) yields integers 1 to 100, so m_fPercent 30 succeeds on rolls 1 to
		// 30, a 30% chance.
		if (m_fPercent == 100 || Random.Range(1, 101) <= m_fPercent) CreateItem(m_nItem);
	}
	
	/// <summary>
	/// nType is one-based into GameManager.m_sObjInfo. Only ITEM entries with a model spawn, at the
	/// character's position, lane and rounded distance. A Rigidbody is added when missing so
	/// physics acts on the item.
	/// </summary>
	public void CreateItem(int nType)
	{
		Obj sItem;
		
		ObjInfo sInfo = GameManager.m_sObjInfo[nType - 1];
		if (sInfo.nType != (int)ObjType.ITEM) return;
		if (sInfo.nModel == -1) return;
		ObjModel sModel = GameManager.m_oObjList[sInfo.nModel];
		GameObject oItem = Instantiate(sModel.oModel, transform.position, transform.rotation) as GameObject;
		
		sItem.nDis		= Mathf.RoundToInt(m_fDis);
		sItem.nType		= nType;
		sItem.nPos		= m_nTrack;
		sItem.fNum		= 0.0f;
		sItem.fY		= -1.0f;
		sItem.bSummon	= false;
		
		oItem.SendMessage("RecvInit", sItem, SendMessageOptions.DontRequireReceiver);
		if (oItem.GetComponent<Rigidbody>() == null) oItem.AddComponent<Rigidbody>();
	}
	
	public void SetBullet(int nNum)
	{
		// 0 means no bullet: m_oBullet stays null and Attack returns false.
		if (nNum == 0) return;
		m_nBullet = nNum - 1;
		m_oBullet = GameManager.m_oObjList[GameManager.m_sBulletInfo[m_nBullet].nModel].oModel;
	}
	
	/// <summary>
	/// Fires the configured bullet from the BulletPos_1 child and ignores collision between the
	/// shooter's root collider and the bullet. The bullet gets lane, speed and total attack through
	/// RecvInit, and the next shot waits one interval. Player bullets follow the Player's move
	/// speed, 30% of it for robot 3. Enemy bullets use (m_fNum - 1) * 2.5, so m_fNum 3 gives 5.
	/// </summary>
	public bool Attack()
	{
		Transform tPos = null;
		GameObject oBullet = null;
		if (m_oBullet == null || (tPos = transform.FindChild("BulletPos_1")) == null) return false;
		if ((oBullet = Instantiate(m_oBullet, tPos.position, tPos.rotation) as GameObject) == null) return false;
		
		Physics.IgnoreCollision(transform.root.collider, oBullet.collider);
		
		BulletInit sInit;
		
		sInit.nType		= m_nBullet;
		sInit.nTrack	= m_nTrack;
		sInit.fSpeed	= m_nType == (int)BlockType.PLAYER ? m_nNO == 3 ? m_sPlayer.GetMoveSpeed() * 0.3f : m_sPlayer.GetMoveSpeed() : (m_fNum - 1.0f) * 2.5f;
		sInit.fAttack	= m_fAT + m_fAddAT;
		sInit.oPlayer	= gameObject;
		
		oBullet.SendMessage("RecvInit", sInit, SendMessageOptions.DontRequireReceiver);
		
		m_fBulTime = Time.time + (m_fAS + m_fAddAS);
			
		GameManager.m_sCameraManager.PlayEffSound(m_nBulletSound);
		
		return true;
	}
	
	/// <summary>
	/// Same as Attack, but adds vRot to the spawn point's Euler angles and passes nBullet unchanged
	/// as the zero-based type. It plays no sound.
	/// </summary>
	public bool Attack(Vector3 vRot, int nBullet)
	{
		Transform tPos = null;
		GameObject oBullet = null;
		if (m_oBullet == null || (tPos = transform.FindChild("BulletPos_1")) == null) return false;
		if ((oBullet = Instantiate(m_oBullet, tPos.position, Quaternion.Euler(tPos.eulerAngles + vRot)) as GameObject) == null) return false;
		
		Physics.IgnoreCollision(transform.root.collider, oBullet.collider);
		
		BulletInit sInit;
		
		sInit.nType		= nBullet;
		sInit.nTrack	= m_nTrack;
		sInit.fSpeed	= m_nType == (int)BlockType.PLAYER ? m_nNO == 3 ? m_sPlayer.GetMoveSpeed() * 0.3f : m_sPlayer.GetMoveSpeed() : (m_fNum - 1.0f) * 2.5f;
		sInit.fAttack	= m_fAT + m_fAddAT;
		sInit.oPlayer	= gameObject;
		
		oBullet.SendMessage("RecvInit", sInit, SendMessageOptions.DontRequireReceiver);
		
		m_fBulTime = Time.time + (m_fAS + m_fAddAS);
		
		return true;
	}
	
	/// <summary>
	/// Spawns a one-based bullet type at any pose and returns it. It sets no cooldown, plays no
	/// sound, and has no robot-3 speed case.
	/// </summary>
	public GameObject Bullet(Vector3 vPos, Quaternion qRot, int nBullet)
	{
		GameObject oBullet = null;
		if ((oBullet = GameManager.m_oObjList[GameManager.m_sBulletInfo[nBullet - 1].nModel].oModel) == null) return null;
		if ((oBullet = Instantiate(oBullet, vPos, qRot) as GameObject) == null) return null;
		
		Physics.IgnoreCollision(transform.root.collider, oBullet.collider);
		
		BulletInit sInit;
		
		sInit.nType		= nBullet - 1;
		sInit.nTrack	= m_nTrack;
		sInit.fSpeed	= m_nType == (int)BlockType.PLAYER ? m_sPlayer.GetMoveSpeed() : (m_fNum - 1.0f) * 2.5f;
		sInit.fAttack	= m_fAT + m_fAddAT;
		sInit.oPlayer	= gameObject;
		
		oBullet.SendMessage("RecvInit", sInit, SendMessageOptions.DontRequireReceiver);
		
		return oBullet;
	}
	
	/// <summary>
	/// Only works with a Player component: asks it to apply the skill and counts the use.
	/// </summary>
	public virtual bool Skill()
	{
		if (!(bool)m_sPlayer) return false;
		
		m_sPlayer.SkillActValue();
		
		GameManager.m_sPlayData.nSkill++;
		
		return true;
	}
	
	public bool CardSkill(int nCard, float fCardVal)
	{
		// Only card numbers 1 to 15 pass. 1 heals a fraction of effective max HP (0.3 of 200 gives
		// 60), 2 raises the shield, 3 adds speed, and the rest become buffs with fCardVal as their
		// duration.
		if (nCard <= 0 || nCard >= Character.DEAD_STATE) return false;
		
		switch (nCard)
		{
		case 1:
			AddHP(Mathf.RoundToInt((m_nMaxHP + m_nAddHP) * fCardVal));
			break;
		case 2:
			Shield();
			break;
		case 3:
			if ((bool)m_sPlayer)
			{
				m_sPlayer.AddSpeed(fCardVal);
			}
			break;
		default:
			SetBuff((Buff)nCard, fCardVal);
			break;
		}
		
		GameManager.m_sPlayData.nCard++;
		
		return true;
	}
	
	/// <summary>
	/// Asks GameManager to spawn an enemy. The kind is the RecvSummon override if one exists;
	/// otherwise it is drawn from one of two random pools. The position starts 2.4 units sideways
	/// per lane, then the kind sets forward, back and height offsets, and fDis is shifted to match.
	/// The result faces opposite m_qAIDir.
	/// </summary>
	public bool Summon()
	{
		int nSummon = 0;
		int nTrack = Mathf.RoundToInt(m_fNum);
		float fDis = m_fDis;
		float fValue = 1.0f;
		GameObject oObj;
		Vector3 vPos = transform.position + transform.right * (2.4f * m_nTrack);
		
		GameManager.m_bSummon = true;
		
		if (m_nSummon == 0)
		{
			// The first pool is used whenever the summon list is non-empty. Otherwise the roll
			// gives odd numbers 0 to 9 half the time.
			if (GameManager.m_oSummonList.Count > 0 || Random.Range(0, 10) % 2 > 0)
			{
				switch (Random.Range(0, 8))
				{
				case 0:
					nSummon = 2;
					break;
				case 1:
					nSummon = 10;
					break;
				case 2:
					nSummon = 17;
					break;
				case 3:
					nSummon = 25;
					break;
				case 4:
					nSummon = 31;
					break;
				case 5:
					nSummon = 14;
					break;
				case 6:
					nSummon = 21;
					break;
				case 7:
					nSummon = 22;
					break;
				}
			}
			else
			{
				switch (Random.Range(0, 9))
				{
				case 0:
					nSummon = 3;
					break;
				case 1:
					nSummon = 9;
					break;
				case 2:
					nSummon = 11;
					break;
				case 3:
					nSummon = 27;
					break;
				case 4:
					nSummon = 49;
					break;
				case 5:
					nSummon = 12;
					break;
				case 6:
					nSummon = 15;
					break;
				case 7:
					nSummon = 23;
					break;
				case 8:
					nSummon = 32;
					break;
				}
			}
			fValue = m_fNum;
		}
		else
		{
			nSummon = m_nSummon;
			fValue = m_fSummonNum;
		}
		
		switch (nSummon)
		{
		case 25: // rasser
			fDis -= 5.0f;
			vPos += transform.forward * 5.0f + transform.up * 2.5f;
			break;
		case 14:
			fDis += 20.0f;
			vPos += transform.forward * -20.0f + transform.up * 5.0f;
			break;
		case 21:
		case 22:
			fDis += 20.0f;
			vPos += transform.forward * -20.0f + transform.up * 3.0f;
			break;
		case 17:
		case 31:
			vPos += transform.forward * 5.0f;
			break;
		default:
			fDis -= 5.0f;
			vPos += transform.forward * 5.0f;
			break;
		}
		
		// Caps the lane at GameManager.m_nTrack * 2 + 1: a value of 2 allows lanes up to 5.
		if (nTrack > GameManager.m_nTrack * 2 + 1) nTrack = GameManager.m_nTrack * 2 + 1;
		// Summons with a value below 1, and kinds with no model, are refused after the draw.
		if (fValue < 1.0f) return false;
		if ((oObj = GameManager.m_oObjList[GameManager.m_sObjInfo[nSummon - 1].nModel].oModel) == null) return false;
		
		StartCoroutine(GameManager.SummonEnemy(nTrack, nSummon, fDis, fValue, oObj, vPos, Quaternion.Euler(m_qAIDir.eulerAngles + transform.up * 180)));
		
		return true;
	}
	
	/// <summary>
	/// Keeps one shield object. RecvDamage hides it to absorb exactly one hit.
	/// </summary>
	public bool Shield()
	{
		if (m_oShield == null)
		{
			m_oShield = Instantiate(GameManager.m_oEffectList[13], transform.position + transform.up * 1.5f, transform.rotation) as GameObject;
			m_oShield.transform.parent = transform;
			m_oShield.SetActive(true);
		}
		else
		{
			m_oShield.SetActive(true);
		}
		
		return true;
	}
	
	public Vector3 MoveController(Vector3 vMovement)
	{
		// Stores the collision flags from this move. IsGrounded and IsSide report only the most
		// recent Move.
		m_Collision = m_Controller.Move(vMovement);
		return m_Controller.velocity;
	}
	
	public bool IsGrounded()
	{
		return ((m_Collision & CollisionFlags.Below) != 0);
	}
	
	public bool IsSide()
	{
		return ((m_Collision & CollisionFlags.Sides) != 0);
	}
	
	public bool IsState(int nState)
	{
		return m_nCurState == nState ? true : false;
	}
	
	public float GetTargetHP()
	{
		// Current HP as a percentage of effective max: 45 of 150 gives 30. A zero maximum makes
		// this float division give infinity or NaN.
		return  ((float)m_nHP / (m_nMaxHP + m_nAddHP)) * 100.0f;
	}
	
	public int GetNO()
	{
		return m_nNO;
	}
	
	public int GetHP()
	{
		return m_nHP;
	}
	
	public int GetMaxHP()
	{
		return m_nMaxHP;
	}
	
	public int GetTrack()
	{
		return m_nTrack;
	}
	
	public int GetState()
	{
		return m_nCurState;
	}
	
	public void SetTrack(int nTrack)
	{
		m_nTrack = nTrack;
	}
	
	/// <summary>
	/// Marks the character as the player and loads its stats; max HP is fHP * 10 rounded, so 12.5
	/// gives 125. The spawn rotation is stored as the target before the character is turned to yaw
	/// 115, which LOCK_STATE later undoes at 10 degrees per call. Instant items run last, so their
	/// percentages scale these values.
	/// </summary>
	public void SetInfo(CharInfo sCharInfo)
	{
		m_nNO		= sCharInfo.nIndex;
		m_nType		= (int)BlockType.PLAYER;
		m_nMaxHP	= Mathf.RoundToInt(sCharInfo.fHP * 10.0f);
		m_fAT		= sCharInfo.fAT;
		m_fDE		= sCharInfo.fDE;
		m_fAS		= sCharInfo.fAS;
		m_nCard		= sCharInfo.nCard;
		m_fCardVal	= sCharInfo.fValue;
		m_nSubCard = sCharInfo.nSubCard;
		m_fSubCardVal = sCharInfo.fSubValue;
		
		m_qAIDir	= transform.rotation;
		transform.rotation = Quaternion.AngleAxis(-30 + (360 - 215), Vector3.up);
		
		SetBullet(sCharInfo.nType);
		
		SetInstantItem();
	}
	
	public void SetInstantItem()
	{
		int nItemIndex = -1;
		for(int i = 0; i < GlobalObj.gameStartInfo.m_listInstantItem.Count; i++)
		{
			// Entries are one-based ids into the instant item info list. A 20 parameter on max HP
			// 125 adds 25, giving 150.
			nItemIndex = GlobalObj.gameStartInfo.m_listInstantItem[i] - 1;
			switch(GlobalObj.scriptMng.m_listInstantItemInfo[nItemIndex].m_nID)
			{
			case (int)EINSTANTITEM.INSTANTITEM_SHIELD:
				Shield();
				break;
			case (int)EINSTANTITEM.INSTANTITEM_INCREASEHP:
				m_nMaxHP += Mathf.RoundToInt(m_nMaxHP * (GlobalObj.scriptMng.m_listInstantItemInfo[nItemIndex].m_nFunctionParam / 100.0f));
				break;
			case (int)EINSTANTITEM.INSTANTITEM_INCREASEATK:
				m_fAT += m_fAT * (GlobalObj.scriptMng.m_listInstantItemInfo[nItemIndex].m_nFunctionParam / 100.0f);
				break;
			}
		}
	}
	
	/// <summary>
	/// Restores the forward facing, then turns to face sideways, opposite in sign to nMove. The
	/// lane moves by nMove, and MoveProc walks 2.4 units per lane at speed 10 under RUN_STATE.
	/// </summary>
	public void SetSideMove(int nMove)
	{
		if (nMove == 0) return;
		
		transform.rotation = m_qAIDir;
		transform.rotation = Quaternion.LookRotation(transform.right * Mathf.Sign(-nMove));
		m_nTrack = m_nTrack + nMove;
		m_vAIMove = transform.forward * 2.4f * Mathf.Abs(nMove);
		m_fAISpeed = 10.0f;
		
		SetState(Character.RUN_STATE);
	}
	
	public void AddHP(int nHP)
	{
		// Caps HP at the effective maximum.
		if (m_nHP + nHP >= m_nMaxHP + m_nAddHP) m_nHP = m_nMaxHP + m_nAddHP;
		else m_nHP += nHP;
		
		if ((bool)m_oHPUp)
		{
			// Turning an existing effect off and on restarts it. AnimationProc hides it 2 seconds
			// later.
			m_oHPUp.SetActive(false);
		}
		else
		{
			if ((m_oHPUp = Instantiate(GameManager.m_oEffectList[17], transform.position + m_vIcePos, transform.rotation) as GameObject) != null)
			{
				m_oHPUp.transform.parent = transform;
			}
		}
		m_oHPUp.SetActive(true);
		m_fHPEffTime = Time.time + 2.0f;
		
		// play ui
		if (m_nType == (int)BlockType.PLAYER) GlobalObj.HPGage.SetTargetHP(GetTargetHP());
		// enemy ui
		else if (m_nType == (int)BlockType.ENEMY) GlobalObj.hud.bossHPGage.SetTargetHP(GetTargetHP());
	}
	
	/// <summary>
	/// Always shows the attack-up effect, restarting it if it exists. It has no timer; DelBuff
	/// hides it once no attack buff remains.
	/// </summary>
	public void SetAttUpEffect(bool bActive)
	{
		if ((bool)m_oAttUp)
		{
			m_oAttUp.SetActive(false);
		}
		else
		{
			if ((m_oAttUp = Instantiate(GameManager.m_oEffectList[(int)Character.DEAD_STATE], transform.position, transform.rotation) as GameObject) != null)
			{
				m_oAttUp.transform.parent = transform;
			}
		}
		m_oAttUp.SetActive(true);
	}
	
	public void SetCardEffect(bool bActive)
	{
		if ((bool)m_oCard)
		{
			m_oCard.SetActive(false);
		}
		else
		{
			if ((m_oCard = Instantiate(GameManager.m_oEffectList[18], transform.position, transform.rotation) as GameObject) != null)
			{
				m_oCard.transform.parent = transform;
			}
		}
		m_oCard.SetActive(true);
		// AnimationProc hides the card effect after 0.5 s.
		m_fCardEffTime = Time.time + 0.5f;
	}
	
	public void SetFriendEffect(bool bActive)
	{
		// When the effect object exists, every call counts toward nFriend, whether it switches the
		// effect on or off.
		if (m_oFriend == null) return;
		if (m_oFriend.activeSelf != bActive) m_oFriend.SetActive(bActive);
		GameManager.m_sPlayData.nFriend++;
	}
	
	public void RecvHP(float fHP)
	{
		// Heals a percentage of effective max HP, raised by the card values when a card is
		// ADDHP_SKILL. With max 200, fHP 10 and a card value of 5, it heals 15%, which is 30.
		AddHP(Mathf.RoundToInt((m_nMaxHP + m_nAddHP) * (fHP + (m_nCard == ADDHP_SKILL ? m_fCardVal : 0.0f)
													 + (m_nSubCard == ADDHP_SKILL ? m_fSubCardVal : 0.0f)) * 0.01f));
	}
	
	public void RecvPartner()
	{
		// Adds play time to this robot's slot, m_nNO - 1, without resetting m_fPlayTime.
		GameManager.m_sPlayData.fTime[m_nNO - 1] += m_fPlayTime;
		GlobalObj.hud.robotSwapBtn.SetRobotType(m_nNO);
	}
	
	public void RecvSummon(Summon sSummon)
	{
		if (m_nType != (int)BlockType.ENEMY) return;
		
		m_nSummon = sSummon.nObj;
		m_fSummonNum = sSummon.fNum;
	}
	
	/// <summary>
	/// Gates are checked in order: event mode, global invincibility, player hit immunity, death,
	/// then knock-back unless the hit is damage over time. An active shield absorbs the hit and
	/// returns false. A stopped target struck by its own status takes half damage and gets no
	/// reaction. Otherwise damage is the hit minus total defence, floored at 0; a lethal hit kills.
	/// A surviving hit triggers the flash, status buffs and knock-back, and returns true.
	/// </summary>
	public virtual bool RecvDamage(Damage sDamage)
	{
		if (GameManager.IsMode(PlayerMode.EVENTING)) return false;
		if (GameManager.IsGameBuff(GameBuff.INVINCIBLE)) return false;
		if (m_nType == (int)BlockType.PLAYER && m_bDamSkip) return false;
		if (m_nCurState == Character.DEAD_STATE) return false;
		
		// no dot or backward or standup
		if (!sDamage.bDot && (m_nCurState == Character.BACKWARD_STATE || m_nCurState == Character.STANDUP_STATE)) return false;
		
		int nDam = 0;
		
		// pro skill
		if ((bool)m_oShield && m_oShield.activeSelf) 
		{
			m_oShield.SetActive(false);
			return false;
		}
		
		if (m_nCurState == Character.STOP_STATE)
		{
			if (IsBuff(Buff.FREEZE) && sDamage.nPro == (int)SkillProperty.FREEZE)
			{
				// Half of the amount beyond defence: 30 against defence 5 gives 12.5, which
				// Mathf.RoundToInt rounds to the even value 12.
				if ((nDam = Mathf.RoundToInt((sDamage.fDamage - (m_fDE + m_fAddDE)) * 0.5f)) < 0) nDam = 0;
				if (m_nHP - nDam <= 0) RecvDead(sDamage.bSkill);
				else m_nHP -= nDam;
				if (transform.FindChild("DamagePos") != null)
				{
					GameManager.DrawDamage(transform.FindChild("DamagePos").position, nDam, sDamage.bCritical);
				}
				
				// play ui
				if (m_nType == (int)BlockType.PLAYER) GlobalObj.HPGage.SetTargetHP(GetTargetHP());
				// enemy ui
				else if (m_nType == (int)BlockType.ENEMY) GlobalObj.hud.bossHPGage.SetTargetHP(GetTargetHP());
				
				return false;
			}
			
			if (IsBuff(Buff.STOP) && sDamage.nPro == (int)SkillProperty.STOP)
			{
				if ((nDam = Mathf.RoundToInt((sDamage.fDamage - (m_fDE + m_fAddDE)) * 0.5f)) < 0) nDam = 0;
				if (m_nHP - nDam <= 0) RecvDead(sDamage.bSkill);
				else m_nHP -= nDam;
				if (transform.FindChild("DamagePos") != null)
				{
					GameManager.DrawDamage(transform.FindChild("DamagePos").position, nDam, sDamage.bCritical);
				}
				
				// play ui
				if (m_nType == (int)BlockType.PLAYER) GlobalObj.HPGage.SetTargetHP(GetTargetHP());
				// enemy ui
				else if (m_nType == (int)BlockType.ENEMY) GlobalObj.hud.bossHPGage.SetTargetHP(GetTargetHP());
				
				return false;
			}
		}
		
		// Damage is fDamage minus total defence, rounded and floored at 0. 30 against 4 + 1 gives
		// 25.
		if ((nDam = Mathf.RoundToInt(sDamage.fDamage - (m_fDE + m_fAddDE))) < 0) nDam = 0;
		
		if (m_nHP - nDam <= 0)
		{
			RecvDead(false);
		}
		else
		{
			m_nHP -= nDam;
			// Hits without bSkip make the player immune until the flash ends. Enemies flash for
			// half as long.
			m_bDamSkip = !sDamage.bSkip;
			m_fAlpTime = m_nType == (int)BlockType.ENEMY ? sDamage.fAlpha * 0.5f : sDamage.fAlpha;
			
			switch (sDamage.nPro)
			{
			case (int)SkillProperty.FREEZE:
				if (IsJump() == false)
				{
					if (m_nType == (int)BlockType.ENEMY)
					{
						// Integers 0 to 9, so 5 or 7 gives an enemy a 20% chance. Players always
						// freeze, for 3 seconds.
						int nRand = Random.Range(0, Character.START_STATE);
						if (nRand == 5 || nRand == 7) SetBuff(Buff.FREEZE, 2.0f);
					}
					else SetBuff(Buff.FREEZE, 3.0f);
				}
				break;
			case (int)SkillProperty.SHOCK:
				SetBuff(Buff.SHOCK, 3.0f);
				// The tick damage is total defence plus half the damage, since the shift floors
				// the half. RecvDamage subtracts defence on each tick, leaving the half.
				m_fShockDamage = m_fDE + m_fAddDE + (nDam >> 1);
				break;
			case (int)SkillProperty.FIRE:
				SetBuff(Buff.FIRE, 3.0f);
				m_fFireDamage = m_fDE + m_fAddDE + (nDam >> 1);
				break;
			case (int)SkillProperty.STOP:
				if (IsJump() == false)
				{
					if (m_nType == (int)BlockType.ENEMY)
					{
						int nRand = Random.Range(0, Character.START_STATE);
						if (nRand == 5 || nRand == 7) SetBuff(Buff.STOP, 2.0f);
					}
					else SetBuff(Buff.STOP, 3.0f);
				}
				break;
			}
			
			if (nDam > 0 && !IsBuff(Buff.FREEZE) && !IsBuff(Buff.STOP) && !IsAttack() && !IsJump())
			{
				// A running player lets Player.Damage decide: true knocks it down for 0.3 s with
				// an extra half second of flash, false plays the damage clip.
				if (m_nType == (int)BlockType.PLAYER && GameManager.IsMode(PlayerMode.RUNNING))
				{
					if (m_sPlayer.Damage())
					{
						m_fFallTime = Time.time + 0.3f;
						m_fAlpTime += 0.5f;
						SetState(Character.BACKWARD_STATE);
					}
					else
					{
						SetState(Character.DAMAGE_STATE);
					}
				}
				else
				{
					// Compares with base defence only. With m_fDE 4, 20 or more damage causes
					// knock-back; smaller hits stagger an enemy unless it is attacking.
					if (nDam >= m_fDE * 5.0f)
					{
						m_fFallTime = Time.time + 0.3f;
						SetState(Character.BACKWARD_STATE);
					}
					else if (m_nType == (int)BlockType.ENEMY && IsState(Character.ATTACK_STATE) == false)
					{
						SetState(Character.DAMAGE_STATE);
					}
					
					if (m_nType == (int)BlockType.PLAYER) m_sPlayer.Damage();
				}
			}
		}
		
		if (transform.FindChild("DamagePos") != null)
		{
			GameManager.DrawDamage(transform.FindChild("DamagePos").position, nDam, sDamage.bCritical);
		}
		
		// play ui
		if (m_nType == (int)BlockType.PLAYER) GlobalObj.HPGage.SetTargetHP(GetTargetHP());
		// enemy ui
		else if (m_nType == (int)BlockType.ENEMY) GlobalObj.hud.bossHPGage.SetTargetHP(GetTargetHP());
		
		return true;
	}
	
	/// <summary>
	/// Zeroes HP and enters DEAD_STATE, whose SetState case starts the death sequence.
	/// </summary>
	public void RecvDead(bool bSkill)
	{
		m_nHP = 0;
		SetState(Character.DEAD_STATE);
	}
	
	public void RecvStop()
	{
		SetBuff(Buff.STOP, 1.0f);
	}
	
	public void RecvPause(bool bPause)
	{
		// true enables the Animation component and false disables it.
		if ((bool)m_Animation) m_Animation.enabled = bPause;
	}
	
	public bool IsMixingAnimation()
	{
		if (m_nCurState != Character.IDLE_STATE) return true;
		
		return false;
	}
	
	public void OnTriggerEnter(Collider cCollider)
	{
		// Only while global invincibility is on, touching an Enemy, Obstacle or JumpEnemy tag
		// sends RecvDead up the other object's hierarchy.
		if (GameManager.IsGameBuff(GameBuff.INVINCIBLE) == false) return;
		
		if (cCollider.gameObject.CompareTag("Enemy") ||
			cCollider.gameObject.CompareTag("Obstacle") ||
			cCollider.gameObject.CompareTag("JumpEnemy"))
		{
			cCollider.gameObject.SendMessageUpwards(
															"RecvDead", 
															false,
															SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public virtual bool IsJump()
	{
		if (m_nCurState == Character.JUMPAPEX_STATE ||
			m_nCurState == Character.JUMPLAND_STATE ||
			m_nCurState == Character.SKYATTACK_STATE) return true;
		
		return false;
	}
	
	/// <summary>
	/// Reports states in which the character does not move along the course, NONE included.
	/// </summary>
	public virtual bool IsStop()
	{
		if (m_nCurState == Character.NONE_STATE ||
			m_nCurState == Character.IDLE_STATE ||
			m_nCurState == Character.BREAK_STATE ||
			m_nCurState == Character.DEAD_STATE ||
			m_nCurState == Character.START_STATE ||
			m_nCurState == Character.CLEAR_STATE ||
			m_nCurState == Character.STANDUP_STATE ||
			m_nCurState == Character.BACKWARD_STATE ||
			m_nCurState == Character.STOP_STATE) return true;
		
		return false;
	}
	
	public virtual bool IsJumpApex()
	{
		if (m_nCurState == Character.JUMPAPEX_STATE) return true;
		
		return false;
	}
	
	public virtual bool IsAttack()
	{
		if (m_nCurState == Character.ATTACK_STATE ||
			m_nCurState == Character.SKYATTACK_STATE) return true;
		
		return false;
	}
	
	public virtual void SetChargeEffect(bool bActive)
	{
		if (m_oCharge == null) return;
		if (m_oCharge.activeSelf != bActive) m_oCharge.SetActive(bActive);
	}
	
	/// <summary>
	/// Restarts the action effect, which AnimationProc hides 0.7 s later.
	/// </summary>
	public virtual void SetActionEffect()
	{
		if (m_oAction == null) return;
		if (m_oAction.activeSelf)
		{
			m_oAction.SetActive(false);
		}
		m_oAction.SetActive(true);
		m_fActEffTime = Time.time + 0.7f;
	}
	
	/// <summary>
	/// Uses card number 13 with value 30. It is not 1 to 3, so CardSkill hands it to SetBuff as a
	/// 30-second buff.
	/// </summary>
	public virtual bool FriendKey()
	{
		if (GameManager.IsMode(PlayerMode.STANDBY) || GameManager.IsMode(PlayerMode.EVENTING)) return false;
		if (m_nType == (int)BlockType.ENEMY) return false;
		if (m_nCurState == Character.NONE_STATE ||
			m_nCurState == Character.DEAD_STATE ||
			m_nCurState == Character.START_STATE ||
			m_nCurState == Character.CLEAR_STATE) return false;
		
		if (CardSkill(Character.SKYATTACK_STATE, 30.0f) == false) return false;
		
		return true;
	}
	
	public virtual bool SubCardKey()
	{
		if (GameManager.IsMode(PlayerMode.STANDBY) || GameManager.IsMode(PlayerMode.EVENTING)) return false;
		if (m_nType == (int)BlockType.ENEMY) return false;
		// Sub card numbers 1 to 50 pass here, but CardSkill then refuses anything above 15.
		if (m_nSubCard <= 0 || m_nSubCard >= Character.ADDHP_SKILL) return false;
		if (m_nCurState == Character.NONE_STATE ||
			m_nCurState == Character.DEAD_STATE ||
			m_nCurState == Character.START_STATE ||
			m_nCurState == Character.CLEAR_STATE) return false;
		
		if (CardSkill(m_nSubCard, m_fSubCardVal) == false) return false;
		
		return true;
	}
	
	public virtual bool CardKey()
	{
		if (GameManager.IsMode(PlayerMode.STANDBY) || GameManager.IsMode(PlayerMode.EVENTING)) return false;
		if (m_nType == (int)BlockType.ENEMY) return false;
		if (m_nCard <= 0 || m_nCard >= Character.ADDHP_SKILL) return false;
		if (m_nCurState == Character.NONE_STATE ||
			m_nCurState == Character.DEAD_STATE ||
			m_nCurState == Character.START_STATE ||
			m_nCurState == Character.CLEAR_STATE) return false;
		
		if (CardSkill(m_nCard, m_fCardVal) == false) return false;
		
		return true;
	}
	
	public virtual bool SkillKey()
	{
		if (GameManager.IsMode(PlayerMode.STANDBY) || GameManager.IsMode(PlayerMode.EVENTING)) return false;
		if (m_nType == (int)BlockType.ENEMY) return false;
		// m_sPlayer.Skill() is called before the state list is checked, so it has already run even
		// when the state check then returns false.
		if (!m_sPlayer || !m_sPlayer.Skill()) return false;
		if (m_nCurState == Character.NONE_STATE ||
			m_nCurState == Character.BREAK_STATE ||
			m_nCurState == Character.DEAD_STATE ||
			m_nCurState == Character.MOVE_STATE ||
			m_nCurState == Character.START_STATE ||
			m_nCurState == Character.CLEAR_STATE ||
			m_nCurState == Character.STANDUP_STATE ||
			m_nCurState == Character.BACKWARD_STATE ||
			m_nCurState == Character.DAMAGE_STATE ||
			m_nCurState == Character.STOP_STATE) return false;
		
		return true;
	}
	
	public virtual bool AttackKey()
	{
		if (GameManager.IsMode(PlayerMode.STANDBY) || GameManager.IsMode(PlayerMode.EVENTING)) return false;
		if (m_nType == (int)BlockType.ENEMY) return false;
		// Shots are rate-limited by the deadline Attack sets.
		if (Time.time < m_fBulTime) return false;
		if (m_nCurState == Character.NONE_STATE ||
			m_nCurState == Character.BREAK_STATE ||
			m_nCurState == Character.DEAD_STATE ||
			m_nCurState == Character.MOVE_STATE ||
			m_nCurState == Character.START_STATE ||
			m_nCurState == Character.CLEAR_STATE ||
			m_nCurState == Character.STANDUP_STATE ||
			m_nCurState == Character.BACKWARD_STATE ||
			m_nCurState == Character.DAMAGE_STATE ||
			m_nCurState == Character.STOP_STATE) return false;
		
		return true;
	}
	
	public virtual bool JumpKey()
	{
		if (GameManager.IsMode(PlayerMode.STANDBY) || GameManager.IsMode(PlayerMode.EVENTING)) return false;
		if (m_nType == (int)BlockType.ENEMY) return false;
		// Jumping is also refused in the air states, so a jump cannot start mid-jump or mid-air
		// attack.
		if (m_nCurState == Character.NONE_STATE ||
			m_nCurState == Character.BREAK_STATE ||
			m_nCurState == Character.DEAD_STATE ||
			m_nCurState == Character.MOVE_STATE ||
			m_nCurState == Character.START_STATE ||
			m_nCurState == Character.CLEAR_STATE ||
			m_nCurState == Character.JUMPAPEX_STATE ||
			m_nCurState == Character.JUMPLAND_STATE ||
			m_nCurState == Character.DAMAGE_STATE ||
			m_nCurState == Character.SKYATTACK_STATE ||
			m_nCurState == Character.STANDUP_STATE ||
			m_nCurState == Character.BACKWARD_STATE ||
			m_nCurState == Character.STOP_STATE) return false;
		
		return true;
	}
	
	public virtual bool LeftKey()
	{
		if (GameManager.IsMode(PlayerMode.STANDBY) || GameManager.IsMode(PlayerMode.EVENTING)) return false;
		if (m_nType == (int)BlockType.ENEMY) return false;
		// Sideways input is allowed while moving, attacking, jumping or taking damage.
		if (m_nCurState == Character.NONE_STATE ||
			m_nCurState == Character.BREAK_STATE ||
			m_nCurState == Character.DEAD_STATE ||
			m_nCurState == Character.START_STATE ||
			m_nCurState == Character.CLEAR_STATE ||
			m_nCurState == Character.STANDUP_STATE ||
			m_nCurState == Character.BACKWARD_STATE ||
			m_nCurState == Character.STOP_STATE) return false;
		
		return true;
	}
	
	public virtual bool RightKey()
	{
		if (GameManager.IsMode(PlayerMode.STANDBY) || GameManager.IsMode(PlayerMode.EVENTING)) return false;
		if (m_nType == (int)BlockType.ENEMY) return false;
		if (m_nCurState == Character.NONE_STATE ||
			m_nCurState == Character.BREAK_STATE ||
			m_nCurState == Character.DEAD_STATE ||
			m_nCurState == Character.START_STATE ||
			m_nCurState == Character.CLEAR_STATE ||
			m_nCurState == Character.STANDUP_STATE ||
			m_nCurState == Character.BACKWARD_STATE ||
			m_nCurState == Character.STOP_STATE) return false;
		
		return true;
	}
	
	public virtual bool SwapKey()
	{
		if (GameManager.IsMode(PlayerMode.STANDBY) || GameManager.IsMode(PlayerMode.EVENTING)) return false;
		if (m_nType == (int)BlockType.ENEMY) return false;
		if (m_nCurState == Character.NONE_STATE ||
			m_nCurState == Character.STANDUP_STATE ||
			m_nCurState == Character.BACKWARD_STATE ||
			m_nCurState == Character.DEAD_STATE) return false;
		
		return true;
	}
	
	/// <summary>
	/// Ends rush attack early: removes invincibility and hides the rush effect.
	/// </summary>
	public virtual void DelSlideState()
	{
		if (IsBuff(Buff.RUSHATTACK) == false) return;
		
		DelBuff(Buff.RUSHATTACK);
	}
	
	public virtual void SetRunState()
	{
		SetState(Character.RUN_STATE);
	}
	
	public virtual void SetIdleState()
	{
		SetState(Character.IDLE_STATE);
	}
	
	public virtual void SetJumpLandState()
	{
		SetState(Character.JUMPLAND_STATE);
	}
	
	/// <summary>
	/// Returns false here; subclasses may override it.
	/// </summary>
	public virtual bool RecvSlideRun()
	{
		return false;
	}
}
