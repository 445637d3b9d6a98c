/*
 * Drives one enemy type, with m_nType 5 acting as a boss that also moves, uses skills and summons.
 * Each frame Update skips the enemy until the player is within 80 units of its m_fDis and destroys
 * it once it is 8 units behind. Otherwise it runs AIProc, BuffProc, MoveProc, RenderProc and
 * AnimationProc in that order. AIProc mostly picks a new action only while the state is NONE and
 * starts it through SetState. AnimationProc returns the state to NONE or IDLE when the matching
 * clip ends, so the two methods loop through the shared m_eCurState.
 */
using UnityEngine;

public class Sabo : Enemy
{
	public	AnimationClip	m_IdleAnimationClip;
	public	AnimationClip	m_MoveAnimationClip;
	public	AnimationClip	m_SkillAnimationClip;
	public	AnimationClip	m_StartAnimationClip;
	public	AnimationClip   m_DamageAnimationClip;
	public	AnimationClip   m_AttackAnimationClip;
    public  AnimationClip   m_SummonAnimationClip;

    /// <summary>
    /// Sound handle from GameManager.LoadSound, played by SetState each time the boss enters MOVE.
    /// </summary>
    private int m_nMoveSound;

    public override void Awake()
	{
		base.Awake();

        // Both sounds are loaded in Awake so the handles exist before SetState or BossSkill play
        // them; m_nBulletSound is declared in Enemy.
        m_nMoveSound = GameManager.LoadSound("Sound/Enemy/BE_Move");
        m_nBulletSound = GameManager.LoadSound("Sound/Player/R_Bullet");
    }

	public override void Start()
	{
		base.Start();

		// Mathf.Lerp clamps its factor to 0..1, so speed rises from 8 at m_fNum 0 to 10 at m_fNum
		// 3 and stays there; m_fNum 1.5 gives 9.
		m_fTSpeed = Mathf.Lerp(8f, 10f, m_fNum / 3f);
		m_fSSpeed = Mathf.Lerp(8f, 10f, m_fNum / 3f);

        // The boss (type 5) gets an ice volume with twice the height offset and size used for the
        // normal model.
        if (m_nType == 5)
        {
            m_vIcePos.Set(0f, 2.6f, 0f);
            m_vIceSize.Set(3.2f, 3.2f, 3.2f);
        }
		else
        {
            m_vIcePos.Set(0f, 1.3f, 0f);
            m_vIceSize.Set(1.6f, 1.6f, 1.6f);
        }

        // m_tIceParent also holds the capsule collider and the CastCollider child that SetState
        // turns off on death.
        m_tIceParent = this.transform.FindChild("em210_null/em0000");
    }

	public void Update()
	{
		if (GameManager.IsPause() || GameManager.IsStop())
        {
            return;
        }

		if(m_eCurState == EnemyState.DEAD)
			return;

		// An m_fDis of 0 turns off both distance checks. Otherwise the enemy stays inactive while
		// 80 or more units ahead of the player's travelled distance; for example, m_fDis 200 waits
		// until m_fDistance passes 120.
		if ((m_fDis != 0) && (m_fDis - GameManager.m_fDistance >= 80.0f))
			return;
		// Once the player is more than 8 units past it, the enemy is removed instead of being
		// updated.
		if ((m_fDis != 0) && (m_fDis - GameManager.m_fDistance < -8.0f))
		{
			Destroy();
			return;
		}

		// AIProc may start a new state, then buffs and movement are applied, and AnimationProc
		// ends states whose clips finished so AIProc can decide again next frame.
		AIProc();

		BuffProc();

		MoveProc();

		RenderProc();

		AnimationProc();
	}

