/*
 * Extends the base Character with slide states (17–20) and boss states (21–23), each tied to its
 * own clip and child meshes. SetState starts a state's clip, toggles dust and body meshes through
 * SetChildActive, then records the previous state. RecvInit(Obj) sets the object up as an AI enemy
 * whose stats are scaled by fNum; Update then runs AIProc, which picks random actions, and
 * MoveProc. RecvInit(CharInfo) attaches the effect objects, and for that type the key handlers
 * drive it. Skill sets m_bIsSkill, which sends attacks to SkillBullet and idle to slide run;
 * DelSlideState, RecvDamage and Init clear it.
 */
using UnityEngine;

public class OilMan : Character
{
    /// <summary>
    /// New state ids continue the base numbering; SetAnimationEnabled matches on the literals
    /// 17–23, so a renumbering here must be repeated there.
    /// </summary>
    public const   int   SLIDERUN_STATE   = 17;
    public const   int   SLIDEJUMP_STATE  = 18;
    public const   int   SLIDELAND_STATE  = 19;
    public const   int   SLIDEATTACK_STATE = 20;
    public const   int   BOSSSKILL_STATE   = 21;
    public const   int   BOSSJUMP_STATE    = 22;
    public const   int   BOSSSUMMON_STATE  = 23;
    /// <summary>
    /// Aliases give base state ids local names, so cases written with them, such as IS_ATTACKIDLE,
    /// hit the base SKYATTACK_STATE value.
    /// </summary>
    public const   int   SIDE_STATE        = MOVE_STATE;
    public const   int   JUMP_STATE        = JUMPAPEX_STATE;
    public const   int   BULJUMP_STATE     = JUMPLAND_STATE;
    public const   int   IS_ATTACK         = ATTACK_STATE;
    public const   int   DIE_STATE         = STOP_STATE;
    public const   int   IS_ATTACKIDLE     = SKYATTACK_STATE;

    public AnimationClip m_JumpShotAnimationClip;
    public AnimationClip m_SlideRunAnimationClip;
    public AnimationClip m_SlideJumpAnimationClip;
    public AnimationClip m_SlideLandAnimationClip;
    public AnimationClip m_BossSkillAnimationClip;
    public AnimationClip m_BossSummonAnimationClip;

    /// <summary>
    /// Bone the attack clip is limited to while SetState raises that clip to layer 1;
    /// SetChildActive removes it again.
    /// </summary>
    private Transform m_tMixTransform = null;

    // 充电效果
    GameObject m_oChargeRHand = null;
    /// <summary>
    /// Created only by RecvInit(CharInfo) and toggled by SetChargeEffect; they stay null for an
    /// object set up through RecvInit(Obj).
    /// </summary>
    GameObject m_oChargeLHand = null;

    /// <summary>
    /// Set by Skill and cleared by DelSlideState, RecvDamage and Init; while true, attacks fire
    /// SkillBullet, idle becomes slide run and RecvSlideRun refuses.
    /// </summary>
    bool m_bIsSkill = false;

