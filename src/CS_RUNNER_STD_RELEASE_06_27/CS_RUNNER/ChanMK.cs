/*
 * Drives a boss enemy that slides across tracks, attacks or summons, and turns to a stored facing
 * m_qAIDir before it acts. Update runs the AI, buff, movement, render and animation steps each
 * frame while the enemy is in range, and destroys it once it falls behind. AIProc can answer a
 * finished damage clip with an attack or summon before anything else. After that it chooses new
 * actions only from NONE, and AnimationProc returns finished one-shot states to NONE. SetState
 * plays clips and sounds and handles death cleanup.
 */
using UnityEngine;

public class ChanMK : Enemy
{
    public AnimationClip m_IdleAnimationClip = null;
    public AnimationClip m_MoveAnimationClip = null;
    public AnimationClip m_DeadAnimationClip = null;
    public AnimationClip m_StartAnimationClip = null;
    public AnimationClip m_AttackAnimationClip = null;
    public AnimationClip m_DamageAnimationClip = null;
    public AnimationClip m_SummonAnimationClip = null;

	int m_nMoveSound;
	
    public override void Awake()
    {
        base.Awake();
		
		m_nMoveSound = GameManager.LoadSound("Sound/Enemy/CMK_Move");

		m_nBulletSound = GameManager.LoadSound("Sound/Enemy/CMK_Bullet");
    }
	
    public override void Start()
    {
        base.Start();
		
		// Mathf.Lerp clamps its factor to 0..1, so both speeds are 10 at m_fNum 0, 11 at 1.5, and
		// 12 from 3 upward.
		m_fTSpeed = Mathf.Lerp(10.0f, 12.0f, m_fNum/3.0f);
		m_fSSpeed = Mathf.Lerp(10.0f, 12.0f, m_fNum/3.0f);
		
		m_vIcePos.Set(0.0f, 2.5f, 0.0f);
		m_vIceSize.Set(3.5f, 3.5f, 3.5f);
		// On death SetState disables the sphere collider found on this child.
		m_tIceParent = transform.FindChild("em260_null");
    }
    
    // Update is called once per frame
    public void Update()
    {
        if(GameManager.IsPause() || GameManager.IsStop())
			return;

		if(m_eCurState == EnemyState.DEAD)
			return;
		
		// With a nonzero m_fDis the enemy does nothing while 80 or more units ahead of the run
		// distance and is destroyed once more than 8 units behind it.
		if(m_fDis != 0 && (m_fDis-GameManager.m_fDistance) >= 80.0f)
			return;
		
		if(m_fDis != 0 && (m_fDis-GameManager.m_fDistance) < -8)
		{
			Destroy();
			return;
		}
		
		AIProc();
		BuffProc();
		MoveProc();
		RenderProc();
		AnimationProc();
    }
    
