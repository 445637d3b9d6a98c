/*
 * An Enemy variant that jumps straight ahead or sideways between lanes, with an idle pause after
 * each jump. Update checks pause, death and the distance window, then runs the AI, buff, move,
 * render and animation steps. AIProc chooses a jump only from NONE, and right after a jump it
 * chooses IDLE instead. m_sMove carries the sideways direction from one jump to the next for AI 2.
 * SetState switches clips and ignores DAMAGE mid-jump. SetAnimationEnabled turns an enabled JUMP
 * straight into IDLE.
 */
using UnityEngine;

public class Kamado : Enemy {

    public AnimationClip m_IdleAnimationClip;
    public AnimationClip m_JumpAnimationClip;
    public AnimationClip m_DamageAnimationClip;

    /// <summary>
    /// Sideways step for the next jump, -1, 0 or 1. It starts at zero, which AI 2 reads as not
    /// chosen yet.
    /// </summary>
    short m_sMove;

	public Kamado()
	{
		
	}

    public override void Awake ()
	{
		base.Awake ();
	}

    public override void Start()
    {
        base.Start();

        m_sMove = 0;
        m_fApex = 0.1f;
        // Lerp clamps its factor, so m_fNum 1 gives 20, 2 gives 25 and 3 or more gives 30. The
        // sideways speed is fixed at 5.
        m_fMSpeed = Mathf.Lerp(20.0f, 30.0f, (m_fNum-1.0f)*0.5f);
        m_fTSpeed = m_fMSpeed;
        m_fSSpeed = 5.0f;

        m_vIcePos.Set(0.0f, 0.8f, 0.0f);
        m_vIceSize.Set(1.0f, 1.0f, 1.0f);

        m_tIceParent = transform.FindChild("em030_null");
    }

