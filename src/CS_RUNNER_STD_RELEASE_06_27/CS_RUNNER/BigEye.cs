/*
 * Drives a boss enemy that hops between tracks. It stays inactive until the run distance nears its
 * spawn point, picks one action at a time while in NONE, and removes itself once left behind. Each
 * frame Update runs AIProc, BuffProc, MoveProc, RenderProc and AnimationProc in that order. AIProc
 * only starts an action from NONE, and AnimationProc hands finished one-shot states back to NONE,
 * which closes the loop. SetState owns clip playback and death cleanup, SetAnimationEnabled can
 * switch state without a crossfade, and m_nNextAct carries a pending return jump from one decision
 * to the next.
 */
using UnityEngine;

public class BigEye : Enemy
{
    public AnimationClip m_IdleAnimationClip = null;
    public AnimationClip m_DeadAnimationClip = null;
    public AnimationClip m_JumpAnimationClip = null;
    public AnimationClip m_StartAnimationClip = null;
    public AnimationClip m_AttackAnimationClip = null;
    public AnimationClip m_DamageAnimationClip = null;
    public AnimationClip m_SummonAnimationClip = null;

	/// <summary>
	/// 1 means the last action was a forward jump and the next decision must be the matching
	/// backward jump; 0 means a free choice.
	/// </summary>
	int m_nNextAct;
	int m_nMoveSound;
	int m_nJumpSound;
	
    public override void Awake()
    {
        base.Awake();
		
		m_nMoveSound = GameManager.LoadSound("Sound/Enemy/BE_Move");
		
		m_nJumpSound = GameManager.LoadSound("Sound/Enemy/BE_Jump");
		
		m_nBulletSound = GameManager.LoadSound("Sound/Player/R_Bullet");
	}
	
    public override void Start()
    {
        base.Start();
		m_nNextAct = 0;
		
		
		m_vIcePos.Set(0.0f, 3.0f, 0.0f);
		m_vIceSize.Set(3.0f, 4.0f, 3.0f);
		// The ice parent found here is used again by SetState on death, which disables its capsule
		// collider and its CastCollider child.
		m_tIceParent = transform.FindChild("em170_null/em0000");
	}
    
    // Update is called once per frame
    public void Update()
    {
        if(GameManager.IsPause() || GameManager.IsStop())
			return;

		if(m_eCurState == EnemyState.DEAD)
			return;
		
		// An m_fDis of 0 skips both range checks; otherwise the enemy does nothing while 80 or
		// more units ahead of the run distance and is destroyed once more than 8 units behind it.
		if(m_fDis != 0 && (m_fDis-GameManager.m_fDistance) >= 80.0f)
			return;
		
		if(m_fDis != 0 && (m_fDis-GameManager.m_fDistance) < -8)
		{
			Destroy();
			return;
		}
		
		// AIProc runs before AnimationProc, so an action started here is in place before this
		// frame's check on whether the current clip has finished.
		AIProc();
		BuffProc();
		MoveProc();
		RenderProc();
		AnimationProc();
    }
    