    public void AIProc()
    {
		int i = 0;
		int nRnd = Random.Range(0, 10);
		
		// Checked before the NONE guard. While still moving and in DAMAGE with the damage clip
		// finished, a passing roll faces m_qAIDir and attacks on even nRnd or summons on odd.
		// AIProc runs before AnimationProc, so this can pre-empt the DAMAGE-to-NONE or STOP step
		// in the same frame.
		if(m_vMove != Vector3.zero && m_eCurState == EnemyState.DAMAGE && !m_Animation.IsPlaying(m_DamageAnimationClip.name) && (nRnd % (2+Mathf.RoundToInt(m_fNum))) > 0)
		{
			if(nRnd%2 == 0)
			{
				transform.rotation = m_qAIDir;
				SetState(EnemyState.ATTACK);
			}
			else
			{
				transform.rotation = m_qAIDir;
				SetState(EnemyState.SUMMON);
			}
			return;
		}
		
		if(m_eCurState != EnemyState.NONE)
			return;
		
		if(GameManager.m_fDistance <= m_fDis-50)
			return;
		
		// A pending move vector takes priority: the enemy turns along it and enters MOVE instead
		// of choosing an action.
		if(m_vMove != Vector3.zero)
		{
			transform.rotation = Quaternion.LookRotation(m_vMove.normalized);
			SetState(EnemyState.MOVE);
			return;
		}
		
		// With m_fNum 1 the modulus is 3, so nRnd 0, 3, 6 and 9 (4 in 10) take the lower branch.
		if(nRnd % (2+Mathf.RoundToInt(m_fNum)) > 0)
		{
			// Within one track of the character, even nRnd summons unless a summon is active and
			// otherwise attacks; farther away the fallback is a side move instead of an attack.
			if(Mathf.Abs(GameManager.m_sCharacter.GetTrack() - m_nTrack) < 2)
			{
				if(nRnd%2 == 0 && !GameManager.m_bSummon)
					i = 3;
				else
					i = 2;
			}
			else if(nRnd%2 == 0 && !GameManager.m_bSummon)
				i = 3;
			else
				i = 1;
		}
		else
		{
			if(nRnd%2 > 0)
				i = 1;
			else
			{
				// A second roll splits even nRnd between idling (odd roll) and attacking.
				if(Random.Range(0, 10)%2 > 0)
					i = 0;
				else
					i = 2;
			}
		}
		
		switch(i)
		{
		case 0:
			transform.rotation = m_qAIDir;
			SetState(EnemyState.IDLE);
			break;
		case 1:
			int nOffset = 0;
			
			// This offset is the full track difference to the player, and the random alternative
			// spans -2n..2n with n = GameManager.m_nTrack, so one move can cross several tracks.
			if(Random.Range(0, 10)%(2+Mathf.RoundToInt(m_fNum)) > 0)
				nOffset = GameManager.m_sPlayer.GetTrack() - m_nTrack;
			else
				nOffset = Random.Range(GameManager.m_nTrack*-2, GameManager.m_nTrack*2+1);

			// Clamps the destination into -n..n.
			if(m_nTrack+nOffset < -GameManager.m_nTrack)
				nOffset = -GameManager.m_nTrack - m_nTrack;
			else if(m_nTrack+nOffset > GameManager.m_nTrack)
				nOffset = GameManager.m_nTrack - m_nTrack;

			// A zero offset is replaced: from the left edge by a random 1..2n, from the right edge
			// by -2n..-1, from a middle track by ±1. E.g. with n 2 at track -2 the enemy moves 1
			// to 4 tracks and lands on -1..2.
			if(nOffset == 0)
			{
				if(m_nTrack == -GameManager.m_nTrack)
					nOffset = Random.Range(1, GameManager.m_nTrack*2+1);
				else if(m_nTrack == GameManager.m_nTrack)
					nOffset = Random.Range(GameManager.m_nTrack*-2, 0);
				else
					nOffset = (Random.Range(0, 2) == 0) ? 1 : -1;
			}
			SetSideMove(nOffset);
			break;
		case 2:
			transform.rotation = m_qAIDir;
			SetState(EnemyState.ATTACK);
			break;
		case 3:
			transform.rotation = m_qAIDir;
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
			// Turns at most 5 degrees per frame toward m_qAIDir; IDLE ends only when the clip is
			// done and the facing equals m_qAIDir.
			transform.rotation = Quaternion.RotateTowards(transform.rotation, m_qAIDir, 5.0f);
			if(!m_Animation.IsPlaying(m_IdleAnimationClip.name) && transform.rotation == m_qAIDir)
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
				// While the STOP buff is active, the end of damage leads to STOP.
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
		// DEAD is final and repeated states are ignored.
		if(m_eCurState == EnemyState.DEAD)
			return;
		
		if(m_eCurState == eNextState)
			return;
		
		switch(eNextState)
		{
		case EnemyState.IDLE:
			m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_IdleAnimationClip.name);
			// IDLE and MOVE both play the move sound on entry.
			GameManager.m_sCameraManager.PlayEffSound(m_nMoveSound);
			break;
		case EnemyState.MOVE:
			m_Animation[m_MoveAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_MoveAnimationClip.name);
			GameManager.m_sCameraManager.PlayEffSound(m_nMoveSound);
			break;
		case EnemyState.ATTACK:
			m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_AttackAnimationClip.name);
			break;
		case EnemyState.DEAD:
			m_Animation[m_DeadAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_DeadAnimationClip.name);
			// Death snaps the facing to m_qAIDir, disables the sphere collider on the ice parent,
			// and deactivates any CastCollider child before SetBossDead.
			transform.rotation = m_qAIDir;
			
			Transform tColl = null;
			if((bool)m_tIceParent)
				m_tIceParent.GetComponent<SphereCollider>().enabled = false;
            if ((bool)m_tIceParent && (tColl = m_tIceParent.FindChild("CastCollider")) != null)
				tColl.gameObject.SetActive(false);
			
            SetBossDead();
				
			break;
		case EnemyState.START:
			m_Animation[m_StartAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation[m_StartAnimationClip.name].speed = 0.5f;
			m_Animation.CrossFade(m_StartAnimationClip.name);
			break;
		// DAMAGE has no state guard here, so it can interrupt any live state, MOVE included.
		case EnemyState.DAMAGE:
			m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_DamageAnimationClip.name);
			break;
		case EnemyState.SUMMON:
			m_Animation[m_SummonAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation[m_SummonAnimationClip.name].speed = 0.5f;
			m_Animation.CrossFade(m_SummonAnimationClip.name);
			break;
		default:
			break;
		}
		
		m_ePreState = m_eCurState;
		m_eCurState = eNextState;
	}
	
	public override void SetAnimationEnabled(EnemyState eEnemyState, bool bEnabled)
	{
		if(bEnabled)
		{
			// Enabling sets the state directly, skipping SetState's guards and crossfade; JUMP has
			// no case below, so for JUMP only the state changes.
			m_ePreState = m_eCurState;
			m_eCurState = eEnemyState;
		}
		
		switch(eEnemyState)
		{
		case EnemyState.IDLE:
			m_Animation[m_IdleAnimationClip.name].enabled = bEnabled;
			break;
		case EnemyState.MOVE:
			m_Animation[m_MoveAnimationClip.name].enabled = bEnabled;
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
}