    public override void Awake()
    {
        base.Awake();

        // Each missing clip is only logged, and Awake carries on.
        if (m_JumpShotAnimationClip == null) { Logger.LogError(this + " : JumpShotAnimationClip is null!"); }
        if (m_SlideRunAnimationClip == null) { Logger.LogError(this + " : SlideRunAnimationClip is null!"); }
        if (m_SlideJumpAnimationClip == null) { Logger.LogError(this + " : SlideJumpAnimationClip is null!"); }
        if (m_SlideLandAnimationClip == null) { Logger.LogError(this + " : SlideLandAnimationClip is null!"); }
        if (m_BossSkillAnimationClip == null) { Logger.LogError(this + " : BossSkillAnimationClip is null!"); }
        if (m_BossSummonAnimationClip == null) { Logger.LogError(this + " : BossSummonAnimationClip is null!"); }
        // The assignment inside the test stores the bone that is found; a miss is logged and
        // leaves the field null.
        if ((m_tMixTransform = transform.Find("pl080_null/pl0000/pl0005")) == null) { Logger.LogError(this + " : MixTransform not found!"); }
        // A result of -1 counts as not loaded; the handles are later passed to PlayEffSound.
        if ((m_nJumpSound = GameManager.LoadSound("Sound/Player/EO_Jump")) == -1) { Logger.LogError(this + " : JumpSound not found!"); }
        if ((m_nDeadSound = GameManager.LoadSound("Sound/Player/EO_Dead")) == -1) { Logger.LogError(this + " : DeadSound not found!"); }
        if ((m_nDamageSound = GameManager.LoadSound("Sound/Player/EO_Damage")) == -1) { Logger.LogError(this + " : DamageSound not found!"); }
        if ((m_nBulletSound = GameManager.LoadSound("Sound/Player/FT_Bullet")) == -1) { Logger.LogError(this + " : BulletSound not found!"); }
        if ((m_nAttackSound = GameManager.LoadSound("Sound/Player/EO_Attack")) == -1) { Logger.LogError(this + " : AttackSound not found!"); }
        
        // Both hand effects start empty; only RecvInit(CharInfo) fills them.
        m_oChargeRHand = null;
        m_oChargeLHand = null;
    }
    public override void Start()
    {
        base.Start();

        // Animation speed limits for inherited fields, set after base.Start.
        m_fRunMaxAniSpeed = 1.4f;
        m_fWalkMaxAniSpeed = 1.0f;
        m_fJumpApexAniSpeed = 1.0f;
        m_fJumpLandAniSpeed = 0.4f;

        // Offset, size and parent bone for the inherited ice fields, set before Init runs.
        m_vIcePos.Set(0.0f, 1.4f, 0.0f);
        m_vIceSize.Set(1.2f, 2.0f, 1.2f);
        m_tIceParent = transform.FindChild("pl080_null/pl0000");


        Init();
    }
    public void     Update()
    {
        // While paused or stopped, no buff, render, AI or animation step runs.
        if (GameManager.IsPause() ||
            GameManager.IsStop())
            return;
        // State 16 freezes the whole update, and SetState also refuses to leave it.
        if (m_nCurState == 16)
            return;

        // The OILMAN type is animated from the shared GameManager velocity and driven by the key
        // handlers; any other type runs its own AI and movement.
        if (m_nType == (int)(PlayerList.OILMAN))
        {
            BuffProc();
            RenderProc();

            AnimationProc(GameManager.m_vVelocity);
        }
        else
        {
            // AIProc runs before MoveProc, so the m_vAIVer it sets is applied in the same frame,
            // and MoveProc's boss-jump check sees the result.
            AIProc();
            BuffProc();
            MoveProc();
            RenderProc();
        }
    }
    public override void Init()
    {
        base.Init(); 

        m_bIsSkill = false;
    }
   
