/*
 * Drives a shielded enemy whose first hit only breaks the shield: RecvDamage absorbs it, swaps the
 * visible child models, resizes the colliders and plays the damage reaction. Update uses the same
 * distance window and per-frame order as the other enemies, and AIProc acts only in NONE. While
 * shielded, m_nAI picks controller movement (1) or lane-hopping toward the character (2). Once the
 * shield is gone, every type charges in MOVE at high speed, and type 2 first attaches a navigation
 * object.
 */
using UnityEngine;

public class ShieldAttack : Enemy
{
	public	AnimationClip	m_MoveAnimationClip;
	public	AnimationClip m_DamageAnimationClip;

    /// <summary>
    /// True until the first hit; RecvDamage clears it and AIProc switches behaviour on it.
    /// </summary>
    protected bool          m_bIsShield;
    
    public override void Awake()
	{
		base.Awake();
	}

	public override void Start()
	{
		base.Start();

		// m_fNum 1 gives 5, m_fNum 2 gives 6.5, and m_fNum 3 or more gives 8, since Lerp clamps
		// its factor.
		m_fTSpeed = Mathf.Lerp(5f, 8f, (m_fNum - 1f) * 0.5f);
		m_fSSpeed = 5f;
        m_bIsShield = true;

        m_vIcePos.Set(0f, 0f, 0f);
        m_vIceSize.Set(1.2f, 1f, 1.5f);
        m_tIceParent = this.transform.FindChild("em220_null");
    }

	public void Update()
	{
		if (GameManager.IsPause() || GameManager.IsStop())
        {
            return;
        }

		if(m_eCurState == EnemyState.DEAD)
			return;

		if ((m_fDis != 0) && (m_fDis - GameManager.m_fDistance >= 80.0f))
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

		if (!m_bIsShield)
		{
			// The navigation object is created once. Its horizontal position is 2.4 units per
			// track, so track -1 gives -2.4, and it is sent this track with bDir true.
			if (m_nAI == 2 && m_Navigation == null)
			{
				m_Navigation = Instantiate(Resources.Load("Prefab/Enemy/EnemyNavigation", typeof(Transform)) as Transform, this.transform.position, this.transform.rotation) as Transform;
				if (m_Navigation == null)
				{
					return;
				}
				m_fHori = 2.4f * m_nTrack;
				m_fTHori = 2.4f * m_nTrack;
				NaviInit sInit;
				sInit.nTrack = m_nTrack;
				sInit.bDir = true;

				m_Navigation.parent = this.transform;
				m_Navigation.SendMessage("RecvInit", sInit, SendMessageOptions.DontRequireReceiver);

				transform.rotation = m_qAIDir;
			}

			// These unshielded speeds replace the values set in Start.
			m_fSSpeed = 20.0f;
			m_fTSpeed = 30.0f;

			SetState(EnemyState.MOVE);
			return;
		}
		else if (m_nAI == 1)
		{
			m_eMoveType = EnemyMove.CONTROLLER;
			SetState(EnemyState.MOVE);
			return;
		}
		else if (m_nAI == 2)
		{
			// Within 60 units of m_fDis, the enemy enters BREAK if it is on the character's track,
			// and AnimationProc never leaves BREAK. Otherwise it moves toward the character's
			// track, clamped to the m_sLane range.
			if (GameManager.m_fDistance >= m_fDis - 60.0f)
			{
				if (m_nTrack == GameManager.m_sCharacter.GetTrack())
				{
					SetState(EnemyState.BREAK);
				}
				else
				{
					if (m_sLane[0] > GameManager.m_sCharacter.GetTrack())
					{
						SetSideMove(m_sLane[0] - m_nTrack);
					}
					else if (m_sLane[1] < GameManager.m_sCharacter.GetTrack())
					{
						SetSideMove(m_sLane[1] - m_nTrack);
					}
					else
					{
						SetSideMove(GameManager.m_sCharacter.GetTrack() - m_nTrack);
					}
				}
			}
			else if (Mathf.Abs(m_nTrack) < GameManager.m_nTrack)
			{
				if (Random.Range(0, 2) == 0)
				{
					if (m_nTrack == m_sLane[1])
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
					if (m_nTrack == m_sLane[0])
					{
						SetSideMove(m_sLane[1] - m_nTrack);
					}
					else
					{
						SetSideMove(m_sLane[0] - m_nTrack);
					}
				}
			}
			else
			{
				if (m_nTrack == m_sLane[0])
				{
					SetSideMove(m_sLane[1] - m_nTrack);
				}
				else if (m_nTrack == m_sLane[1])
				{
					SetSideMove(m_sLane[0] - m_nTrack);
				}
			}
		}
	}