	public void AIProc()
	{
		// The boss can counterattack out of a finished damage reaction while it still has a move
		// vector, without passing through NONE. r is 0..9; with m_fNum 1 the modulus is 3, so r 0,
		// 3, 6 and 9 fall through, r 4 gives ATTACK (even) and r 5 gives SKILL (odd). A higher
		// m_fNum raises the modulus and the chance.
		if (m_nType == 5 && m_vMove != Vector3.zero && m_eCurState == EnemyState.DAMAGE && !m_Animation.IsPlaying(m_DamageAnimationClip.name))
		{
			int r = Random.Range(0, 10);
			if (r % (2 + Mathf.RoundToInt(m_fNum)) > 0)
			{
				if ((r % 2) == 0)
				{
					transform.rotation = m_qAIDir;
					SetState(EnemyState.ATTACK);
				}
				else
				{
					transform.rotation = m_qAIDir;
					SetState(EnemyState.SKILL);
				}
				return;
			}
		}
		

		// Apart from the case above, a new decision is made only after the state has been reset to
		// NONE.
		if (m_eCurState != EnemyState.NONE)
		{
			return;
		}

		if (m_nType == 5)
		{
            // A pending move vector takes priority: the boss faces along it and enters MOVE.
            if (m_vMove != Vector3.zero)
            {
                transform.rotation = Quaternion.LookRotation(m_vMove.normalized);
                SetState(EnemyState.MOVE);
                return;
            }
            // nRandom codes the action for the switch below: 0 idle, 1 track change, 2 attack, 3
            // skill, 4 summon.
            int nRandom = 0;
            int nChoice = Random.Range(0, 10);
            // On a passing roll, whose odds grow with m_fNum, odd nChoice on the character's track
            // attacks and even nChoice uses the skill. Off that track, odd nChoice with no summon
            // active is a 50/50 summon or skill; anything else changes track. On a failing roll,
            // odd nChoice changes track and even nChoice is a 50/50 idle or attack.
            if (nChoice % (2 + Mathf.RoundToInt(m_fNum)) > 0)
            {
                if (m_nTrack == GameManager.m_sCharacter.GetTrack())
                {
                    if (nChoice % 2 > 0)
                    {
                        nRandom = 2;
                    }
                    else
                    {
                        nRandom = 3;
                    }
                }
                else
                {
                    if (nChoice % 2 > 0 && !GameManager.m_bSummon)
                    {
                        if (Random.Range(0, 10) % 2 > 0)
                        {
                            nRandom = 4;
                        }
                        else
                        {
                            nRandom = 3;
                        }
                    }
                    else
                    {
                        nRandom = 1;
                    }
                }
            }
            else
            {
                if (nChoice % 2 > 0)
                {
                    nRandom = 1;
                }
                else
                {
                    if (Random.Range(0, 10) % 2 > 0)
                    {
                        nRandom = 0;
                    }
                    else
                    {
                        nRandom = 2;
                    }
                }
            }
            switch (nRandom)
            {
                case 0:
                    transform.rotation = m_qAIDir;
                    SetState(EnemyState.IDLE);
                    break;
                case 1:
                    // Picks a signed track offset. A passing roll aims at the player's track;
                    // otherwise any offset from -2N to 2N is chosen, with N = GameManager.m_nTrack
                    // (Random.Range excludes its upper bound, hence the +1).
                    int nMove = 0;
                    // 트랙변경
                    if (Random.Range(0, 10) % (2 + Mathf.RoundToInt(m_fNum)) > 0)
                    {
                        nMove = GameManager.m_sPlayer.GetTrack() - m_nTrack;
                    }
                    else
                    {
                        nMove = Random.Range((GameManager.m_nTrack) * -2, (GameManager.m_nTrack) * 2 + 1);
                    }

                    // Clamp so the target track stays within -N..N; for example, with N 2 and
                    // m_nTrack 1, nMove 3 becomes 1, landing on track 2.
                    if (m_nTrack + nMove < (-GameManager.m_nTrack))
                    {
                        nMove = (-GameManager.m_nTrack) - m_nTrack;
                    }
                    else if (m_nTrack + nMove > GameManager.m_nTrack)
                    {
                        nMove = GameManager.m_nTrack - m_nTrack;
                    }

                    // A zero offset would leave the boss standing in NONE, so a nonzero move is
                    // forced. From an outer edge it moves inward (1..2N from -N, -2N..-1 from N);
                    // otherwise it moves one track either way.
                    if (nMove == 0)
                    {
                        if (m_nTrack == -GameManager.m_nTrack)
                        {
                            nMove = Random.Range(1, (GameManager.m_nTrack) * 2 + 1);
                        }
                        else if (m_nTrack == GameManager.m_nTrack)
                        {
                            nMove = Random.Range((GameManager.m_nTrack) * -2, 0);
                        }
                        else
                        {
                            nMove = (Random.Range(0, 2) == 0 ? 1 : -1);
                        }
                    }

                    SetSideMove(nMove);
                    break;
                case 2:
                    transform.rotation = m_qAIDir;
                    SetState(EnemyState.ATTACK);
                    break;
                case 3:
                    transform.rotation = m_qAIDir;
                    SetState(EnemyState.SKILL);
                    break;
                case 4:
                    transform.rotation = m_qAIDir;
                    SetState(EnemyState.SUMMON);
                    break;
            }
        }

		// 보통의 경우
		else if (m_nAI == 0)
		{
			// Only m_nAI 0 is handled for non-boss enemies. On the character's track the enemy
			// fires only when the m_fBulTime cooldown has passed and a coin flip allows it, then
			// restarts the cooldown for m_fAS seconds; otherwise it idles.
			if (m_nTrack == GameManager.m_sCharacter.GetTrack())
			{
				if (Time.time <= m_fBulTime || Random.Range(0, 2) == 0)
				{
					SetState(EnemyState.IDLE);
				}
				else
				{
					SetState(EnemyState.ATTACK);
					m_fBulTime = Time.time + m_fAS;
				}
			}
			else
			{
				// Off track, nMove is -1, 0 or 1. A sideways step is taken while on cooldown or
				// when nMove is nonzero; nMove 0 with the cooldown over attacks instead.
				int nMove = Random.Range(-1, 2);

				if (Time.time <= m_fBulTime || nMove != 0)
				{
					// 좌우 이동 처리
					// 이동시 좌우측 라인 밖으로 이동 불가능
					if (nMove == 1 && m_nTrack + nMove > m_sLane[1])
					{
						nMove = -1;
					}
					else if (nMove == -1 && m_nTrack + nMove < m_sLane[0])
					{
						nMove = 1;
					}

					// If the reversed step is still out of range, as when both lane bounds are the
					// same track, the step is dropped to 0.
					if (m_nTrack + nMove < m_sLane[0] || m_nTrack + nMove > m_sLane[1])
					{
						nMove = 0;
					}
				
					SetSideMove(nMove);
				}
				else
				{
					SetState(EnemyState.ATTACK);
					m_fBulTime = Time.time + m_fAS;
				}
			}
    	}
    }

