/*
 * An Enemy variant that stays in place and only plays an idle or damage clip. Each frame that is
 * not paused, Update skips dead enemies and waits while the enemy is far ahead of the player's
 * distance. It destroys the enemy once passed, then runs the AI, buff, render and animation steps
 * in that order. AIProc sometimes starts the idle clip. AnimationProc hands a finished one-shot
 * clip back to NONE or STOP. SetState alone switches clips and keeps the current/previous state
 * pair.
 */
using UnityEngine;

public class FootHolder : Enemy {

    public AnimationClip m_IdleAnimationClip;
    public AnimationClip m_DamageAnimationClip;

	public FootHolder()
	{
		
	}

	public override void Awake ()
	{
		base.Awake ();
	}

    public override void Start()
    {
        base.Start();

        m_vIcePos.Set(0.0f, 0.4f, 0.0f);
        m_vIceSize.Set(1.4f, 1.3f, 1.4f);

        // FindChild returns null if this path is missing; the DEAD branch of SetState checks for
        // that before touching the collider.
        m_tIceParent = transform.FindChild("em100_null/em0000");
    }

	public void Update ()
	{
        if (GameManager.IsPause() || GameManager.IsStop())
        {
            return;
        }

        if (m_eCurState == EnemyState.DEAD)
        {
            return;
        }

        // A zero m_fDis turns this window off. Example: m_fDis 100 at distance 15 gives 85, so the
        // enemy waits; at distance 110 it gives -10, below -8, so it is destroyed.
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
        RenderProc();
        AnimationProc();
	}

    //Enemy Action Decision
    public void AIProc()
    {
        // Only acts from NONE, so a playing idle or damage clip is never cut short here.
        if(m_eCurState == EnemyState.NONE)
        {
            // Random.Range with ints excludes the upper bound, so each frame spent in NONE has a 1
            // in 5 chance to start idling.
            if (Random.Range(0, 5) == 0)
            {
                SetState(EnemyState.IDLE);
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

            case EnemyState.DAMAGE:
            {
                // When the one-shot damage clip ends, the enemy goes to STOP while the stop buff
                // holds, otherwise back to NONE where AIProc can act again.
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
        // Once DEAD, no later call changes the state. Asking for the current state again is
        // ignored, so its clip is not restarted.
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
                m_Animation.CrossFade(m_IdleAnimationClip.name, 0.1f);
            }
            break;

            case EnemyState.DEAD:
            {
                // Dying loops the damage clip, so the enemy stays in that pose.
                m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Loop;
                m_Animation.CrossFade(m_DamageAnimationClip.name);

                Transform m_tCast = null;
                if (m_tIceParent)
                {
                    // Switches off the ice parent's collider and the CastCollider beneath it, so
                    // neither takes part in collisions after death.
                    m_tIceParent.GetComponent<SphereCollider>().enabled = false;
                }
                if (m_tIceParent && (m_tCast = m_tIceParent.FindChild("CastCollider")) != null)
                {
                    m_tCast.gameObject.SetActive(false);
                }
                SetEnemyDead(false);
            }
            break;

            case EnemyState.DAMAGE:
            {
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
        if(bEnabled)
        {
            // Enabling writes the state directly, skipping SetState's DEAD and same-state guards
            // and its crossfade. Disabling only toggles the clip and leaves the state as it was.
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
        case EnemyState.DEAD:
        case EnemyState.DAMAGE:
            {
                m_Animation[m_DamageAnimationClip.name].enabled = bEnabled;
            }
            break;
        }
    }

	void OnTriggerEnter(Collider cCollider)
	{
	}
}
