/*
 * An Enemy variant that either advances under controller movement or hops between two lanes,
 * depending on m_nAI. Update first checks pause, death and the distance window, then runs AIProc,
 * BuffProc, MoveProc and AnimationProc. AIProc decides only from NONE. SetState starts the
 * matching clip and records the previous state. AnimationProc turns a finished one-shot clip back
 * into NONE, STOP or MOVE. RecvInit also shows one child model piece per AI mode.
 */
using UnityEngine;

public class Gabyoru : Enemy {

    public AnimationClip m_IdleAnimationClip;
    public AnimationClip m_MoveAnimationClip;
    public AnimationClip m_DamageAnimationClip;

	public Gabyoru()
	{
		
	}

	public override void Awake ()
	{
		base.Awake ();
	}

    public override void Start()
    {
        base.Start();

        // Mathf.Lerp clamps its factor to 0..1. So m_fNum 1 gives 10, 2 gives 11, and 3 or more
        // gives 12, while values below 1 stay at 10. Both speeds start equal.
        m_fTSpeed = Mathf.Lerp(10.0f, 12.0f, (m_fNum-1.0f)*0.5f);
        m_fSSpeed = m_fTSpeed;

        m_vIcePos.Set(0.0f, 0.5f, 0.0f);
        m_vIceSize.Set(1.0f, 1.0f, 1.0f);

        m_tIceParent = transform.FindChild("em010_null");
    }

	public void Update ()
	{
		if(GameManager.IsPause() || GameManager.IsStop())
		{
			return;
		}

        if (m_eCurState == EnemyState.DEAD)
        {
            return;
        }

        // Frozen while 80 or more ahead of the player's distance, destroyed once more than 8
        // behind; a zero m_fDis skips both checks.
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
        AnimationProc();
	}

    //Enemy Action Decision
    public void AIProc()
    {
        // Decisions wait for NONE, so a running idle, move or damage clip is never interrupted
        // here.
        if(m_eCurState != EnemyState.NONE)
        {
            return;
        }

        //相手に向かって進む
        if (m_nAI == 1)
        {
            // Controller movement is chosen only when no move type is set yet, so a type set
            // elsewhere is kept.
            if (m_eMoveType == EnemyMove.NONE)
            {
                m_eMoveType = EnemyMove.CONTROLLER;
            }

            if (IsState(EnemyState.MOVE) == false)
            {
                 SetState(EnemyState.MOVE);
            }
        }
        //３マス移動
        else if (m_nAI == 2)
        {
            // Hops while m_nTrack's absolute value is below GameManager.m_nTrack. From either end
            // lane, both coin sides send the enemy to the other end. Only from a track between the
            // ends does the coin pick a side. Example: lanes -1 and 1 at track 0 give
            // SetSideMove(1) on 0 and SetSideMove(-1) on 1.
            if(Mathf.Abs(m_nTrack)<GameManager.m_nTrack)
            {
                if(Random.Range(0, 2) == 0)
                {
                    if(m_nTrack == m_sLane[1])
                    {
                        SetSideMove(m_sLane[0] - m_nTrack);
                    }
                    else
                    {
                        SetSideMove(m_sLane[1] - m_nTrack);
                    }
                }
                else
                {
                    if(m_nTrack == m_sLane[0])
                    {
                        SetSideMove(m_sLane[1]-m_nTrack);
                    }
                    else
                    {
                        SetSideMove(m_sLane[0] - m_nTrack);
                    }
                }
            }
            else if(m_ePreState == EnemyState.MOVE)
            {
                    SetState(EnemyState.IDLE);
            }
            else
            {
                if(m_nTrack == m_sLane[0])
                {
                    SetSideMove(m_sLane[1]-m_nTrack);
                }
                else if(m_nTrack == m_sLane[1])
                {
                    SetSideMove(m_sLane[0]-m_nTrack);
                }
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

        case EnemyState.MOVE:
            {
            }
            break;

        case EnemyState.DAMAGE:
            {
                // When damage ends, STOP wins while the buff holds. Otherwise a zero m_vMove
                // returns to NONE and any other value resumes MOVE.
                if (!m_Animation.IsPlaying(m_DamageAnimationClip.name))
                {
                    if(IsBuff(EnemyBuff.STOP) == true)
                    {
                        SetState(EnemyState.STOP);
                    }
                    else if(m_vMove == Vector3.zero)
                    {
                        SetState(EnemyState.NONE);
                    }
                    else
                    {
                        SetState(EnemyState.MOVE);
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
            case EnemyState.MOVE:
            {
                m_Animation[m_MoveAnimationClip.name].wrapMode = WrapMode.Loop;
                m_Animation.CrossFade(m_MoveAnimationClip.name);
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
                // Unlike the ice collider, CastCollider is searched for directly under this
                // transform.
                if ((m_tCast = transform.FindChild("CastCollider")) != null)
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
        // Enabling writes the state directly, skipping SetState's guards and crossfade. Disabling
        // only toggles the clip.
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
            case EnemyState.MOVE:
            {
                m_Animation[m_MoveAnimationClip.name].enabled = bEnabled;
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

    public override void RecvInit(Obj sObj)
    {
        base.RecvInit(sObj);

        // nType is 1-based, so type 1 reads entry 0. The AI value comes from this table entry, not
        // from m_nAI, and only values 1 and 2 show a child piece.
        ObjInfo sObjInfo = GameManager.m_sObjInfo[sObj.nType-1];

        if (sObjInfo.nAI == 1)
        {
            transform.FindChild("em010-03").gameObject.SetActive(true);
        }
        else if(sObjInfo.nAI == 2)
        {
            transform.FindChild("em010-04").gameObject.SetActive(true);
        }
    }
}
