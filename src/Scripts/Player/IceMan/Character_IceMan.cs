/*
 * A character that runs in one of two ways, chosen by m_nType. When m_nType is 6, Update only
 * advances buffs, rendering and animation, and key handlers drive SetState. Otherwise AIProc picks
 * a random action each tick, and RecvInit(Obj) has placed the object on a track and scaled its
 * stats. Four extra int states (17 to 20) share m_nCurState with PlayerState values, so SetState,
 * AnimationProc, SetAnimationEnabled and SetChildActive each handle them before falling back to
 * the base class. Skill fires a timed coroutine fan of homing bullets, and BossSkill drops bullets
 * from above onto distinct random tracks.
 */
using UnityEngine;
using System.Collections;


public class IceMan : Character
{
    /// <summary>
    /// Extra state ids stored in the same int field as PlayerState values; the overrides below test
    /// for them before delegating to the base class.
    /// </summary>
    public const int SKILL_STATE = 17;
    public const int SKYSKILL_STATE = 18;
    public const int BOSSSKILL_STATE = 19;
    public const int BOSSSUMMON_STATE = 20;

    public AnimationClip m_SkillAnimationClip;
    public AnimationClip m_BossSkillAnimationClip;
    public AnimationClip m_BossSummonAnimationClip;

    /// <summary>
    /// Bone under which the attack and skill clips are mixed when they play on layer 1 over running
    /// or jumping, so only that subtree takes the overlay.
    /// </summary>
    private Transform m_tMixTransform = null;


    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
        if (m_SkillAnimationClip == null)
        {
        }
        if (m_BossSkillAnimationClip == null)
        {
        }
        if (m_BossSummonAnimationClip == null)
        {
        }
        // Resolves the mix bone once, because SetState and SetChildActive reuse it on every attack
        // or skill; the sound handles loaded after it are indices that GameManager.LoadSound
        // returns, with -1 on failure.
        if ((m_tMixTransform = transform.Find("pl000_null/pl0000/pl0009")) == null)
        {
        }
        if ((m_nJumpSound = GameManager.LoadSound("Sound/Player/CFIT_Jump")) == -1)
        {
        }
        if ((m_nDeadSound = GameManager.LoadSound("Sound/Player/IT_Dead")) == -1)
        {
        }
        if ((m_nDamageSound = GameManager.LoadSound("Sound/Player/I_Damage")) == -1)
        {
        }
        if ((m_nBulletSound = GameManager.LoadSound("Sound/Player/I_Bullet")) == -1)
        {
        }
        if ((m_nAttackSound = GameManager.LoadSound("Sound/Player/CFIT_Attack")) == -1)
        {
        }
    }
    public override void Start()
    {
        base.Start();

        // Animation speed caps and landing speed used by the base animation logic for this model.
        m_fRunMaxAniSpeed = 1.4f;
        m_fWalkMaxAniSpeed = 1.0f;
        m_fJumpApexAniSpeed = 1.0f;
        m_fJumpLandAniSpeed = 0.4f;

        // Offset and size of the ice effect box for this model, attached under pl000_null/pl0000.
        m_vIcePos.Set(0.0f, 1.4f, 0.0f);
        m_vIceSize.Set(1.2f, 2.0f, 1.2f);

        m_tIceParent = transform.FindChild("pl000_null/pl0000");
        // Init runs only after the fields above are set, so the base setup sees this model's
        // values.
        Init();
    }
    public void Update()
    {
        // Pause, stop and death freeze the whole tick, including buffs and rendering.
        if (GameManager.IsPause() || GameManager.IsStop())
        {
            return;
        }
        if (m_nCurState == (int)PlayerState.DEAD)
        {
            return;
        }

        // Type 6 gets its animation from the shared GameManager.m_vVelocity and has no AI or
        // MoveProc; any other type, including the type 5 set by RecvInit(Obj), thinks and moves
        // itself.
        if (m_nType == 6)
        {
            BuffProc();
            RenderProc();
            AnimationProc(GameManager.m_vVelocity);
        }
        else
        {
            AIProc();
            BuffProc();
            MoveProc();
            RenderProc();
        }
    }

    public override void Init()
    {
        base.Init();
    }

    /// <summary>
    /// Picks one random action per call after the base AI allows it. Returns false while a boss
    /// animation still plays, after starting a run, or when Attack refuses; returns true once an
    /// action has been started.
    /// </summary>
    public override bool AIProc()
    {
        if (!base.AIProc())
        {
            return false;
        }

        switch (m_nCurState)
        {
            // A boss skill or summon holds the state until its clip finishes; only then does the
            // state drop to NONE so a new action can be chosen.
            case BOSSSKILL_STATE:
                if (m_Animation.IsPlaying(m_BossSkillAnimationClip.name))
                {
                    return false;
                }
                SetState((int)PlayerState.NONE);
                break;
            case BOSSSUMMON_STATE:
                if (m_Animation.IsPlaying(m_BossSummonAnimationClip.name))
                {
                    return false;
                }
                SetState((int)PlayerState.NONE);
                break;
        }

        // A pending AI move takes priority over choosing an attack.
        if (m_vAIMove != Vector3.zero)
        {
            SetState((int)PlayerState.RUN);
            return false;
        }

        // nRand is 0 to 9 and the divisor grows with m_fNum, so stronger objects enter the first
        // branch more often. With m_fNum 1 the divisor is 3 and nRand 1, 2, 4, 5, 7 or 8 (six of
        // ten) take it. Random.Range with ints excludes its upper bound, so (4, 6) gives 4 or 5
        // and (1, 3) gives 1 or 2.
        int nAttack = 0;
        int nRand = Random.Range(0, 10);
        if (nRand % (2 + Mathf.RoundToInt(m_fNum)) > 0)
        {
            // On the same track as GameManager.m_sCharacter it favours jump, side move, boss skill
            // or attack; elsewhere a summon (3) is possible only when no summon is active and the
            // bullet cooldown m_fBulTime has passed.
            if (m_nTrack == GameManager.m_sCharacter.GetTrack())
            {
                if (nRand % 2 == 0 && m_fBulTime <= Time.time)
                {
                    nAttack = Random.Range(4, 6);
                }
                else
                {
                    nAttack = Random.Range(1, 3);
                }
            }
            else if (nRand % 4 == 0 && !GameManager.m_bSummon && m_fBulTime <= Time.time)
            {
                nAttack = Random.Range(3, 6);
            }
            else
            {
                nAttack = Random.Range(0, 3);
            }
        }
        else if (nRand % 2 == 0 && !GameManager.m_bSummon && m_fBulTime <= Time.time)
        {
            nAttack = Random.Range(1, 5);
        }
        else
        {
            nAttack = 2;
        }

        switch (nAttack)
        {
            case 0:
                transform.rotation = m_qAIDir;
                SetState((int)PlayerState.WAIT);
                break;
            case 1:
                transform.rotation = m_qAIDir;
                // Upward AI speed for the jump, scaled by the square root of
                // GameManager.m_fGravity so the jump keeps the same height if gravity changes.
                m_vAIVer = Vector3.up * Mathf.Sqrt(0.1f * GameManager.m_fGravity);
                SetState((int)PlayerState.SKYJUMP);
                break;
            case 2:
                // Side move: usually steps toward GameManager.m_sPlayer's track, otherwise takes a
                // random offset. The target is clamped to -m_nTrack..m_nTrack of GameManager. With
                // GameManager.m_nTrack 1 the random offset is -2 to 2; from track 1 an offset of 2
                // is clamped to 0.
                int nMove = 0;
                if (Random.Range(0, 10) % (2 + Mathf.RoundToInt(m_fNum)) > 0)
                {
                    nMove = GameManager.m_sPlayer.GetTrack() - m_nTrack;
                }
                else
                {
                    nMove = Random.Range(GameManager.m_nTrack * -2, GameManager.m_nTrack * 2 + 1);
                }
                if ((m_nTrack + nMove) < -GameManager.m_nTrack)
                {
                    nMove = -GameManager.m_nTrack - m_nTrack;
                }
                else if ((m_nTrack + nMove) > GameManager.m_nTrack)
                {
                    nMove = GameManager.m_nTrack - m_nTrack;
                }
                // A zero move is replaced so the object always moves. From the left edge it goes
                // right by 1 to 2*m_nTrack, from the right edge left by the same range, and from
                // the middle one track either way.
                if (nMove == 0)
                {
                    if (m_nTrack == -GameManager.m_nTrack)
                    {
                        nMove = Random.Range(1, GameManager.m_nTrack * 2 + 1);
                    }
                    else if (m_nTrack == GameManager.m_nTrack)
                    {
                        nMove = Random.Range(GameManager.m_nTrack * -2, 0);
                    }
                    else
                    {
                        nMove = Random.Range(0, 2) == 0 ? 1 : -1; ;
                    }
                }
                SetSideMove(nMove);
                break;
            case 3:
                transform.rotation = m_qAIDir;
                SetState(BOSSSUMMON_STATE);
                break;
            case 4:
                transform.rotation = m_qAIDir;
                SetState(BOSSSKILL_STATE);
                break;
            case 5:
                transform.rotation = m_qAIDir;
                // Attack can refuse, and then no state change happens.
                if (!Attack())
                {
                    return false;
                }
                SetState((int)PlayerState.ATTACK);
                break;
        }
        return true;
    }
    public override void AnimationProc(Vector3 vVelocity)
    {
        // SKILL and SKYSKILL are ended here, since the base class knows nothing of their clip.
        if (m_Animation == null)
        {
            return;
        }
        switch (m_nCurState)
        {
            case SKILL_STATE:
                if (!m_Animation.IsPlaying(m_SkillAnimationClip.name))
                {
                    // When the ground skill clip ends, the state returns to RUN or WAIT by game
                    // mode; in any other mode it stays in SKILL_STATE.
                    if (GameManager.IsMode(PlayerMode.RUNNING))
                    {
                        SetState((int)PlayerState.RUN);
                    }
                    else if (GameManager.IsMode(PlayerMode.STANDING))
                    {
                        SetState((int)PlayerState.WAIT);
                    }
                }
                break;
            case SKYSKILL_STATE:
                if (!m_Animation.IsPlaying(m_SkillAnimationClip.name))
                {
                    SetState((int)PlayerState.SKYJUMP);
                }
                break;
            default:
                base.AnimationProc(vVelocity);
                break;
        }
    }
    /// <summary>
    /// Ignores changes once dead and repeats of the current state. Unless the next state is
    /// HOVERING, it hides the current state's child objects before showing the new ones.
    /// </summary>
    public override void SetState(int nNextState)
    {
        if (m_nCurState == (int)PlayerState.DEAD)
        {
            return;
        }
        if (m_nCurState == nNextState)
        {
            return;
        }
        if (nNextState != (int)PlayerState.HOVERING)
        {
            SetChildActive(m_nCurState, false);
        }

        // Dust shows while moving sideways, running, or attacking or using the skill in running
        // mode, and is hidden in every other state.
        if (nNextState == (int)PlayerState.SIDE || nNextState == (int)PlayerState.RUN ||
            (GameManager.IsMode(PlayerMode.RUNNING) && (nNextState == (int)PlayerState.ATTACK || nNextState == SKILL_STATE)))
        {
            if (!m_oDust.activeSelf)
            {
                m_oDust.SetActive(true);
            }
        }
        else
        {
            if (m_oDust.activeSelf)
            {
                m_oDust.SetActive(false);
            }
        }

        switch (nNextState)
        {
            case (int)PlayerState.WAIT:
                m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Loop;
                m_Animation.CrossFade(m_IdleAnimationClip.name);
                m_fAIAniTime = Time.time + 1.0f;
                break;
            case (int)PlayerState.ATTACK:
                // For type 6 the attack clip is moved to layer 1 and limited to the mix bone while
                // running, so it overlays the run, and is restored to a full-body layer 0 clip
                // while standing. The layer value tells which setup is current.
                if (m_nType == 6)
                {
                    if (GameManager.IsMode(PlayerMode.RUNNING) && m_Animation[m_AttackAnimationClip.name].layer == 0)
                    {
                        m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
                        m_Animation[m_AttackAnimationClip.name].layer = 1;
                    }
                    else if (GameManager.IsMode(PlayerMode.STANDING) && m_Animation[m_AttackAnimationClip.name].layer == 1)
                    {
                        m_Animation[m_AttackAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
                        m_Animation[m_AttackAnimationClip.name].layer = 0;
                    }
                }
                // Plays once at half speed with a short 0.1 second blend; the attack sound plays
                // only for the ground attack.
                m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation[m_AttackAnimationClip.name].speed = 0.5f;
                m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);
                GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
                break;
            case (int)PlayerState.SKYATTACK:
                // The air attack always overlays the jump on layer 1; SetChildActive undoes this
                // when SKYATTACK is left.
                if (m_Animation[m_AttackAnimationClip.name].layer == 0)
                {
                    m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 1;
                }
                m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation[m_AttackAnimationClip.name].speed = 0.5f;
                m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);
                break;
            case SKILL_STATE:
                if (m_nType == 6)
                {
                    if (GameManager.IsMode(PlayerMode.RUNNING) && m_Animation[m_SkillAnimationClip.name].layer == 0)
                    {
                        m_Animation[m_SkillAnimationClip.name].AddMixingTransform(m_tMixTransform);
                        m_Animation[m_SkillAnimationClip.name].layer = 1;
                    }
                    else if (GameManager.IsMode(PlayerMode.STANDING) && m_Animation[m_SkillAnimationClip.name].layer == 1)
                    {
                        m_Animation[m_SkillAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
                        m_Animation[m_SkillAnimationClip.name].layer = 0;
                    }
                }
                // Uses the same layer switching as the ground attack and also plays the attack
                // sound.
                m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_SkillAnimationClip.name);
                GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
                break;
            case SKYSKILL_STATE:
                if (m_Animation[m_SkillAnimationClip.name].layer == 0)
                {
                    m_Animation[m_SkillAnimationClip.name].AddMixingTransform(m_tMixTransform);
                    m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
                    m_Animation[m_SkillAnimationClip.name].layer = 1;
                }
                m_Animation.CrossFade(m_SkillAnimationClip.name);
                break;
            case BOSSSKILL_STATE:
                m_Animation[m_BossSkillAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_BossSkillAnimationClip.name);
                break;
            case BOSSSUMMON_STATE:
                m_Animation[m_BossSummonAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_BossSummonAnimationClip.name);
                break;
            // Base states are set by base.SetState, which keeps its own state bookkeeping, so this
            // path returns before the m_nPreState and m_nCurState assignments below.
            default:
                base.SetState(nNextState);
                SetChildActive(nNextState, true);
                return;
        }

        // Only the states handled in this class reach here and record the previous and new state
        // themselves.
        SetChildActive(nNextState, true);

        m_nPreState = m_nCurState;
        m_nCurState = nNextState;
    }
    public override void SetAnimationEnabled(int nState, bool bEnabled)
    {
        // Enabling switches the current state directly, without SetState's guards, dust or
        // crossfades.
        if (bEnabled)
        {
            m_nPreState = m_nCurState;
            m_nCurState = nState;
        }
        switch (nState)
        {
            case SKILL_STATE:
                m_Animation[m_SkillAnimationClip.name].enabled = bEnabled;
                break;
            case SKYSKILL_STATE:
                m_Animation[m_SkillAnimationClip.name].enabled = bEnabled;
                // The air skill also toggles the jump apex and land clips that play under it.
                m_Animation[m_JumpApexAnimationClip.name].enabled = bEnabled;
                m_Animation[m_JumpLandAnimationClip.name].enabled = bEnabled;
                break;
            case BOSSSKILL_STATE:
                m_Animation[m_BossSkillAnimationClip.name].enabled = bEnabled;
                break;
            case BOSSSUMMON_STATE:
                m_Animation[m_BossSummonAnimationClip.name].enabled = bEnabled;
                break;
            default:
                base.SetAnimationEnabled(nState, bEnabled);
                break;
        }
    }
    /// <summary>
    /// Each state shows either the pl030-02/pl030-04 pair (side moves, jumps, falls, attacks,
    /// skills, boss actions) or the pl030-01/pl030-03 pair (all other states). SetState hides the
    /// old state's pair before showing the new one.
    /// </summary>
    private void SetChildActive(int nState, bool bActive)
    {
        switch (nState)
        {
            case (int)PlayerState.SIDE:
            case (int)PlayerState.SKYJUMP:
            case (int)PlayerState.SKYFALL:
                transform.FindChild("pl030-02").gameObject.SetActive(bActive);
                transform.FindChild("pl030-04").gameObject.SetActive(bActive);
                break;
            case (int)PlayerState.SKYATTACK:
                // Leaving the air attack takes the attack clip off layer 1 and the mix bone, so a
                // later ground attack starts from the full-body setup.
                if (!bActive && m_Animation[m_AttackAnimationClip.name].layer == 1)
                {
                    m_Animation[m_AttackAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 0;
                }
                transform.FindChild("pl030-02").gameObject.SetActive(bActive);
                transform.FindChild("pl030-04").gameObject.SetActive(bActive);
                break;
            case (int)PlayerState.ATTACK:
            case SKILL_STATE:
            case SKYSKILL_STATE:
            case BOSSSKILL_STATE:
            case BOSSSUMMON_STATE:
                transform.FindChild("pl030-02").gameObject.SetActive(bActive);
                transform.FindChild("pl030-04").gameObject.SetActive(bActive);
                break;
            default:
                transform.FindChild("pl030-01").gameObject.SetActive(bActive);
                transform.FindChild("pl030-03").gameObject.SetActive(bActive);
                break;
        }
    }

    /// <summary>
    /// Bullet count is 2 + m_fNum, capped at 5. The cap test uses the unrounded value: m_fNum 1
    /// gives 3, and m_fNum 2.7 gives 4.7 &lt; 5, which rounds to 5.
    /// </summary>
    public bool BossSkill()
    {
        int nCount = (2 + m_fNum) < 5 ? Mathf.RoundToInt(2 + m_fNum) : 5;
        if (!BossSkillBullet(30.0f, nCount, 26))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Drops nCount bullets of type nBullet on distinct tracks, fForward ahead and 25 or 30 units
    /// up. Tracks are drawn strictly increasing, each leaving room for the rest. With
    /// GameManager.m_nTrack 2 and nCount 3, the first track is -2 to 0 and the next up to 1, then
    /// up to 2. The sideways offset is 2.4 per track, measured from this object's own track.
    /// Returns false at the first failed Bullet; bullets already created remain.
    /// </summary>
    public bool BossSkillBullet(float fForward, int nCount, int nBullet)
    {
        Vector3 vPos = Vector3.zero;
        int nCurTrack = -3;
        for (int nLoop = 0; nLoop < nCount; nLoop++)
        {
            nCurTrack = Random.Range(nCurTrack + 1, GameManager.m_nTrack - nCount + nLoop + 2);
            vPos = transform.position + transform.forward * fForward + transform.right * (2.4f * (m_nTrack - nCurTrack)) + transform.up * (20.0f + 5.0f * Random.Range(1, 3));
            if (Bullet(vPos, transform.rotation, nBullet) == null)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Starts the bullet coroutine before the base Skill runs; the coroutine keeps firing over
    /// later frames even if base.Skill returns false.
    /// </summary>
    public override bool Skill()
    {
        StartCoroutine(SkillBullet(80.0f, 5, 34));
        return base.Skill();
    }


    /// <summary>
    /// Fires nCount bullets of one-based id nBullet from BulletPos_1, one every 0.2 seconds. It
    /// fires only when that bullet's info has nType 6 and the child exists.
    /// </summary>
    public IEnumerator SkillBullet(float fDis, int nCount, int nBullet)
    {
        int nAng = 0;
        int nTarCnt = 0;
        Transform tBullet = null;
        GameObject oBullet = null;
        Vector3 vRot = Vector3.zero;
        BulletInfo sBulletInfo = GameManager.m_sBulletInfo[nBullet - 1];

        if (sBulletInfo.nType == 6)
        {
            if ((tBullet = transform.FindChild("BulletPos_1")) != null)
            {
                GameObject[] oTarget = new GameObject[nCount];
                nTarCnt = FindTarget(fDis, nCount, ref oTarget);
                // Start yaw for a fan spaced 30 degrees apart and centred on the muzzle. With
                // nCount 5 it is -60, giving -60, -30, 0, 30, 60; with nCount 4 it is 15 - 60 =
                // -45, giving -45, -15, 15, 45.
                nAng = (nCount % 2 == 1 ? 0 : 15) - 30 * (nCount >> 1);

                int nTar = 0;
                for (int nLoop = 0; nLoop < nCount; nLoop++)
                {
                    // Each bullet is pitched by 315 degrees about x and yawed by its fan angle,
                    // then spawned one unit along the muzzle's up axis.
                    vRot = tBullet.rotation.eulerAngles + Vector3.right * (360 - 45) + Vector3.up * (nAng + 30 * nLoop);
                    if ((oBullet = Bullet(tBullet.position + tBullet.up * 1f, Quaternion.Euler(vRot), nBullet)) == null)
                    {
                        // A failed spawn skips both the target and the sound, and also the 0.2
                        // second wait.
                        continue;
                    }
                    if (nTarCnt > 0)
                    {
                        // Targets are dealt out round-robin. With 2 targets and 5 bullets they go
                        // 0, 1, 0, 1, 0; with no targets the bullets get none.
                        nTar = nTar >= nTarCnt ? 0 : nTar;
                        oBullet.SendMessage("RecvTarget", oTarget[nTar], SendMessageOptions.DontRequireReceiver);
                        nTar++;
                    }
                    GameManager.m_sCameraManager.PlayEffSound(m_nBulletSound);
                    yield return new WaitForSeconds(0.2f);
                }
            }
        }
    }
    /// <summary>
    /// Fills oTarget with up to nCount Enemy-tagged objects in search order and returns how many it
    /// found. oTarget must hold at least nCount entries.
    /// </summary>
    public int FindTarget(float fDis, int nCount, ref GameObject[] oTarget)
    {
        int nTarCnt = 0;
        float fAngle = 0.0f;

        GameObject[] oFindTarget = new GameObject[0];
        if ((oFindTarget = GameObject.FindGameObjectsWithTag("Enemy")) == null)
        {
            return 0;
        }

        for (int nLoop = 0; nLoop < oFindTarget.Length; nLoop++)
        {
            // Only root enemies count; parented Enemy objects are skipped.
            if (oFindTarget[nLoop].transform.parent != null)
            {
                continue;
            }
            fAngle = Vector3.Angle(oFindTarget[nLoop].transform.position - transform.position, transform.forward);
            // Keeps enemies within 85 degrees of facing, so almost the whole front half, and
            // within fDis units.
            if (fAngle < (90.0f - 5.0f))
            {
                if (Vector3.Distance(transform.position, oFindTarget[nLoop].transform.position) <= fDis)
                {
                    oTarget[nTarCnt] = oFindTarget[nLoop];
                    nTarCnt++;
                    if (nTarCnt >= nCount)
                    {
                        break;
                    }
                }
            }
        }
        return nTarCnt;
    }

    /// <summary>
    /// Sets up this object from a placed object record. Object info is looked up with a one-based
    /// type, and only info type 5 is kept; any other type destroys the object and stops here.
    /// </summary>
    public void RecvInit(Obj sObj)
    {
        ObjInfo sObjInfo = GameManager.m_sObjInfo[sObj.nType - 1];
        m_fDis = sObj.nDis;
        m_fNum = sObj.fNum;

        switch (sObjInfo.nType)
        {
            case 5:
                // Appends the rounded placement distance to the name.
                gameObject.name = gameObject.name + "_" + Mathf.RoundToInt(m_fDis);
                if (sObj.nPos != 1)
                {
                    // nPos is one-based with 1 as the centre lane, 2.4 units apart; nPos 3 moves
                    // 4.8 to the right and becomes track 2 below.
                    transform.position += transform.right.normalized * 2.4f * (sObj.nPos - 1);
                }
                // Turned 180 degrees to face back along the track. m_qAIDir keeps this facing so
                // AIProc can restore it before each action.
                transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0, 180, 0));
                break;
            default:
                Destroy(gameObject);
                return;
        }

        m_nNO = 6;
        m_nType = sObjInfo.nType;
        // HP, attack, defence and score scale with fNum. For example, fHP 100 with fNum 1.5 gives
        // 150.
        m_nMaxHP = Mathf.RoundToInt(sObjInfo.fHP * m_fNum);
        m_fAT = sObjInfo.fAT * m_fNum;
        m_fDE = sObjInfo.fDE * m_fNum;
        m_nBullet = sObjInfo.nBullet;
        m_fAS = sObjInfo.fAS;
        m_nBulCnt = sObjInfo.nBulCnt;
        m_fPercent = sObjInfo.fPercent;
        m_nItem = sObjInfo.nItem;
        m_nScore = Mathf.RoundToInt(sObjInfo.nScore * m_fNum);
        m_nTrack = sObj.nPos - 1;
        m_nIndex = sObj.nType - 1;
        m_qAIDir = transform.rotation;
        SetBullet(m_nBullet);
    }
    /// <summary>
    /// Creates effect objects under pl000_null, each parented there and left inactive, then applies
    /// the character info. The friend card effect is made only when memory card slot 2 is filled.
    /// </summary>
    public void RecvInit(CharInfo sCharInfo)
    {
        Transform tEff;
        GameObject oEffPrefabs;

        if ((tEff = transform.FindChild("pl000_null")) != null)
        {
            if (GlobalObj.gameStartInfo.lMemoryCardSlot[2] != null)
            {
                if ((m_oFriend = Instantiate(GameManager.m_oEffectList[9], tEff.position + tEff.up * 0.5f, Quaternion.Euler(Vector3.zero)) as GameObject) != null)
                {
                    m_oFriend.GetComponent<FriendCardEffect>().Init(GlobalObj.gameStartInfo.lMemoryCardSlot[2]);
                    m_oFriend.transform.parent = tEff;
                    m_oFriend.SetActive(false);
                }
            }
            if ((oEffPrefabs = Resources.Load("Prefab/Effect/Player/Action", typeof(GameObject)) as GameObject) != null)
            {
                m_oAction = Instantiate(oEffPrefabs, tEff.position + transform.up * 1.2f - tEff.forward * 0.2f, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oAction.transform.parent = tEff;
                m_oAction.SetActive(false);
            }
            if ((oEffPrefabs = Resources.Load("Prefab/Effect/Player/IM_Charge_Body", typeof(GameObject)) as GameObject) != null)
            {
                m_oCharge = Instantiate(oEffPrefabs, tEff.position + transform.up * 1.2f - tEff.forward * 0.2f, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oCharge.transform.parent = tEff;
                m_oCharge.SetActive(false);
            }
        }

        SetInfo(sCharInfo);
    }
    public override bool RecvDamage(Damage sDamage)
    {
        // Non-DoT hits are ignored during the boss skill and summon animations; damage over time
        // still reaches the base class.
        if (!sDamage.bDot)
        {
            if (m_nCurState == BOSSSKILL_STATE || m_nCurState == BOSSSUMMON_STATE)
            {
                return false;
            }
        }
        if (!base.RecvDamage(sDamage))
        {
            return false;
        }

        return true;
    }

    public override bool IsJump()
    {
        // The air skill counts as airborne for the base jump logic.
        if (m_nCurState == SKYSKILL_STATE)
        {
            return true;
        }
        return base.IsJump();
    }
    public override bool IsAttack()
    {
        // Boss actions count as attacks for the base logic.
        if (m_nCurState == BOSSSKILL_STATE || m_nCurState == BOSSSUMMON_STATE)
        {
            return true;
        }
        return base.IsAttack();
    }

    /// <summary>
    /// The skill must pass the base check and Skill before a state is chosen: SKYSKILL when
    /// airborne, otherwise SKILL.
    /// </summary>
    public override bool SkillKey()
    {
        if (!base.SkillKey())
        {
            return false;
        }
        if (!Skill())
        {
            return false;
        }
        if (IsJump())
        {
            SetState(SKYSKILL_STATE);
        }
        else
        {
            SetState(SKILL_STATE);
        }
        return true;
    }
    /// <summary>
    /// Same order as SkillKey, but choosing between SKYATTACK and ATTACK.
    /// </summary>
    public override bool AttackKey()
    {
        if (!base.AttackKey())
        {
            return false;
        }
        if (!Attack())
        {
            return false;
        }
        if (IsJump())
        {
            SetState((int)PlayerState.SKYATTACK);
        }
        else
        {
            SetState((int)PlayerState.ATTACK);
        }
        return true;
    }
    public override bool JumpKey()
    {
        if (!base.JumpKey())
        {
            return false;
        }

        // Jumping is allowed when grounded, or while running or attacking with no collision flags
        // set. m_sPlayer must exist and accept the jump.
        if (IsGrounded() || ((m_nCurState == (int)PlayerState.RUN || m_nCurState == (int)PlayerState.ATTACK) && m_Collision == CollisionFlags.None))
        {
            if (!m_sPlayer || !m_sPlayer.Jump())
            {
                return false;
            }
            SetState((int)PlayerState.SKYJUMP);
        }
        return true;
    }
    public override bool LeftKey()
    {
        if (!base.LeftKey())
        {
            return false;
        }

        // The track index changes only after m_sPlayer accepts the move. The SIDE state is set
        // only in standing mode; running keeps its current state.
        if (!m_sPlayer || !m_sPlayer.Left())
        {
            return false;
        }

        if (GameManager.IsMode(PlayerMode.STANDING))
        {
            SetState((int)PlayerState.SIDE);
        }
        m_nTrack--;
        return true;
    }
    public override bool RightKey()
    {
        if (!base.RightKey())
        {
            return false;
        }

        // Mirror of LeftKey, raising the track index by one.
        if (!m_sPlayer || !m_sPlayer.Right())
        {
            return false;
        }

        if (GameManager.IsMode(PlayerMode.STANDING))
        {
            SetState((int)PlayerState.SIDE);
        }
        m_nTrack++;
        return true;
    }
    public override bool SwapKey()
    {
        if (!base.SwapKey())
        {
            return false;
        }

        // Succeeds only when m_sPlayer exists and accepts the swap; no state change happens here.
        if (!m_sPlayer || !m_sPlayer.Swap())
        {
            return false;
        }
        return true;
    }

}