	/// <summary>
	/// IDLE returns to NONE as soon as the facing matches m_qAIDir, without waiting for a clip.
	/// After damage, the em222-00 model is hidden and the enemy goes to STOP under the STOP or
	/// FREEZE buff, otherwise to NONE when standing or MOVE when it has a move vector.
	/// </summary>
	public void AnimationProc()
	{
		if (m_Animation == null)
			return;

		switch(m_eCurState)
		{
			case	EnemyState.IDLE:
				transform.rotation = Quaternion.RotateTowards(transform.rotation, m_qAIDir, 5f);
				if(transform.rotation == m_qAIDir)
					SetState(EnemyState.NONE);
				break;
			case	EnemyState.DEAD:
				break;
			case	EnemyState.BREAK:
				transform.rotation = Quaternion.RotateTowards(transform.rotation, m_qAIDir, 5f);
				break;
			case	EnemyState.MOVE:
				break;
			case	EnemyState.ATTACK:
				break;
			case	EnemyState.DAMAGE:
				if (!m_Animation.IsPlaying(m_DamageAnimationClip.name))
				{
					this.transform.FindChild("em222-00").gameObject.SetActive(false);
					if(IsBuff(EnemyBuff.STOP) || IsBuff(EnemyBuff.FREEZE))
						SetState(EnemyState.STOP);
					else if(m_vMove == Vector3.zero)
						SetState(EnemyState.NONE);
					else
						SetState(EnemyState.MOVE);
				}
				break;
		}
	}

	/// <summary>
	/// IDLE, BREAK and ATTACK change state without animation. DAMAGE is refused during ATTACK,
	/// before the state is recorded.
	/// </summary>
	public override void SetState(EnemyState eNextState)
	{
		if (m_eCurState == EnemyState.DEAD)
			return;

		if (m_eCurState == eNextState)
			return;

		switch (eNextState)
		{
			case EnemyState.IDLE:
				break;
			case EnemyState.DEAD:
				m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Loop;
				m_Animation.CrossFade(m_DamageAnimationClip.name);

                Transform tCol = null;
                if (m_tIceParent)
                    m_tIceParent.GetComponent<CapsuleCollider>().enabled = false;
                // Here CastCollider is looked up directly under this transform rather than under
                // m_tIceParent.
                if ((tCol = this.transform.FindChild("CastCollider")) != null)
                    tCol.gameObject.SetActive(false);

                SetEnemyDead(false);
				break;
			case	EnemyState.BREAK:
				break;
			case	EnemyState.MOVE:
				m_Animation[m_MoveAnimationClip.name].wrapMode = WrapMode.Loop;
				m_Animation.CrossFade(m_MoveAnimationClip.name);
				break;
			case	EnemyState.ATTACK:
				break;
			case EnemyState.DAMAGE:
				if (m_eCurState == EnemyState.ATTACK)
					return;
				m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_DamageAnimationClip.name);
				break;
		}
		m_ePreState = m_eCurState;
		m_eCurState = eNextState;
	}

	/// <summary>
	/// Enabling records eEnemyState as current; only the move clip and the shared damage clip can
	/// be toggled.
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
			case EnemyState.IDLE:
				break;
			case EnemyState.MOVE:
				m_Animation[m_MoveAnimationClip.name].enabled = bEnabled;
				break;
			case EnemyState.ATTACK:
				break;
			case EnemyState.DEAD:
			case EnemyState.DAMAGE:
				m_Animation[m_DamageAnimationClip.name].enabled = bEnabled;
				break;
		}
	}
    /// <summary>
    /// The first hit is absorbed: both colliders get height 1 and radius 1.2, em222-00 is shown and
    /// em222-01 hidden, DAMAGE is requested, and true is returned without base damage. The shield
    /// flag clears even if SetState refuses DAMAGE during ATTACK. Later hits hide em222-01 and go
    /// to Enemy.RecvDamage.
    /// </summary>
    public override bool RecvDamage(Damage sDamage)
    {
        if (m_bIsShield)

		{
            CapsuleCollider ccol = m_tIceParent.GetComponent<CapsuleCollider>();
            if (ccol != null)
            {
                ccol.height = 1.0f;
                ccol.radius = 1.2f;
            }
            ccol = this.transform.FindChild("CastCollider").GetComponent<CapsuleCollider>();
            if (ccol != null)
            {
                ccol.height = 1.0f;
                ccol.radius = 1.2f;
            }
            this.transform.FindChild("em222-00").gameObject.SetActive(true);
			this.transform.FindChild("em222-01").gameObject.SetActive(false);
			SetState(EnemyState.DAMAGE);
            m_bIsShield = false;
			return true;
        }
        else
            this.transform.FindChild("em222-01").gameObject.SetActive(false);

        return base.RecvDamage(sDamage);
    }
}
