/*
 * Drives a bomb enemy that either homes in across tracks or shuttles between two lanes. Once the
 * run distance gets close enough, it arms a visible countdown that ends in ATTACK. AIProc keeps
 * that countdown in m_fExpTime, steps a texture offset on every call and returns early, so no
 * other decision runs while armed. SetState plays clips and handles death, and it refuses damage
 * during BREAK so the countdown state holds. SendDamage ignores its target and calls Explosion.
 */
using UnityEngine;

public class CountBomb : Enemy
{
    public AnimationClip m_MoveAnimationClip = null;
    public AnimationClip m_BreakAnimationClip = null;
    public AnimationClip m_AttackAnimationClip = null;
    public AnimationClip m_DamageAnimationClip = null;

	float m_fExpTime;
	
    public override void Awake()
    {
        base.Awake();
	}
	
    public override void Start()
    {
        base.Start();
		
		m_fSHori = 2.0f;
		
		// The factor is 0 at m_fNum 1 and 1 at m_fNum 3; e.g. m_fNum 2 gives 6.5 in STANDING mode
		// and 3 otherwise. The turn and side speeds copy this value.
		if(GameManager.IsMode(PlayerMode.STANDING))
			m_fMSpeed = Mathf.Lerp(5.0f, 8.0f, (m_fNum-1)*0.5f);
		else
			m_fMSpeed = Mathf.Lerp(2.0f, 4.0f, (m_fNum-1)*0.5f);
		
		m_fTSpeed = m_fMSpeed;
		m_fSSpeed = m_fMSpeed;
		
		// 0 means the countdown is not armed; any nonzero value means it is running.
		m_fExpTime  = 0.0f;
		
		m_vIcePos.Set(0.0f, 1.0f, 0.0f);
		m_vIceSize.Set(1.3f, 1.3f, 1.3f);
		m_tIceParent = transform.FindChild("em190_null");
	}
    
    // Update is called once per frame
    public void Update()
    {
		if(GameManager.IsPause() || GameManager.IsStop())
			return;
	
		if(m_eCurState == EnemyState.DEAD)
			return;
		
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
		if(m_eCurState == EnemyState.STOP)
			return;
		
		// Each call takes 0.02 off a timer armed at 1.0, and i = round(5 × m_fExpTime) falls from
		// 5 to 0 and then below. The offset walks a 4-column grid: i 5 gives (0,0), 4 gives
		// (0.25,0), 1 gives (0,0.75), 0 gives (0.25,0.75). i reaches -1 once the timer is just
		// under -0.1, about 56 calls after arming, and ATTACK starts; SetState ignores the
		// repeated requests after that.
		if(m_fExpTime != 0)
		{
			Vector2 vRot = Vector2.zero;
			
			m_fExpTime -= 0.02f;
			
			int i = Mathf.RoundToInt(m_fExpTime/10.0f*50);
			vRot.x = ((5-i)%4)*0.25f;
			vRot.y = ((5-i)/4)*0.75f;
			
			transform.FindChild("em190-00__G1").renderer.material.mainTextureOffset = vRot;
			
			if(i < 0)
				SetState(EnemyState.ATTACK);
			return;
		}
		
		// Arms when within 60 units and the remaining gap is at most 0.2 × player speed × a random
		// 6..8; e.g. at speed 10 it arms somewhere between 12 and 16 units. Arming stops
		// controlled movement and enters BREAK, which the later checks in this method skip.
		if(GameManager.m_fDistance >= (m_fDis-60) && (m_fDis-GameManager.m_fDistance) <= 0.02f*GameManager.m_sPlayer.GetMoveSpeed()*(5+Random.Range(1, 4))*10)
		{
			m_fExpTime = 1.0f;
			m_eMoveType = EnemyMove.NONE;
			SetState(EnemyState.BREAK);
		}
		
		// In mode 3, once a lateral move has settled and the character is on another track, a
		// Random.Range(0,10) roll at or below round(7×m_fNum)/6 retargets. m_fNum 1 gives 1.17 (2
		// in 10) and m_fNum 2 gives 2.33 (3 in 10); the target shifts 2.4 per track.
		if(m_nAI == 3 && m_eCurState == EnemyState.MOVE && m_fHori == m_fTHori && GameManager.m_sCharacter.GetTrack() != m_nTrack && Random.Range(0, 10) <= Mathf.RoundToInt(7*m_fNum)/6.0f)
		{
			int nOffset = GameManager.m_sCharacter.GetTrack() - m_nTrack;
			m_fTHori += 2.4f*nOffset;
			m_nTrack += nOffset;
		}
		
		if(m_eCurState != EnemyState.NONE)
			return;
		
		if(GameManager.m_fDistance <= m_fDis-80)
			return;
		
		// Modes 1 and 3 start a controlled MOVE; mode 2 hops between m_sLane[0] and m_sLane[1].
		if(m_nAI == 1 || m_nAI == 3)
		{
			m_eMoveType = EnemyMove.CONTROLLER;
			SetState(EnemyState.MOVE);
		}
		else if(m_nAI == 2)
		{
			// On an inner track, standing on either lane always moves to the other, and standing
			// on neither picks one at random. On an outer track the enemy moves only if it stands
			// on one of the two lanes.
			if(Mathf.Abs(m_nTrack) < GameManager.m_nTrack)
			{
				if(Random.Range(0, 2) == 0)
				{
					if(m_nTrack == m_sLane[1])
                        SetSideMove(m_sLane[0] - m_nTrack);
					else
                        SetSideMove(m_sLane[1] - m_nTrack);
				}
				else
				{
					if(m_nTrack == m_sLane[0])
                        SetSideMove(m_sLane[1] - m_nTrack);
					else
						SetSideMove(m_sLane[0] - m_nTrack);
				}
			}
			else
			{
                if (m_nTrack == m_sLane[0])
                    SetSideMove(m_sLane[1] - m_nTrack);
                else if (m_nTrack == m_sLane[1])
                    SetSideMove(m_sLane[0] - m_nTrack);
			}
		}
	}
	