    public void AIProc()
    {
		if(m_eCurState != EnemyState.NONE)
			return;
		
		// Decisions start only within 50 units: with m_fDis 200 nothing happens until
		// GameManager.m_fDistance passes 150.
		if(GameManager.m_fDistance <= m_fDis-50)
			return;
		
		int i = 0;
		int nRnd = Random.Range(0, 10);
		
		// A +28 forward jump is followed by a -28 jump on the next decision, so the enemy comes
		// back toward where it started.
		if(m_nNextAct == 1)
		{
			SetForwardJump(3.0f, 0.3f, -28.0f, 0.01f, m_nJumpSound);
			m_nNextAct = 0;
			return;
		}
		
		// Branches on whether the enemy's track and the character's track have the same parity.
		if(m_nTrack%2 == GameManager.m_sCharacter.GetTrack()%2)
		{
			// With m_fNum 2 the modulus is 3: nRnd 4 leaves 1 and, being even, picks a forward
			// jump; nRnd 3 leaves 0 and falls to the attack/side-jump choice below. When m_fNum
			// rounds to 0 the modulus is 1, the remainder is always 0, and only that lower choice
			// runs.
			if(nRnd%(1+Mathf.RoundToInt(m_fNum)) > 0)
			{
                if(m_fNum > 0)
				{
					if((nRnd%2) == 0)
						i = 3;
					else
						i = 2;
				}
				else
                {
					if(nRnd%2 == 0 && !GameManager.m_bSummon)
					{
						if(Random.Range(0, 10)%2 > 0)
						    i = 4;
						else
						    i = 2;
					}
					else
						i = 1;
                }
			}
			else if(nRnd%2 == 0)
                i = 2;
			else
                i = 1;
		}
		else
        {
			// nRnd 0 or 5 summons unless a summon is already active; otherwise multiples of 3
			// attack and the rest side-jump.
			if(nRnd%5 == 0 && !GameManager.m_bSummon)
                i = 4;
			else if(nRnd%3 == 0)
                i = 2;
			else
                i = 1;
        }
		
		switch(i)
        {
        case 0:
            SetState(EnemyState.IDLE);
            break;
        case 1:
		{
			int nOffset = 0;
			
			// A nonzero remainder steps one track toward the character, and a tie steps -1;
			// otherwise the step is random in -1..1, because the int overload of Random.Range
			// excludes its maximum.
			if(Random.Range(0, 10)%(2+Mathf.RoundToInt(m_fNum)) > 0)
                nOffset = GameManager.m_sCharacter.GetTrack() - m_nTrack > 0 ? 1 : -1;
			else
                nOffset = Random.Range(-1, 2);

			// Clamps the destination into -GameManager.m_nTrack..GameManager.m_nTrack; e.g. with a
			// limit of 2, track 2 plus 1 becomes offset 0.
			if(m_nTrack+nOffset < -GameManager.m_nTrack)
                nOffset = -GameManager.m_nTrack - m_nTrack;
			else if(m_nTrack+nOffset > GameManager.m_nTrack)
                nOffset = GameManager.m_nTrack - m_nTrack;

			// A zero offset is replaced: an edge track steps inward and a middle track steps
			// randomly left or right, so this side jump always changes track.
			if(nOffset == 0)
			{
				if(m_nTrack == -GameManager.m_nTrack)
                    nOffset = 1;
				else if(m_nTrack == GameManager.m_nTrack)
                    nOffset = -1;
				else
                    nOffset = (Random.Range(0, 2) == 0) ? 1 : -1;
			}
            SetSideJump(2.0f, 0.15f, nOffset, m_nMoveSound);
			break;
		}
        case 2:
            SetState(EnemyState.ATTACK);
            break;
        case 3:
            SetForwardJump(3.0f, 0.3f, 28.0f, 0.01f, m_nJumpSound);
			m_nNextAct = 1;
            break;
		case 4:
			SetState(EnemyState.SUMMON);
			break;
		default:
			break;
        }
	}
	
	public void AnimationProc()
	{
		if(m_Animation == null)
			return;
		
		switch(m_eCurState)
		{
		case EnemyState.IDLE:
			// One-shot states end when their clip stops playing, returning control to AIProc
			// through NONE.
			if(!m_Animation.IsPlaying(m_IdleAnimationClip.name))
				SetState(EnemyState.NONE);
			break;
		case EnemyState.DEAD:
			break;
		case EnemyState.MOVE:
			break;
		case EnemyState.JUMP:
			break;
		case EnemyState.START:
			if(!m_Animation.IsPlaying(m_StartAnimationClip.name))
				SetState(EnemyState.NONE);
			break;
		case EnemyState.ATTACK:
			if(!m_Animation.IsPlaying(m_AttackAnimationClip.name))
				SetState(EnemyState.NONE);
			break;
		case EnemyState.DAMAGE:
			if(!m_Animation.IsPlaying(m_DamageAnimationClip.name))
			{
				// While the STOP buff is active, damage ends in STOP rather than NONE.
				if(IsBuff(EnemyBuff.STOP))
					SetState(EnemyState.STOP);
				else
					SetState(EnemyState.NONE);
			}
			break;
		case EnemyState.SUMMON:
			if(!m_Animation.IsPlaying(m_SummonAnimationClip.name))
				SetState(EnemyState.NONE);
			break;
		default:
			break;
		}
	}
	