	/// <summary>
	/// Ends timed states when their clip stops playing. ATTACK, SKILL and SUMMON fall back to IDLE;
	/// START and DAMAGE go to NONE, or to STOP while the STOP buff holds. IDLE turns toward
	/// m_qAIDir by up to 5 degrees per frame and returns to NONE only once the idle clip has ended
	/// and the facing matches exactly. States not listed, such as MOVE, are left unchanged here.
	/// </summary>
	public void AnimationProc()
	{
		if (m_Animation == null)
			return;

		switch(m_eCurState)
		{
			case	EnemyState.IDLE:
				transform.rotation = Quaternion.RotateTowards(transform.rotation, m_qAIDir, 5f);
				if (!m_Animation.IsPlaying(m_IdleAnimationClip.name))
					if (transform.rotation == m_qAIDir)
						SetState(EnemyState.NONE);
				break;
			case	EnemyState.DEAD:
				break;
			case	EnemyState.START:
				if (!m_Animation.IsPlaying(m_StartAnimationClip.name))
					SetState(EnemyState.NONE);
				break;
			case	EnemyState.ATTACK:
				if (!m_Animation.IsPlaying(m_AttackAnimationClip.name))
					SetState(EnemyState.IDLE);
				break;
			case	EnemyState.DAMAGE:
				if (!m_Animation.IsPlaying(m_DamageAnimationClip.name))
				{
                    if(IsBuff(EnemyBuff.STOP))
                    {
                        SetState(EnemyState.STOP);
                    }
                    else
                    {
                        SetState(EnemyState.NONE);
                    }
                }
                break;
			case	EnemyState.SKILL:
                if (!m_Animation.IsPlaying(m_SkillAnimationClip.name))
                    SetState(EnemyState.IDLE);
                break;
			case	EnemyState.SUMMON:
                if (!m_Animation.IsPlaying(m_SummonAnimationClip.name))
                    SetState(EnemyState.IDLE);
                break;
		}
	}