	public void Update()
	{
		if(GameManager.IsPause() || GameManager.IsStop())
		{
			return;
		}

        if (m_eCurState == EnemyState.DEAD)
        {
            return;
        }

        if (m_fDis != 0.0f && m_fDis - GameManager.m_fDistance >= 80.0f)
        {
            return;
        }
        else if (m_fDis != 0.0f && m_fDis - GameManager.m_fDistance < -8.0f)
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

    //Enemy Action Decision
    public void AIProc()
    {
        if(m_eCurState != EnemyState.NONE)
        {
            return;
        }

        //カマド婆は八大を見てジャンプしてくる
        if (GameManager.m_fDistance <= m_fDis-80.0f)
        {
            // Waits until the player is within 80 of m_fDis. Example: with m_fDis 200, it waits
            // while the distance is 120 or less.
            return;
        }

        // A finished jump always leads to an idle before the next one, with the move type cleared
        // first.
        if (m_ePreState == EnemyState.JUMP)
        {
            m_eMoveType = EnemyMove.NONE;
            SetState(EnemyState.IDLE);
        }
        else
        {
            //直線ジャンプ
            if (m_nAI == 1)
            {
                SetJumpMove();
            }
            //横ジャンプ
            else if (m_nAI == 2)
            {
                // The first direction points away from the end lane the enemy stands on. On a
                // track between the ends, a coin toss picks it.
                if(m_sMove == 0)
                {
                    if(m_nTrack == m_sLane[1])
                    {
                        m_sMove = -1;
                    }
                    else if(m_nTrack == m_sLane[0])
                    {
                        m_sMove = 1;
                    }
                    else
                    {
                        if (Random.Range(0, 2) == 0)
                        {
                            m_sMove = 1;
                        }
                        else
                        {
                            m_sMove = -1;
                        }
                    }
                }

                // Turns back at a lane edge. Example: lanes 0 and 2, track 2, m_sMove 1 gives 3 >
                // 2, so it becomes -1 and the jump lands on 1. If the reversed step is still
                // outside, as when both lane bounds are equal, the step becomes 0.
                if(m_sMove == 1 && m_nTrack+m_sMove>m_sLane[1])
                {
                    m_sMove = -1;
                }
                else if(m_sMove == -1 && m_nTrack+m_sMove<m_sLane[0])
                {
                    m_sMove = 1;
                }

                if(m_nTrack+m_sMove<m_sLane[0] || m_nTrack+m_sMove>m_sLane[1])
                {
                    m_sMove = 0;
                }

                SetSideJump(3.0f, 0.3f, m_sMove, -1);
            }
            //ﾗﾝﾀﾞﾑ横ジャンプ
            else if (m_nAI == 3)
            {
                // Int Range(-1, 2) gives -1, 0 or 1 with equal chance. The same turning back and
                // zeroing at the edges follow.
                m_sMove = (short)Random.Range(-1, 2);

                if(m_sMove == 1 && m_nTrack+m_sMove>m_sLane[1])
                {
                    m_sMove = -1;
                }
                else if(m_sMove == -1 && m_nTrack+m_sMove<m_sLane[0])
                {
                    m_sMove = 1;
                }

                if(m_nTrack+m_sMove<m_sLane[0] || m_nTrack+m_sMove>m_sLane[1])
                {
                    m_sMove = 0;
                }

                SetSideJump(3.0f, 0.3f, m_sMove, -1);
            }
        }
    }

    public void AnimationProc()
    {
        if(m_Animation == null)
        {
            return;
        }

        switch(m_eCurState)
        {
        case EnemyState.IDLE:
            {
                if (!m_Animation.IsPlaying(m_IdleAnimationClip.name))
                {
                    SetState(EnemyState.NONE);
                }
            }
            break;

        case EnemyState.DEAD:
            {
            }
            break;

        // Nothing here ends JUMP. The state stays JUMP until SetState or SetAnimationEnabled
        // changes it.
        case EnemyState.JUMP:
            {
            }
            break;

        case EnemyState.DAMAGE:
            {
                if(!m_Animation.IsPlaying(m_DamageAnimationClip.name) )
                {
                    if(IsBuff(EnemyBuff.STOP) == true)
                    {
                        SetState(EnemyState.STOP);
                    }
                    else
                    {
                        SetState(EnemyState.NONE);
                    }
                }
            }
            break;
        }
    }

    //Enemy Action Change
    public override void SetState(EnemyState eNextState)
    {
        if (m_eCurState == EnemyState.DEAD)
        {
            return;
        }

        if (m_eCurState == eNextState)
        {
            return;
        }

        switch (eNextState)
        {
            case EnemyState.IDLE:
            {
                m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_IdleAnimationClip.name);
            }
            break;

            case EnemyState.JUMP:
            {
                m_Animation[m_JumpAnimationClip.name].wrapMode = WrapMode.Loop;
                m_Animation.CrossFade(m_JumpAnimationClip.name);
            }
            break;

            case EnemyState.DEAD:
            {
                m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Loop;
                m_Animation.CrossFade(m_DamageAnimationClip.name);

                Transform m_tCast = null;
                if (m_tIceParent)
                {
                    m_tIceParent.GetComponent<SphereCollider>().enabled = false;
                }
                if ((m_tCast = transform.FindChild("CastCollider")) != null)
                {
                    m_tCast.gameObject.SetActive(false);
                }
                SetEnemyDead(false);
            }
            break;

            case EnemyState.DAMAGE:
            {
                // A DAMAGE request mid-jump returns before the state is assigned, so the jump
                // carries on and no damage clip plays.
                if(m_eCurState == EnemyState.JUMP)
                {
                    return;
                }
                m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_DamageAnimationClip.name);
            }
            break;
        }

        m_ePreState = m_eCurState;
        m_eCurState = eNextState;
    }

    public override void SetAnimationEnabled(EnemyState eEnemyState, bool bEnabled)
    {
        // Enabling writes the state directly, skipping SetState's guards and crossfade.
        if(bEnabled)
        {
            m_ePreState = m_eCurState;
            m_eCurState = eEnemyState;
        }

        switch(eEnemyState)
        {
            case EnemyState.IDLE:
            {
                m_Animation[m_IdleAnimationClip.name].enabled = bEnabled;
            }
            break;
            case EnemyState.JUMP:
            {
                m_Animation[m_JumpAnimationClip.name].enabled = bEnabled;
                // Enabling JUMP sets the state to JUMP, then SetState(IDLE) crossfades to idle
                // with JUMP stored as the previous state. When the idle ends and the state is
                // NONE, AIProc sees IDLE as previous and jumps again.
                if(bEnabled == true)
                {
                    SetState(EnemyState.IDLE);
                }
            }
            break;
            case EnemyState.DEAD:
            case EnemyState.DAMAGE:
            {
                m_Animation[m_DamageAnimationClip.name].enabled = bEnabled;
            }
            break;
        }
    }

    
}