	public void AnimationProc()
	{
		if(m_Animation == null)
			return;
		
		switch(m_eCurState)
		{
		case EnemyState.IDLE:
			// IDLE has no clip here and ends at once.
			SetState(EnemyState.NONE);
			break;
		case EnemyState.DEAD:
			break;
		case EnemyState.BREAK:
			transform.rotation = Quaternion.RotateTowards(transform.rotation, m_qAIDir, 5.0f);
			break;
		case EnemyState.MOVE:
			break;
		case EnemyState.ATTACK:
			break;
		case EnemyState.DAMAGE:
			if(!m_Animation.IsPlaying(m_DamageAnimationClip.name))
			{
				// After damage the state becomes STOP if the STOP buff is active, NONE if there is
				// no move vector, and otherwise MOVE again.
				if(IsBuff(EnemyBuff.STOP))
					SetState(EnemyState.STOP);
				else if(m_vMove == Vector3.zero)
					SetState(EnemyState.NONE);
				else
					SetState(EnemyState.MOVE);
			}
			break;
		default:
			break;
		}
	}
	
	public override void SetState(EnemyState eNextState)
	{
		if(m_eCurState == EnemyState.DEAD)
			return;
		
		if(m_eCurState == eNextState)
			return;
		
		switch(eNextState)
		{
		case EnemyState.IDLE:
			break;
		case EnemyState.MOVE:
			m_Animation[m_MoveAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_MoveAnimationClip.name);
			break;
		case EnemyState.BREAK:
			m_Animation[m_BreakAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_BreakAnimationClip.name);
			break;
		case EnemyState.ATTACK:
			m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
			// ATTACK crossfades over 0.1 seconds.
			m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);
			break;
		case EnemyState.DEAD:
			// DEAD reuses the looping damage clip, disables the sphere collider and CastCollider
			// on the ice parent, and reports through SetEnemyDead(true).
			m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_DamageAnimationClip.name);
			
			Transform tColl = null;
			if((bool)m_tIceParent)
				m_tIceParent.GetComponent<SphereCollider>().enabled = false;
            if ((bool)m_tIceParent && (tColl = m_tIceParent.FindChild("CastCollider")) != null)
				tColl.gameObject.SetActive(false);
			
			SetEnemyDead(true);
			break;
		case EnemyState.DAMAGE:
			// Damage during BREAK is refused before the state update, so the countdown keeps its
			// state.
			if(m_eCurState == EnemyState.BREAK)
				return;
			
			m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_DamageAnimationClip.name);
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
			m_ePreState = m_eCurState;
			m_eCurState = eEnemyState;
		}
		
		switch(eEnemyState)
		{
		case EnemyState.IDLE:
            break;
		case EnemyState.MOVE:
			m_Animation[m_MoveAnimationClip.name].enabled = bEnabled;
			break;
		case EnemyState.BREAK:
			m_Animation[m_BreakAnimationClip.name].enabled = bEnabled;
			break;
		case EnemyState.ATTACK:
			m_Animation[m_AttackAnimationClip.name].enabled = bEnabled;
			break;
		case EnemyState.DEAD:
		case EnemyState.DAMAGE:
			m_Animation[m_DamageAnimationClip.name].enabled = bEnabled;
			break;
		default:
			break;
		}
	}
	
	public override void SendDamage(GameObject oTarget)
	{
		// The target argument is unused.
		Explosion();
	}
}