    // AI 로직 처리
    public override bool AIProc()
    {
        // Nothing is decided when the base AI gate fails.
        if (!base.AIProc())
            return false;

        // Boss states hold the AI until their clip ends: skill leads to BULJUMP, jump waits for
        // MoveProc, and summon resets to state 0 and falls through to a fresh choice in the same
        // frame.
        switch (m_nCurState)
        {
            case BOSSSKILL_STATE:
                if (m_Animation.IsPlaying(m_BossSkillAnimationClip.name) == true)
                    return false;

                SetState(BULJUMP_STATE);

                return false;

            case BOSSJUMP_STATE:
                return false;

            case BOSSSUMMON_STATE:
                if (m_Animation.IsPlaying(m_BossSummonAnimationClip.name) == true)
                    return false;

                SetState(0);
                break;
        }

        // A pending AI move takes priority and simply keeps running.
        if (m_vAIMove != Vector3.zero)
        {
            SetState(RUN_STATE);
            return false;
        }

        // Example with m_fNum = 1, divisor 3: nPer of 1, 2, 4, 5, 7 or 8 takes the first branch.
        // On the target's track, even nPer with the bullet cooldown over gives 4 or 5 (the int
        // Range excludes its top), otherwise 1 or 2. Off track, nPer 4 or 8 with no summon active
        // gives 3 to 5. nPer 0 or 6 in the last branch gives 1 to 4, otherwise 2.
        int nRan = 0;
        int nPer = Random.Range(0, 10);
        if (nPer % (2 + Mathf.RoundToInt(m_fNum)) > 0)
        {
            if (m_nTrack == GameManager.m_sCharacter.GetTrack())
            {
                if (nPer % 2 == 0 && m_fBulTime <= Time.time)
                    nRan = Random.Range(4, 6);
                else
                    nRan = Random.Range(1, 3);
            }
            else
            {
                if (nPer % 4 == 0 && !GameManager.m_bSummon && m_fBulTime <= Time.time)
                    nRan = Random.Range(3, 6);
                else
                    nRan = Random.Range(0, 3);
            }
        }
        else
        {
            if (nPer % 2 == 0 && !GameManager.m_bSummon && m_fBulTime <= Time.time)
                nRan = Random.Range(1, 5);
            else
                nRan = 2;
        }
            
        switch (nRan)
        {
            case 0:
                transform.rotation = m_qAIDir;
                SetState(IDLE_STATE);
                break;

            case 1:
                transform.rotation = m_qAIDir;
                // Launch speed whose square is 0.115 × gravity; the boss jump in case 4 uses 0.2,
                // so it starts faster.
                m_vAIVer = Vector3.up * Mathf.Sqrt(0.115f * GameManager.m_fGravity);
                SetState(JUMP_STATE);
                break;

            case 2:
                // A larger m_fNum makes it more likely that the move aims straight at the player's
                // track; otherwise the offset is random in [-2T, 2T].
                int nCrossCnt = 0;
                if (Random.Range(0, 10) % (2 + Mathf.RoundToInt(m_fNum)) > 0)
                    nCrossCnt = GameManager.m_sPlayer.GetTrack() - m_nTrack;
                else
                    nCrossCnt = Random.Range(GameManager.m_nTrack * -2, GameManager.m_nTrack * 2 + 1);

                // Clamps the target to tracks [-T, T]; e.g. T = 1, m_nTrack = -1, nCrossCnt = -2
                // gives -3 < -1, so nCrossCnt becomes 0.
                if (m_nTrack + nCrossCnt < -GameManager.m_nTrack)
                    nCrossCnt = -GameManager.m_nTrack - m_nTrack;
                else if (m_nTrack + nCrossCnt > GameManager.m_nTrack)
                    nCrossCnt = GameManager.m_nTrack - m_nTrack;


                // A zero move is replaced by a real one. At the left edge (T = 1) it becomes
                // Range(1, 3), so 1 or 2; at the right edge it becomes a negative offset; in the
                // middle it becomes ±1.
                if (nCrossCnt == 0)
                {
                    if (m_nTrack == -GameManager.m_nTrack)
                        nCrossCnt = Random.Range(1, GameManager.m_nTrack * 2 + 1);
                    else if (m_nTrack == GameManager.m_nTrack)
                        nCrossCnt = Random.Range(GameManager.m_nTrack * -2, 0);
                    else
                        nCrossCnt = (Random.Range(0, 2) == 0 ? 1 : -1);
                }

                SetSideMove(nCrossCnt);

                break;

            case 3:
                transform.rotation = m_qAIDir;
                SetState(BOSSSUMMON_STATE);
                break;

            case 4:
                transform.rotation = m_qAIDir;
                m_vAIVer = Vector3.up * Mathf.Sqrt(0.2f * GameManager.m_fGravity);
                SetState(BOSSJUMP_STATE);
                break;

            case 5:
                transform.rotation = m_qAIDir;

                // A failed attack returns false with the state unchanged.
                if (!Attack())
                    return false;

                SetState(IS_ATTACK);
                break;
        }

        return true;
    }
    public override void     MoveProc()
    {
        // Boss skill holds the character in place for the length of its clip.
        if (m_nCurState == BOSSSKILL_STATE)
            return;
        
        base.MoveProc();

        // Once the base move has turned vertical speed to zero or below, the boss jump becomes the
        // boss skill.
        if(IsState(BOSSJUMP_STATE))
        {
            if(m_vAIVer.y <= 0)
                SetState(BOSSSKILL_STATE);
        }
    }
    public override void     AnimationProc(Vector3 vVelocity)
    {
        if (m_Animation == null)
            return;

        switch (m_nCurState)
        {
            // Slide attack plays the slide-land clip once; when that clip stops, the character
            // goes back to slide run.
            case SLIDEATTACK_STATE:
                if (m_Animation.IsPlaying(m_SlideLandAnimationClip.name) == false)
                    SetState(SLIDERUN_STATE);

                break;

            default:
                base.AnimationProc(vVelocity);
                break;
        }
    }
    public override void     SetState(int nNextState)
    {
        // Nothing can leave state 16.
        if (m_nCurState == 16)
            return;
        // Re-entering the current state is ignored, so its clip is not restarted.
        if (m_nCurState == nNextState)
            return;

        // Dying keeps the current state's meshes visible; every other change hides them first.
        if (nNextState != DIE_STATE)
            SetChildActive(m_nCurState, false);

        // Dust shows only for side and run, and for attack in running mode; every other state
        // turns it off.
        if (nNextState == SIDE_STATE || nNextState == RUN_STATE ||
            (GameManager.IsMode(PlayerMode.RUNNING) && nNextState == IS_ATTACK))
        {
            if (m_oDust.activeSelf == false)
                m_oDust.SetActive(true);
        }
        else if (m_oDust.activeSelf == true)
            m_oDust.SetActive(false);

        switch (nNextState)
        {
            case IDLE_STATE:
                m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Loop;
                m_Animation.CrossFade(m_IdleAnimationClip.name);
                // The inherited AI animation time is set one second ahead.
                m_fAIAniTime = Time.time + 1.0f;
                break;
            case IS_ATTACK:
                // On first entry the attack clip is moved to layer 1 and limited to the mix bone,
                // so it blends over the lower layer; the layer check keeps the mixing transform
                // from being added twice.
                if (m_Animation[m_AttackAnimationClip.name].layer == 0)
                {
                    m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 1;
                }
                m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);

                GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
                break;
            case IS_ATTACKIDLE:
                // ClampForever holds the last frame until another state replaces it.
                m_Animation[m_JumpShotAnimationClip.name].wrapMode = WrapMode.ClampForever;
                m_Animation.CrossFade(m_JumpShotAnimationClip.name, 0.1f);
                break;

            case SLIDERUN_STATE: // SLIDERUN_STATE
                m_Animation[m_SlideRunAnimationClip.name].wrapMode = WrapMode.Loop;
                m_Animation.CrossFade(m_SlideRunAnimationClip.name);
                break;

            case SLIDEJUMP_STATE: // SLIDEJUMP_STATE
                m_Animation[m_SlideJumpAnimationClip.name].wrapMode = WrapMode.ClampForever;
                m_Animation.CrossFade(m_SlideJumpAnimationClip.name);

                GameManager.m_sCameraManager.PlayEffSound(m_nJumpSound);
                break;

            case SLIDELAND_STATE: // SLIDELAND_STATE
                m_Animation[m_SlideLandAnimationClip.name].wrapMode = WrapMode.ClampForever;
                m_Animation.CrossFade(m_SlideLandAnimationClip.name);
                break;

            case SLIDEATTACK_STATE: // SLIDEATTACK_STATE
                // Slide attack reuses the slide-land clip, played once with a short fade, for
                // AnimationProc to watch.
                m_Animation[m_SlideLandAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_SlideLandAnimationClip.name, 0.05f);

                GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
                break;

            case BOSSSKILL_STATE:
                m_Animation[m_BossSkillAnimationClip.name].wrapMode = WrapMode.Once;
                // Half speed makes the boss skill clip, and so the AIProc wait, last twice as
                // long.
                m_Animation[m_BossSkillAnimationClip.name].speed = 0.5f;
                m_Animation.CrossFade(m_BossSkillAnimationClip.name);
                break;


            case BOSSJUMP_STATE:
                // The boss jump reuses the jump-apex clip.
                m_Animation[m_JumpApexAnimationClip.name].wrapMode = WrapMode.ClampForever;
                m_Animation.CrossFade(m_JumpApexAnimationClip.name);
                break;

            case BOSSSUMMON_STATE:
                m_Animation[m_BossSummonAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_BossSummonAnimationClip.name);
                break;


            default:
                // Base states are entered by the base class; the return skips the bookkeeping
                // below, which only the states handled here need.
                base.SetState(nNextState);

                SetChildActive(nNextState, true);

                return;
        }

