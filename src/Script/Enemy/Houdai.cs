/*
 * An Enemy variant with only attack and dead clips that stays in place and attacks at random.
 * Update checks pause, death and the distance window, then runs the AI, buff, move, render and
 * animation steps. AIProc starts an attack once the player is close enough. AnimationProc returns
 * to NONE when the attack or damage clip ends. SetState switches clips and records the previous
 * state.
 */
using UnityEngine;

public class Houdai : Enemy {

    public AnimationClip m_AttackAnimationClip;
    public AnimationClip m_DeadAnimationClip;

	public Houdai()
	{
		
	}

    public override void Awake ()
	{
		base.Awake ();
	}

    public override void Start()
    {
        base.Start();

        m_vIcePos.Set(0.0f, 0.5f, 0.0f);
        m_vIceSize.Set(1.3f, 1.3f, 1.3f);

        m_tIceParent = transform.FindChild("em250_null");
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

        //八大を見て攻撃してくる
        if (GameManager.m_fDistance <= m_fDis-80.0f)
        {
            // Acts only once GameManager.m_fDistance passes m_fDis - 80. Example: with m_fDis 200,
            // distance 120 returns here and 121 goes on.
            return;
        }

        // Only AI 0 attacks. Each frame spent in NONE has a 1 in 2 chance, since the int Range
        // excludes 2.
        if (m_nAI == 0)
        {
            if (Random.Range(0, 2) == 0)
            {
                SetState(EnemyState.ATTACK);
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
                // There is no idle clip, so IDLE falls back to NONE on the next animation step.
                SetState(EnemyState.NONE);
            }
            break;

        case EnemyState.DEAD:
            {
            }
            break;

        case EnemyState.ATTACK:
            {
                if (!m_Animation.IsPlaying(m_AttackAnimationClip.name))
                {
                    SetState(EnemyState.NONE);
                }
            }
            break;

        case EnemyState.DAMAGE:
            {
                // Damage reuses the dead clip as a one-shot. When it ends, the enemy goes to STOP
                // while the stop buff holds, else to NONE.
                if (!m_Animation.IsPlaying(m_DeadAnimationClip.name))
                {
                    if (IsBuff(EnemyBuff.STOP) == true)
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
            case EnemyState.ATTACK:
            {
                m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_AttackAnimationClip.name);
            }
            break;
            case EnemyState.DEAD:
            {
                // Dying loops the dead clip, so the final pose holds.
                m_Animation[m_DeadAnimationClip.name].wrapMode = WrapMode.Loop;
                m_Animation.CrossFade(m_DeadAnimationClip.name);

                Transform m_tCast = null;
                if (m_tIceParent)
                {
                    // This model's ice parent uses a BoxCollider, not a SphereCollider.
                    m_tIceParent.GetComponent<BoxCollider>().enabled = false;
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
                m_Animation[m_DeadAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_DeadAnimationClip.name);
            }
            break;
        }

        m_ePreState = m_eCurState;
        m_eCurState = eNextState;
    }

    public override void SetAnimationEnabled(EnemyState eEnemyState, bool bEnabled)
    {
        // Enabling sets the state directly, skipping SetState's guards. Only ATTACK and DEAD have
        // a clip to toggle, so any other state just changes the state value.
        if(bEnabled)
        {
            m_ePreState = m_eCurState;
            m_eCurState = eEnemyState;
        }

        switch(eEnemyState)
        {
            case EnemyState.ATTACK:
            {
                m_Animation[m_AttackAnimationClip.name].enabled = bEnabled;
            }
            break;
            case EnemyState.DEAD:
            {
                m_Animation[m_DeadAnimationClip.name].enabled = bEnabled;
            }
            break;
        }
    }
}