	public override void SetState(EnemyState eNextState)
	{
		// DEAD is final and re-entering the current state is ignored, so neither restarts a clip.
		if(m_eCurState == EnemyState.DEAD)
			return;
		
		if(m_eCurState == eNextState)
			return;
		
		switch(eNextState)
		{
		case EnemyState.IDLE:
			m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_IdleAnimationClip.name);
			break;
		case EnemyState.MOVE:
		// MOVE and JUMP share the looping jump clip.
		case EnemyState.JUMP:
			m_Animation[m_JumpAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_JumpAnimationClip.name);
			break;
		case EnemyState.ATTACK:
			m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_AttackAnimationClip.name);
			break;
		case EnemyState.DEAD:
			m_Animation[m_DeadAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation[m_DeadAnimationClip.name].speed = 0.1f;
			m_Animation.CrossFade(m_DeadAnimationClip.name);
			
			Transform tColl = null;
			// Disables the capsule collider on the ice parent and deactivates its CastCollider
			// child when present, before SetBossDead.
			if((bool)m_tIceParent)
				m_tIceParent.GetComponent<CapsuleCollider>().enabled = false;
            if ((bool)m_tIceParent && (tColl = m_tIceParent.FindChild("CastCollider")) != null)
                tColl.gameObject.SetActive(false);
			
            SetBossDead();
			
			break;
		case EnemyState.START:
			m_Animation[m_StartAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation[m_StartAnimationClip.name].speed = 0.5f;
			m_Animation.CrossFade(m_StartAnimationClip.name);
			break;
		case EnemyState.DAMAGE:
			// Damage is refused mid-jump; returning here also skips the state update below, so the
			// enemy stays in JUMP.
			if(m_eCurState == EnemyState.JUMP)
				return;
			m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_DamageAnimationClip.name);
			break;
		case EnemyState.SUMMON:
			m_Animation[m_SummonAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation[m_SummonAnimationClip.name].speed = 0.5f;
			m_Animation.CrossFade(m_SummonAnimationClip.name, 0.1f);
			break;
		default:
			break;
		}
		
		// Every accepted transition records the old state in m_ePreState.
		m_ePreState = m_eCurState;
		m_eCurState = eNextState;
	}
	
	public override void SetAnimationEnabled(EnemyState eEnemyState, bool bEnabled)
	{
		if(bEnabled)
		{
			// Enabling sets the state directly, bypassing SetState's DEAD and same-state guards
			// and its crossfade.
			m_ePreState = m_eCurState;
			m_eCurState = eEnemyState;
		}
		
		switch(eEnemyState)
		{
		case EnemyState.IDLE:
			m_Animation[m_IdleAnimationClip.name].enabled = bEnabled;
			break;
		case EnemyState.MOVE:
		case EnemyState.JUMP:
			m_Animation[m_JumpAnimationClip.name].enabled = bEnabled;
			// The state was just set to MOVE or JUMP, so SetState(IDLE) passes its same-state
			// check; it runs only when m_fMTime and m_fTTime are both zero.
			if(bEnabled && m_fMTime == 0.0f && m_fTTime == 0.0f)
				SetState(EnemyState.IDLE);
			break;
		case EnemyState.ATTACK:
			m_Animation[m_AttackAnimationClip.name].enabled = bEnabled;
			break;
		case EnemyState.DEAD:
		// DEAD toggles the damage clip, not the dead clip that SetState plays.
		case EnemyState.DAMAGE:
			m_Animation[m_DamageAnimationClip.name].enabled = bEnabled;
			break;
		case EnemyState.SUMMON:
			m_Animation[m_SummonAnimationClip.name].enabled = bEnabled;
			break;
		default:
			break;
		}
	}
	
	public override void Vibrate()
	{
		base.Vibrate();
		// Adds the move sound to the base vibration.
		GameManager.m_sCameraManager.PlayEffSound(m_nMoveSound);
	}
}