        SetChildActive(nNextState, true);

        // States handled in this method record the previous and current state themselves.
        m_nPreState = m_nCurState;
        m_nCurState = nNextState;
    }
    public override void     SetAnimationEnabled(int nState, bool bEnabled)
    {
        // Enabling also makes nState current, without the crossfade, dust or mesh changes that
        // SetState makes.
        if (bEnabled)
        {
            m_nPreState = m_nCurState;
            m_nCurState = nState;
        }

        switch (nState)
        {
            case 17: // SLIDERUN_STATE
                m_Animation[m_SlideRunAnimationClip.name].enabled = bEnabled;
                break;
            case 18: // SLIDEJUMP_STATE
                m_Animation[m_SlideJumpAnimationClip.name].enabled = bEnabled;
                break;
            case 19: // SLIDELAND_STATE
            // Slide land and slide attack share one clip, so either toggles it.
            case 20: // SLIDEATTACK_STATE
                m_Animation[m_SlideLandAnimationClip.name].enabled = bEnabled;
                break;
            case 21:
                m_Animation[m_BossSkillAnimationClip.name].enabled = bEnabled;
                break;
            case 22:
                // The boss jump shares the jump-apex clip.
                m_Animation[m_JumpApexAnimationClip.name].enabled = bEnabled;
                break;
            case 23:
                m_Animation[m_BossSummonAnimationClip.name].enabled = bEnabled;
                break;
            default:
                base.SetAnimationEnabled(nState, bEnabled);
                break;
		}
	}

    private void        SetChildActive(int nState, bool bActive)
    {
        // The state picks which body meshes show; SetState hides the old set and shows the new
        // one.
        switch (nState)
        {
            case SIDE_STATE:       // Side
            case JUMP_STATE:       // Jump
            case BULJUMP_STATE:    // BulJump
                transform.FindChild("pl080-03__B1").gameObject.SetActive(bActive);
                break;
            case IS_ATTACK:        // IsAttack
                // Leaving the attack state undoes the layer-1 mixing set in SetState, so the next
                // entry adds it again.
                if (bActive == false && m_Animation[m_AttackAnimationClip.name].layer == 1)
                {
                    m_Animation[m_AttackAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 0;
                }
                transform.FindChild("pl080-03__B1").gameObject.SetActive(bActive);
                break;
            case IS_ATTACKIDLE:        // IsAttackIdle
                transform.FindChild("pl080-03__B1").gameObject.SetActive(bActive);
                break;
            case SLIDERUN_STATE: // SLIDERUN_STATE
                // Slide states also show the board.
                transform.FindChild("Oil_Board").gameObject.SetActive(bActive);
                transform.FindChild("pl080-03__B1").gameObject.SetActive(bActive);
                break;
            case SLIDEJUMP_STATE: // SLIDEJUMP_STATE
            case SLIDELAND_STATE: // SLIDELAND_STATE
            case SLIDEATTACK_STATE: // SLIDEATTACK_STATE
                transform.FindChild("Oil_Board").gameObject.SetActive(bActive);
                transform.FindChild("pl080-03__B1").gameObject.SetActive(bActive);
                break;
            default:
                transform.FindChild("pl080-02__B1").gameObject.SetActive(bActive);
                break;
		}
    }

    // 보스 스킬
    public bool     BossSkill()
    {
        Transform tBulletPos = null;
        if ((tBulletPos = transform.FindChild("BulletPos_1")) == null)
        {
            Logger.LogError(this + " : BulletPos not found!");
            return false;
        }

        // Shot count is round(2 + m_fNum), capped at 5; e.g. 1.4 gives 3 and 4.0 gives 5.
        int nCount = (2 + m_fNum < 5 ? Mathf.RoundToInt(2 + m_fNum) : 5);

        StartCoroutine(BossSkillBullet(tBulletPos.position, nCount, 62));

        return true;
    }
    public System.Collections.IEnumerator BossSkillBullet(Vector3 vPos, int nCount, int nBullet)
    {
        Vector3 vTar = Vector3.zero;

        int i, n;
        // Lanes strictly increase from shot to shot, and the exclusive top leaves room for the
        // remaining shots; e.g. T = 2, nCount = 3: the first shot is from -2..0, and the last can
        // reach T.
        for (i = 0, n = -3; i < nCount; i++)
        {
            n = Random.Range(n + 1, GameManager.m_nTrack - nCount + i + 2);
            // The target is the navigation point shifted 2.4 units per lane along this object's
            // right.
            vTar = GameManager.m_oNavigation.transform.position + transform.right * (2.4f * n);

            // A failed bullet skips the pause and moves to the next lane.
            if (Bullet(vPos, Quaternion.LookRotation(vTar - vPos), nBullet) == null)
                continue;

            // Shots are spaced 0.15 s apart.
            yield return new WaitForSeconds(0.15f);
        }
    }
    public bool     SkillBullet()
    {
        // Fires from this object's lane position, not from the hand, along its facing.
        if (Bullet(GameManager.m_oNavigation.transform.position + transform.right * (2.4f * (int)m_nTrack), transform.rotation, 70) == null)
        {
            return false;
        }

        GameManager.m_sCameraManager.PlayEffSound(m_nBulletSound);

        // Cooldown read by AIProc; e.g. m_fAS = 1.5 and m_fAddAS = 0 gives 0.5 s.
        m_fBulTime = Time.time + m_fAS / 3 + m_fAddAS;

        return true;
    }
    public override bool     Skill()
    {
        // Enters the slide state that matches the current phase (jump, landing or ground); if
        // already sliding, the state is left as it is.
        if (m_nCurState != SLIDERUN_STATE && m_nCurState != SLIDEJUMP_STATE && m_nCurState != SLIDELAND_STATE && m_nCurState != SLIDEATTACK_STATE)
        {
            switch (m_nCurState)
            {
                case JUMP_STATE:
                    SetState(SLIDEJUMP_STATE);
                    break;
                case BULJUMP_STATE:
                    SetState(SLIDELAND_STATE);
                    break;
                default:
                    SetState(SLIDERUN_STATE);
                    break;
            }
        }

        // The speed effect depends on the mode: running adds speed, standing sets the skill speed.
        if (GameManager.IsMode(PlayerMode.RUNNING))
            m_sPlayer.AddSpeed(1.0f);
        else if (GameManager.IsMode(PlayerMode.STANDING))
            m_sPlayer.SetSkillSpeed(1.0f);

        GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);

        m_bIsSkill = true;
                
        return base.Skill();
    }

    public void        RecvInit(Obj sObj)
    {
		// The table is indexed from zero, while nType counts from one.
		ObjInfo sObjInfo = GameManager.m_sObjInfo[int.Parse(sObj.nType.ToString()) - 1];

        m_fDis = sObj.nDis;
        m_fNum = sObj.fNum;

        // Any info type other than 5 destroys the object and stops setup.
        if (sObjInfo.nType != 5)
        {
            Destroy(gameObject);
            return;
        }

        gameObject.name += "_" + Mathf.RoundToInt(m_fDis);

        // nPos 1 is the centre lane; e.g. nPos 3 moves 4.8 units right and gives m_nTrack 2.
        if (sObj.nPos != 1)
            transform.position += transform.right.normalized * 2.4f * (sObj.nPos - 1);

        // Turns the object around by 180°, and m_qAIDir stores that facing for AIProc to restore.
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0.0f, 180.0f, 0.0f));

        m_nNO = 9;
        m_nType = sObjInfo.nType;
        // HP, attack, defence and score are scaled by fNum.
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
    public void        RecvInit(CharInfo sCharInfo)
    {
        Transform tParent = null;
        GameObject oOilManObj = null;
		if ((tParent = transform.FindChild("pl080_null")) != null)
        {
            // A friend card in slot 2 adds a hidden friend effect.
            if (GlobalObj.gameStartInfo.lMemoryCardSlot[2] != null)
            {
                if ((m_oFriend = (GameObject)Instantiate(GameManager.m_oEffectList[9], tParent.position + tParent.up * 0.5f, Quaternion.Euler(Vector3.zero))) != null)
                {
                    m_oFriend.GetComponent<FriendCardEffect>().Init(GlobalObj.gameStartInfo.lMemoryCardSlot[2]);
                    m_oFriend.transform.parent = tParent;
                    m_oFriend.SetActive(false);
                }
            }

			// The loaded prefab is reused for each instantiation, and every effect starts
			// inactive.
			if ((oOilManObj = (GameObject)Resources.Load("Prefab/Effect/Player/Action", typeof(GameObject))) != null)
			{
				m_oAction = (GameObject)Instantiate(oOilManObj, tParent.position + transform.up * 1.2f - tParent.forward * 0.2f, Quaternion.Euler(Vector3.zero)) as GameObject;
				m_oAction.transform.parent = tParent;
				m_oAction.SetActive(false);
			}

			if ((oOilManObj = (GameObject)Resources.Load("Prefab/Effect/Player/OM_Charge_Body", typeof(GameObject))) != null)
			{
				m_oCharge = (GameObject)Instantiate(oOilManObj, tParent.position + transform.up * 1.2f - tParent.forward * 0.2f, Quaternion.Euler(Vector3.zero)) as GameObject;
				m_oCharge.transform.parent = tParent;
				m_oCharge.SetActive(false);
			}
		}

        // 충전 이펙트 1
        if ((tParent = transform.FindChild("pl080_null/pl0000/pl0005/pl0013/pl0014/pl0015")) != null)
        {
            // Attached 0.2 units along the bone's right; the left hand below uses the opposite
            // side.
            if ((oOilManObj = (GameObject)Resources.Load("Prefab/Effect/Player/OM_Charge_RHand", typeof(GameObject))) != null)
        	{
                m_oChargeRHand = (GameObject)Instantiate(oOilManObj, tParent.position + tParent.right * 0.2f, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oChargeRHand.transform.parent = tParent;
                m_oChargeRHand.SetActive(false);
        	}
        }
        if ((tParent = transform.FindChild("pl080_null/pl0000/pl0005/pl0009/pl0010/pl0011")) != null)
        {
            if ((oOilManObj = (GameObject)Resources.Load("Prefab/Effect/Player/OM_Charge_LHand", typeof(GameObject))) != null)
        	{
                m_oChargeLHand = (GameObject)Instantiate(oOilManObj, tParent.position - tParent.right * 0.2f, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oChargeLHand.transform.parent = tParent;
                m_oChargeLHand.SetActive(false);
        	}
        }

        // SetInfo runs after the effects exist.
        SetInfo(sCharInfo);
    }
    public override bool     RecvSlideRun()
    {
        // Only allowed in running mode, outside skill, and when not already sliding.
        if (!GameManager.IsMode(PlayerMode.RUNNING))
            return false;

        if (m_bIsSkill)
            return false;

        if (m_nCurState == SLIDERUN_STATE ||
            m_nCurState == SLIDEJUMP_STATE ||
            m_nCurState == SLIDELAND_STATE ||
            m_nCurState == SLIDEATTACK_STATE)
            return false;

        SetState(SLIDERUN_STATE);

        if (m_sPlayer)
            m_sPlayer.AddSpeed(1.0f);

        return true;
    }
    public override bool     RecvDamage(Damage sDamage)
    {
        // Direct hits are ignored during boss skill and summon; damage over time still applies.
        if (!sDamage.bDot)
        {
            if (m_nCurState == BOSSSKILL_STATE ||
                m_nCurState == BOSSSUMMON_STATE)
                return false;
        }

        // Any damage that gets past this point ends the skill, even if the base then rejects it.
        if (m_bIsSkill)
            m_bIsSkill = false;

        if (!base.RecvDamage(sDamage))
            return false;

        return true;
    }
    public override void     DelSlideState()
    {
        // Maps each slide state back to its plain counterpart; the mode decides between idle and
        // run.
        switch (m_nCurState)
        {
            case SLIDERUN_STATE:
            case SLIDEATTACK_STATE:
                if (GameManager.IsMode(PlayerMode.STANDING))
                    SetState(IDLE_STATE);
                else
                    SetState(RUN_STATE);
                break;

            case SLIDEJUMP_STATE:
                SetState(JUMP_STATE);
                break;

            case SLIDELAND_STATE:
                SetState(BULJUMP_STATE);
                break;
        }

        m_bIsSkill = false;

        base.DelSlideState();
    }
    public override void     SetRunState()
    {
        // Landing from a slide jump keeps sliding.
        if (m_nCurState == SLIDEJUMP_STATE ||
            m_nCurState == SLIDELAND_STATE)
            SetState(SLIDERUN_STATE);
        else
            SetState(RUN_STATE);
    }
    public override void     SetIdleState()
    {
        // While the skill is active, idle falls back to slide run.
        if (m_bIsSkill)
            SetState(SLIDERUN_STATE);
        else
            SetState(IDLE_STATE);
    }
    public override void     SetJumpLandState()
    {
        if (m_nCurState == SLIDEJUMP_STATE)
            SetState(SLIDELAND_STATE);
        else
            SetState(BULJUMP_STATE);
    }
    public override bool     IsJump()
    {
        // Slide jump and slide land count as airborne, so AttackKey fires the air attack in them.
        if (m_nCurState == SLIDEJUMP_STATE ||
            m_nCurState == SLIDELAND_STATE)
            return true;

        return base.IsJump();
    }
    public override bool     IsJumpApex()
    {
        if (m_nCurState == SLIDEJUMP_STATE)
            return true;

        return base.IsJumpApex();
    }
    public override bool     IsAttack()
    {
        // Slide run and both boss states count as attacking.
        if (m_nCurState == SLIDERUN_STATE ||
            m_nCurState == BOSSSKILL_STATE ||
            m_nCurState == BOSSSUMMON_STATE)
            return true;

        return base.IsAttack();
    }

    // 충전 이펙트
    public override void    SetChargeEffect(bool bActive)
    {
        base.SetChargeEffect(bActive);

        // Both hand effects exist only after RecvInit(CharInfo); otherwise the early returns leave
        // them alone.
        if (m_oChargeRHand == null)
            return;
        if (m_oChargeRHand.activeSelf != bActive)
            m_oChargeRHand.SetActive(bActive);

        if (m_oChargeLHand == null)
            return;
        if (m_oChargeLHand.activeSelf != bActive)
            m_oChargeLHand.SetActive(bActive);
    }

    // 액션
    public override bool    SkillKey()
    {
        if (!base.SkillKey())
            return false;

        if (!Skill())
            return false;

        return true;
    }
    public override bool    AttackKey()
    {
        if (!base.AttackKey())
            return false;

        // Without the skill, attacks are blocked in slide states, except slide attack.
        if (!m_bIsSkill)
        {
            if (m_nCurState == SLIDERUN_STATE ||
                m_nCurState == SLIDEJUMP_STATE ||
                m_nCurState == SLIDELAND_STATE)
                return false;
        }

        // In the air, the skill fires SkillBullet with no state change; without it, the air attack
        // moves to IS_ATTACKIDLE.
        if (IsJump())
        {
            if (m_bIsSkill)
            {
                if (!SkillBullet())
                    return false;
            }
            else
            {
                if (!Attack(new Vector3(5.0f, 0.0f, 0.0f), (int)PartsType.IsRESERVE))
                    return false;

                SetState(IS_ATTACKIDLE);
            }
        }
        else
        {
            if (m_bIsSkill)
            {
                if (!SkillBullet())
                    return false;

                SetState(SLIDEATTACK_STATE);
            }
            else
            {
                if (!Attack())
                    return false;

                SetState(IS_ATTACK);
            }
        }

        return true;
    }
    public override bool    JumpKey()
    {
        if (!base.JumpKey())
            return false;

        // No second jump from slide jump or slide land.
        if (m_nCurState == SLIDEJUMP_STATE ||
            m_nCurState == SLIDELAND_STATE)
            return false;

        // A jump is also allowed while running or slide-running with no collision flags set.
        if (IsGrounded() ||
            ((m_nCurState == RUN_STATE || m_nCurState == SLIDERUN_STATE) && m_Collision == CollisionFlags.None))
        {
            if (!m_sPlayer) 
                return false;

            m_sPlayer.Jump();

            if (m_nCurState == SLIDERUN_STATE || m_nCurState == SLIDEATTACK_STATE)
                SetState(SLIDEJUMP_STATE);
            else
                SetState(JUMP_STATE);
        }

        return true;
    }
    public override bool    LeftKey()
    {
        if (!base.LeftKey())
            return false;

        if (!m_sPlayer || !m_sPlayer.Left())
            return false;

        // The side pose is used only in standing mode and outside the skill.
        if (!m_bIsSkill && GameManager.IsMode(PlayerMode.STANDING))
            SetState(SIDE_STATE);

        // The track count follows only a move that m_sPlayer accepted.
        m_nTrack -= 1;

        return true;
    }
    public override bool    RightKey()
    {
        if (!base.RightKey())
            return false;

        if (!m_sPlayer || !m_sPlayer.Right())
            return false;

        if (!m_bIsSkill && GameManager.IsMode(PlayerMode.STANDING))
            SetState(SIDE_STATE);

        m_nTrack += 1;

        return true;
    }
    public override bool    SwapKey()
    {
        if (!base.SwapKey())
            return false;

        if (!m_sPlayer || !m_sPlayer.Swap())
            return false;

        return true;
    }
}
