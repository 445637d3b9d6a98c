/*
 * Drives a stationary shooting enemy that alternates between attacking and idling on its own
 * track. Update skips it until the player is within 60 units of m_fDis and removes it once the
 * player is 8 units past. AIProc chooses ATTACK or IDLE only in NONE, and AnimationProc returns
 * ATTACK to IDLE and IDLE to NONE when the clips end, so the idle clip sets the pause between
 * shots.
 */
using UnityEngine;

public class SniperJoe : Enemy
{
	public	AnimationClip	m_IdleAnimationClip;
	public	AnimationClip   m_DamageAnimationClip;
	public	AnimationClip   m_AttackAnimationClip;

    public override void Awake()
	{
		base.Awake();
    }

	public override void Start()
	{
		base.Start();
        m_vIcePos.Set(0f, 1.4f, 0f);
        m_vIceSize.Set(1.8f, 1.8f, 1.5f);
        m_tIceParent = this.transform.FindChild("em180_null/em0000");
    }

	public void Update()
	{
		if (GameManager.IsPause() || GameManager.IsStop())
        {
            return;
        }

		if(m_eCurState == EnemyState.DEAD)
			return;

		if ((m_fDis != 0) && (m_fDis - GameManager.m_fDistance >= 60.0f))
			return;
		if ((m_fDis != 0) && (m_fDis - GameManager.m_fDistance < -8.0f))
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
		if (m_eCurState != EnemyState.NONE)
		{
			return;
		}

		// No decision is made until the player's distance passes m_fDis - 50; for example, m_fDis
		// 300 waits for more than 250.
		if (GameManager.m_fDistance <= m_fDis - 50.0f)
		{
			return;
		}

		if (m_nAI == 0)
		{
			// Random.Range(0, 1) is always 0, so without m_bSummon it fires whenever the
			// m_fBulTime cooldown has passed; with m_bSummon, only one roll in five fires.
			if (Time.time > m_fBulTime && Random.Range(0, m_bSummon ? 5 : 1) == 0)
			{
				SetState(EnemyState.ATTACK);
				m_fBulTime = Time.time + m_fAS;
			}
			else
			{
				SetState(EnemyState.IDLE);
			}
		}
	}

	public void AnimationProc()
	{
		if (m_Animation == null)
			return;

		switch(m_eCurState)
		{

			case	EnemyState.IDLE:
				if (!m_Animation.IsPlaying(m_IdleAnimationClip.name))
					SetState(EnemyState.NONE);
				break;
			case	EnemyState.DEAD:
				break;
			case	EnemyState.ATTACK:
				if (!m_Animation.IsPlaying(m_AttackAnimationClip.name))
					SetState(EnemyState.IDLE);
				break;
			case	EnemyState.DAMAGE:
				if (!m_Animation.IsPlaying(m_DamageAnimationClip.name))
                {
                    if (IsBuff(EnemyBuff.STOP))
					{
                        SetState(EnemyState.STOP);
					}
                    else
                    {
                        SetState(EnemyState.NONE);
                    }
                }
				break;
		}
	}

	public override void SetState(EnemyState eNextState)
	{
		if (m_eCurState == EnemyState.DEAD)
			return;

		if (m_eCurState == eNextState)
			return;

		switch (eNextState)
		{
			case EnemyState.IDLE:
				m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Once;
				// Idle plays once at 0.3 speed, which stretches the wait before the next decision.
				m_Animation[m_IdleAnimationClip.name].speed = 0.3f;
				m_Animation.CrossFade(m_IdleAnimationClip.name);
				break;
			case EnemyState.ATTACK:
				m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_AttackAnimationClip.name);
				break;
			case EnemyState.DEAD:
				m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Loop;
				m_Animation.CrossFade(m_DamageAnimationClip.name);

                Transform tCol = null;
                if (m_tIceParent)
                    m_tIceParent.GetComponent<CapsuleCollider>().enabled = false;
                if (m_tIceParent && (tCol = m_tIceParent.FindChild("CastCollider")) != null)
                    tCol.gameObject.SetActive(false);

                SetEnemyDead(false);
				break;
			case EnemyState.DAMAGE:
				m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_DamageAnimationClip.name);
				break;
		}
		m_ePreState = m_eCurState;
		m_eCurState = eNextState;
	}

	/// <summary>
	/// Enabling records eEnemyState as current; only the attack clip and the shared damage clip are
	/// toggled, so other states change nothing else.
	/// </summary>
	public override void SetAnimationEnabled(EnemyState eEnemyState, bool bEnabled)
	{
		if (bEnabled)
		{
			m_ePreState = m_eCurState;
			m_eCurState = eEnemyState;		
		}

		switch (eEnemyState)
		{
			case EnemyState.ATTACK:
				m_Animation[m_AttackAnimationClip.name].enabled = bEnabled;
				break;
			case EnemyState.DEAD:
			case EnemyState.DAMAGE:
				m_Animation[m_DamageAnimationClip.name].enabled = bEnabled;
				break;
		}
	}
}