	/// <summary>
	/// Each state is entered once: calls are ignored after death and for the current state. Each
	/// listed state sets its clip's wrap mode and crossfades to it, while other states change only
	/// m_eCurState. m_ePreState keeps the state being left.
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
				m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_IdleAnimationClip.name);
				break;
			case EnemyState.MOVE:
				m_Animation[m_MoveAnimationClip.name].wrapMode = WrapMode.Loop;
				m_Animation.CrossFade(m_MoveAnimationClip.name);
                // Sound
                if(m_nType == 5)
                {
                    GameManager.m_sCameraManager.PlayEffSound(m_nMoveSound);
                }
				break;
			case EnemyState.ATTACK:
				m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_AttackAnimationClip.name);
				break;
			case EnemyState.DEAD:
				// Death reuses the damage clip, looped at half speed. It turns off the hit
				// colliders under m_tIceParent before the boss or normal death routine runs.
				m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Loop;
				m_Animation[m_DamageAnimationClip.name].speed = 0.5f;
				m_Animation.CrossFade(m_DamageAnimationClip.name);

                Transform tCol = null;
				if (m_tIceParent)
					m_tIceParent.GetComponent<CapsuleCollider>().enabled = false;
				if(m_tIceParent && (tCol = m_tIceParent.FindChild("CastCollider")) != null)
					tCol.gameObject.SetActive(false);

				if(m_nType == 5)
					SetBossDead();
				else
					SetEnemyDead(false);
				break;
			case EnemyState.START:
				m_Animation[m_StartAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_StartAnimationClip.name);
				break;
            case EnemyState.DAMAGE:
                m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_DamageAnimationClip.name);
                break;
            case EnemyState.SKILL:
                m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_SkillAnimationClip.name);
                break;
            case EnemyState.SUMMON:
                m_Animation[m_SummonAnimationClip.name].wrapMode = WrapMode.Once;
                // Summon plays at half speed with a short 0.1 second crossfade.
                m_Animation[m_SummonAnimationClip.name].speed = 0.5f;
                m_Animation.CrossFade(m_SummonAnimationClip.name, 0.1f);
                break;
        }
		m_ePreState = m_eCurState;
		m_eCurState = eNextState;
	}

	/// <summary>
	/// Toggles one state's clip without SetState's guards or crossfade. Enabling also records
	/// eEnemyState as the current state, while disabling leaves the state alone. DEAD and DAMAGE
	/// share the damage clip, and START has no case.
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
				m_Animation[m_IdleAnimationClip.name].enabled = bEnabled;
				break;
			case EnemyState.MOVE:
				m_Animation[m_MoveAnimationClip.name].enabled = bEnabled;
				break;
			case EnemyState.ATTACK:
				m_Animation[m_AttackAnimationClip.name].enabled = bEnabled;
				break;
			case EnemyState.DEAD:
            case EnemyState.DAMAGE:
                m_Animation[m_DamageAnimationClip.name].enabled = bEnabled;
				break;
            case EnemyState.SKILL:
                m_Animation[m_SkillAnimationClip.name].enabled = bEnabled;
                break;
            case EnemyState.SUMMON:
                m_Animation[m_SummonAnimationClip.name].enabled = bEnabled;
                break;
        }
	}

    /// <summary>
    /// Spawns the boss skill as bullets of type 51 with zero speed and this enemy's attack, one per
    /// SkillPos_n child. The count is round(m_fNum)+1 capped at 5, so m_fNum 2 uses SkillPos_1..3
    /// and m_fNum 4 or more uses all five.
    /// </summary>
    public void BossSkill()
    {
        BulletInit sInit;
        GameObject oBullet = null;
        GameObject oClone = null;
        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        sInit.nType = 51;
        sInit.nTrack = m_nTrack;
        sInit.fSpeed = 0f;
        sInit.fAttack = m_fAT;
        sInit.oPlayer = this.gameObject;

        // Returns without firing if bullet type 51 has no loaded model.
        if ((oBullet = GameManager.m_oObjList[GameManager.m_sBulletInfo[sInit.nType].nModel].oModel) == null)
            return;

        int nCnt = 1;
        while (nCnt <= ((Mathf.RoundToInt(m_fNum) >= 4) ? 5 : Mathf.RoundToInt(m_fNum) + 1))
        {
            if (transform.FindChild(sb.AppendFormat("SkillPos_{0}", nCnt).ToString()) != null)
            {
                oClone = Instantiate(oBullet, transform.FindChild(sb.ToString()).position, transform.FindChild(sb.ToString()).rotation) as GameObject;
                // Each clone receives sInit through RecvInit, which a receiver may lack, and the
                // bullet sound plays once per spawn.
                oClone.SendMessage("RecvInit", sInit, SendMessageOptions.DontRequireReceiver);

                GameManager.m_sCameraManager.PlayEffSound(m_nBulletSound);
                sb.Remove(0, sb.Length);
            }
            nCnt++;
        }
    }
}
