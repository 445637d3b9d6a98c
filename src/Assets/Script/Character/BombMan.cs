/*
 * Drives a bomb-throwing character in a lane game. It runs either as the player-controlled
 * character (type 6) or as a boss enemy set up from spawn data. Each frame, Update sends the
 * player version through buffs, rendering and velocity-driven animation, and the AI version
 * through AIProc, BuffProc, MoveProc and RenderProc. AIProc rolls a random action and turns it
 * into a state through SetState, which adds two boss states with one-shot clips. Once those clips
 * stop, AIProc returns the boss to state 0. The key handlers fire the action first and only change
 * state if the action succeeded.
 */
using UnityEngine;
using System.Text;
using System.Runtime.InteropServices;

public class BombMan : Character
{
    /// <summary>
    /// States 17 and 18 sit above the base state numbers and are checked by SetState,
    /// SetAnimationEnabled, RecvDamage, IsAttack and AIProc.
    /// </summary>
    public const int BOSSSKILL_STATE = 17;                   // 보스 스킬(사운드아이템)
    public const int BOSSSUMMON_STATE = 18;                   // 보스 소환(오누이)

    public AnimationClip m_BossSkillAnimationClip;              // 보스 스킬(사운드아이템)
    public AnimationClip m_BossSummonAnimationClip;             // 보스 소환(오누이)

    /// <summary>
    /// Bone given to AddMixingTransform, so an attack clip moved to layer 1 animates only this
    /// branch of the skeleton while layer 0 keeps playing the rest of the body.
    /// </summary>
    private Transform m_tMixTransform = null;		// 믹싱트랜스폼

    public override void Awake()
    {
        base.Awake();

        if (m_BossSkillAnimationClip == null)
        {
        }

        if (m_BossSummonAnimationClip == null)
        {
        }

        if ((m_tMixTransform = transform.Find("pl000_null/pl0000/pl0009")) == null)
        {
        }

        // The sound indices stored here are later passed to PlayEffSound, so Awake has to run
        // before any attack state is entered.
        if ((m_nJumpSound = GameManager.LoadSound("Sound/Player/B_Jump")) == -1)
        {
        }

        if ((m_nDeadSound = GameManager.LoadSound("Sound/Player/B_Dead")) == -1)
        {
        }

        if ((m_nDamageSound = GameManager.LoadSound("Sound/Player/B_Damage")) == -1)
        {
        }

        if ((m_nBulletSound = GameManager.LoadSound("Sound/Player/B_Bullet")) == -1)
        {
        }

        if ((m_nAttackSound = GameManager.LoadSound("Sound/Player/B_Attack")) == -1)
        {
        }
    }		// Awake()

    public override void Start()
    {
        base.Start();

        // These are upper limits on animation playback speed for each movement type.
        m_fRunMaxAniSpeed = 1.400f;			// 달리기 최대 에니 속도
        m_fWalkMaxAniSpeed = 1.000f;		// 걷기 최대 에니 속도

        m_fJumpApexAniSpeed = 1.000f;		// 정점 점프 최대 에니 속도
        m_fJumpLandAniSpeed = 0.400f;		// 착지 점프 최대 에니 속도

        m_vIcePos.Set(0.000f, 1.300f, 0.200f);
        m_vIceSize.Set(1.200f, 1.800f, 1.200f);
        m_tIceParent = transform.FindChild("pl000_null/pl0000");

        // Init runs last, after base.Start and the speed and ice values above have been assigned.
        Init();
    }

    public void Update()
    {
        // A paused or stopped game skips the whole frame, including AI and movement.
        if (GameManager.IsPause() || GameManager.IsStop())
        {
            return;
        }

        // State 16 freezes all per-frame work, and SetState also refuses to leave state 16, so a
        // character that enters it stays there.
        if (m_nCurState == 16)
        {
            return;
        }

        // The player version takes its animation from the global velocity and skips AIProc and
        // MoveProc.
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

    public void LateUpdate()
    {
        if (GameManager.IsPause() || GameManager.IsStop())
        {
            return;
        }
    }

    public override void Init()
    {
        base.Init();
    }		// Init()

    // AI 처리 (과도하게 스위치 중첩되면 상태를 추가하는 방법으로 처리해야 한다)
    public override bool AIProc()
    {
        // The base class can veto the AI for this frame, and no action is chosen when it does.
        if (!base.AIProc())
        {
            return false;
        }

        switch (m_nCurState)
        {
            // While a boss clip is still playing, returning false blocks new actions. When the
            // clip ends, the state drops to 0 and a new action is chosen in the same call.
            case BOSSSKILL_STATE:
                if (m_Animation.IsPlaying(m_BossSkillAnimationClip.name))
                {
                    return false;
                }
                SetState(0);
                break;
            case BOSSSUMMON_STATE:
                if (m_Animation.IsPlaying(m_BossSummonAnimationClip.name))
                {
                    return false;
                }
                SetState(0);
                break;
        }

        // A pending move command overrides random choice and forces state 4.
        if (m_vAIMove != Vector3.zero)       // 이동명령이 지시되어 있으면
        {
            SetState(4);
            return false;
        }

        int nAction = 0;
        // nRand controls both branch tests below. With m_fNum 1 the modulus is 3, and nRand 0, 3,
        // 6 or 9 gives zero, which is the undirected branch (4 of 10 rolls). With m_fNum 2 the
        // modulus is 4, leaving only 0, 4 and 8 (3 of 10), so a larger m_fNum makes lane-aware
        // choices more frequent.
        int nRand = Random.Range(0, 10);

        // 같은 레인에 있으면 점프 또는 총알을 뿌리고 아니면 선수를 따라간다
        if (nRand % (2 + Mathf.RoundToInt(m_fNum)) > 0)
        {
            // 같은 레인에 있다
            if (m_nTrack == GameManager.m_sCharacter.GetTrack())
            {
                // m_fBulTime is the cooldown. When it has expired, an even roll attacks and an odd
                // roll uses the voice skill; otherwise the boss only moves or jumps.
                if (m_fBulTime <= Time.time)
                {
                    if (nRand % 2 == 0)
                    {
                        nAction = 5;     // 공격
                    }
                    else
                    {
                        nAction = 3;     // 스킬 - 보이스
                    }
                }
                else
                {
                    if (nRand % 2 == 0)
                    {
                        nAction = 2;     // 이동
                    }
                    else
                    {
                        nAction = 1;     // 점프
                    }
                }
            }
            else if (Mathf.Abs(m_nTrack - GameManager.m_sCharacter.GetTrack()) < 2)
            {
                // 인접한 레인에 있다
                if (nRand % 2 == 0)
                {
                    // Within one lane of the target, even rolls use the voice skill and odd rolls
                    // summon, unless m_bSummon is set.
                    nAction = 3;     // 스킬 - 보이스
                }
                else
                {
                    if (!m_bSummon)
                    {
                        nAction = 4;     // 스킬 - 소환
                    }
                    else
                    {
                        nAction = 2;     // 이동
                    }
                }
            }
            else
            {
                // Two or more lanes away, an even roll summons when GameManager.m_bSummon is
                // clear; otherwise the boss moves.
                if (nRand % 2 == 0 && !GameManager.m_bSummon)
                {
                    nAction = 4;     // 스킬 - 소환
                }
                else
                {
                    nAction = 2;     // 이동
                }
            }
        }
        else
        {
            // Undirected branch: half the rolls move, and the rest pick 0 (turn) or 1 (jump),
            // since the integer Random.Range excludes its upper bound.
            if (nRand % 2 == 0)
            {
                nAction = 2;     // 이동
            }
            else
            {
                nAction = Random.Range(0, 2);
            }
        }

        switch (nAction)
        {
            case 0:		// 회전
                transform.rotation = m_qAIDir;
                SetState(2);
                break;
            case 1:		// 점프
                transform.rotation = m_qAIDir;
                // Upward speed is the square root of 0.1 times gravity; a gravity of 10 gives 1.
                m_vAIVer = Vector3.up * Mathf.Sqrt(0.1f * GameManager.m_fGravity);
                SetState(6);
                break;
            case 2:		// 이동
                int nMove = 0;
                // This reuses the m_fNum odds to either head for the player's track or pick a
                // random offset in the range -2N to 2N, where N is GameManager.m_nTrack.
                if (Random.Range(0, 10) % (2 + Mathf.RoundToInt(m_fNum)) > 0)
                {
                    nMove = GameManager.m_sPlayer.GetTrack() - m_nTrack;
                }
                else
                {
                    nMove = Random.Range(GameManager.m_nTrack * -2, GameManager.m_nTrack * 2 + 1);
                }
                // Clamps the target lane to -N..N. With N 2, track 1 and nMove 3, the move becomes
                // 1 and lands on track 2.
                if (m_nTrack + nMove < -GameManager.m_nTrack)
                {
                    nMove = -GameManager.m_nTrack - m_nTrack;
                }
                else if (m_nTrack + nMove > GameManager.m_nTrack)
                {
                    nMove = GameManager.m_nTrack - m_nTrack;
                }
                // A zero move is replaced so the boss always shifts. At an edge it moves inward by
                // 1 to 2N lanes; for example, with N 1 at track -1 the move is 1 or 2. In between,
                // it moves by ±1.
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
                        nMove = (Random.Range(0, 2) == 0 ? 1 : -1);
                    }
                }
                SetSideMove(nMove);
                break;
            case 3:		// 스킬 - 보이스
                transform.rotation = m_qAIDir;
                // Only the voice skill restarts the cooldown here, using attack speed plus its
                // bonus.
                m_fBulTime = Time.time + (m_fAS + m_fAddAS);
                SetState(BOSSSKILL_STATE);
                break;
            case 4:		// 스킬 - 소환
                transform.rotation = m_qAIDir;
                SetState(BOSSSUMMON_STATE);
                break;
            case 5:		// 공격
                transform.rotation = m_qAIDir;
                // If Attack fails, the method returns false and the state is left unchanged.
                if (!Attack())
                {
                    return false;
                }
                SetState(8);
                break;
        }
        return true;
    }

    // 전이 상태 처리 - 가상함수~!
    public override void SetState(int nNextState)
    {
        // State 16 is terminal; no transition leaves it.
        if (m_nCurState == 16)
        {
            return;
        }

        // Re-entering the current state is ignored, so a running animation is not restarted.
        if (m_nCurState == nNextState)
        {
            return;
        }

        // Moving to state 12 leaves the current state's child objects as they are.
        if (nNextState != 12)
        {
            SetChildActive(m_nCurState, false);
        }

        // Dust shows for states 4 and 5, and for state 8 only in running mode; every other state
        // hides it.
        if (nNextState == 5 || nNextState == 4 || (GameManager.IsMode(PlayerMode.RUNNING) && nNextState == 8))
        {
            if (!m_oDust.activeSelf)
            {
                m_oDust.SetActive(true);
            }
        }
        else if (m_oDust.activeSelf)
        {
            m_oDust.SetActive(false);
        }

        switch (nNextState)
        {
            // The idle loop also sets m_fAIAniTime to one second ahead.
            case 2:
                m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Loop;
                m_Animation.CrossFade(m_IdleAnimationClip.name);
                m_fAIAniTime = Time.time + 1.000f;
                break;
            case 8:
                // For the player in running mode, the attack moves to layer 1 with the mixing bone
                // so the legs keep running. In standing mode it returns to layer 0 for the full
                // body. The layer checks stop the bone from being added or removed twice.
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
                m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_AttackAnimationClip.name, 0.100f);
                GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
                break;
            // State 13 always uses the layered attack, whatever the mode; the key handlers pick it
            // when airborne.
            case 13:
                if (m_Animation[m_AttackAnimationClip.name].layer == 0)
                {
                    m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 1;
                }
                m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_AttackAnimationClip.name, 0.100f);
                break;
            case BOSSSKILL_STATE:
                m_Animation[m_BossSkillAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_BossSkillAnimationClip.name);
                break;
            case BOSSSUMMON_STATE:
                m_Animation[m_BossSummonAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_BossSummonAnimationClip.name);
                break;
            // Other states go to the base class and return early, so m_nPreState and m_nCurState
            // are not assigned by this method.
            default:
                base.SetState(nNextState);
                SetChildActive(nNextState, true);
                return;
        }

        SetChildActive(nNextState, true);
        // Only the states handled in the switch above record their previous and current state
        // here.
        m_nPreState = m_nCurState;
        m_nCurState = nNextState;
    }		// SetState()

    public override void SetAnimationEnabled(int nState, bool bEnabled)
    {
        // Enabling makes nState current without SetState, so no crossfade, dust or child-object
        // changes take place.
        if (bEnabled)
        {
            m_nPreState = m_nCurState;
            m_nCurState = nState;
        }

        switch (nState)
        {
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

    // 차일드 오브젝트 처리
    private void SetChildActive(int nState, bool bActive)
    {
        // Only the boss skill state has a child object; the bomb held in hand is hidden, and
        // ActiveBomb shows it again.
        switch (nState)
        {
            case BOSSSKILL_STATE:
                transform.FindChild("pl000_null/pl0000/pl0009/pl0011/pl0012/pl0013/bullet_bomb").gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Fires bullet type 21 from the BombPos child, then hides the held bomb. If BombPos is missing
    /// or Bullet returns null, it returns false and the bomb stays visible.
    /// </summary>
    public bool BossSkill()
    {
        Transform tLink = null;

        if ((tLink = transform.FindChild("BombPos")) == null)
        {
            return false;
        }
        if (Bullet(tLink.position, tLink.rotation, 21) == null)
        {
            return false;
        }

        if ((tLink = transform.FindChild("pl000_null/pl0000/pl0009/pl0011/pl0012/pl0013/bullet_bomb")) == null)
        {
            return false;
        }
        tLink.gameObject.SetActive(false);
        
        return true;
    }

    public bool ActiveBomb()
    {
        Transform tLink = null;

        // The bomb can only be shown during the boss skill. Its scale is reset to one each time it
        // appears.
        if (m_nCurState != BOSSSKILL_STATE)
        {
            return false;
        }

        if ((tLink = transform.FindChild("pl000_null/pl0000/pl0009/pl0011/pl0012/pl0013/bullet_bomb")) == null)
        {
            return false;
        }
        tLink.gameObject.SetActive(true);
        tLink.localScale = Vector3.one;

        return true;
    }

    public override bool Skill()
    {
        Transform tLink = null;

        if ((tLink = transform.FindChild("BombPos")) == null)
        {
            return false;
        }
        // The bullet spawns 5 units ahead of BombPos, and base.Skill runs only after it spawned.
        if (Bullet(tLink.position + tLink.forward * 5.000f, tLink.rotation, 28) == null)
        {
            return false;
        }

        return base.Skill();
    }

    public void RecvInit(Obj sObj)
    {
        // nType is 1-based, so type 1 reads entry 0 of m_sObjInfo.
        ObjInfo sObjInfo = GameManager.m_sObjInfo[sObj.nType - 1];

        m_fDis = sObj.nDis;
        m_fNum = sObj.fNum;

        // Only info type 5 is kept; any other type destroys the object. m_fDis and m_fNum are set
        // before this check.
        if (sObjInfo.nType != 5)
        {
            Destroy(gameObject);
            return;
        }

        StringBuilder sbName = new StringBuilder(gameObject.name);
        // Appends the rounded distance to the name, so a distance of 120.4 adds "_120".
        gameObject.name = sbName.AppendFormat("_{0}", Mathf.RoundToInt(m_fDis)).ToString();

        // nPos 1 is the centre lane. Each step away shifts the boss 2.4 units along its right
        // vector, so nPos 0 gives -2.4. The same offset sets m_nTrack to nPos - 1.
        if (sObj.nPos != 1)
        {
            transform.position += transform.right.normalized * 2.400f * (sObj.nPos - 1);
        }
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0.000f, 180.000f, 0.000f));

        m_nNO = 2;
        m_nType = sObjInfo.nType;							// 캐릭터 종류
        // HP, attack, defence and score scale with m_fNum; fHP 100 with m_fNum 1.5 gives 150 HP.
        m_nMaxHP = Mathf.RoundToInt(sObjInfo.fHP * m_fNum);						// HP
        m_fAT = sObjInfo.fAT * m_fNum;								// 공격력
        m_fDE = sObjInfo.fDE * m_fNum;								// 방어력
        m_nBullet = sObjInfo.nBullet;	                            // 총알 종류 번호
        m_fAS = sObjInfo.fAS;									    // 공속
        m_nBulCnt = sObjInfo.nBulCnt;								// 총알 수
        m_fPercent = sObjInfo.fPercent;								// 치명타 확률
        m_nItem = sObjInfo.nItem;									// 드롭 아이템
        m_nScore = Mathf.RoundToInt(sObjInfo.nScore * m_fNum);						// 점수
        m_nTrack = sObj.nPos - 1;
        m_nIndex = sObj.nType - 1;
        // The rotation saved here, after the 180-degree turn, is what AIProc restores before
        // turning, jumping or attacking.
        m_qAIDir = transform.rotation;

        SetBullet(m_nBullet);
    }		// RecvInit()

    /// <summary>
    /// Sets up the player: the effect objects are created under pl000_null and start inactive.
    /// SetInfo runs even if that bone is not found.
    /// </summary>
    public void RecvInit(CharInfo sCharInfo)
    {
        Transform tChild = null;
        GameObject o = null;

        if ((tChild = transform.FindChild("pl000_null")) != null)
        {
            // The friend-card effect is only created when memory card slot 2 holds a card.
            if (GlobalObj.gameStartInfo.lMemoryCardSlot[2] != null)
            {
                if ((m_oFriend = Instantiate((GameObject)GameManager.m_oEffectList[9], tChild.position + tChild.up * 0.500f, Quaternion.Euler(Vector3.zero)) as GameObject) != null)
                {
                    m_oFriend.GetComponent<FriendCardEffect>().Init(GlobalObj.gameStartInfo.lMemoryCardSlot[2]);
                    m_oFriend.transform.parent = tChild;
                    m_oFriend.SetActive(false);
                }
            }

            if ((o = Resources.Load("Prefab/Effect/Player/Action", typeof(GameObject)) as GameObject) != null)
            {
                m_oAction = Instantiate(o, tChild.position + tChild.up * 1.200f - tChild.forward * 0.200f, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oAction.transform.parent = tChild;
                m_oAction.SetActive(false);
            }

            if ((o = Resources.Load("Prefab/Effect/Player/BM_Charge_Body", typeof(GameObject)) as GameObject) != null)
            {
                m_oCharge = Instantiate(o, tChild.position + tChild.up * 1.200f - tChild.forward * 0.200f, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oCharge.transform.parent = tChild;
                m_oCharge.SetActive(false);
            }
        }

        SetInfo(sCharInfo);
    }		// RecvInit()

    public override bool RecvDamage(Damage sDamage)
    {
        // Non-damage-over-time hits are ignored during either boss state; damage over time still
        // goes through to the base.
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

    public override bool IsAttack()
    {
        // Both boss states count as attacking, whatever the base class reports.
        if (m_nCurState == BOSSSKILL_STATE || m_nCurState == BOSSSUMMON_STATE)
        {
            return true;
        }
        return base.IsAttack();
    }

    public override bool SkillKey()
    {
        // The order is base check, then firing the skill, then changing state. An airborne
        // character uses the layered state 13, and a grounded one uses state 8.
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
            SetState(13);
        }
        else
        {
            SetState(8);
        }

        return true;
    }

    /// <summary>
    /// Follows the same order as SkillKey, with Attack in place of Skill.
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
            SetState(13);
        }
        else
        {
            SetState(8);
        }

        return true;
    }

    public override bool JumpKey()
    {
        if (!base.JumpKey())
        {
            return false;
        }

        // Jumping is allowed when grounded, or in state 4 with no collision flags set. The player
        // object's Jump must also succeed before state 6 is entered.
        if (IsGrounded() || ((m_nCurState == 4) && (m_Collision == CollisionFlags.None)))
        {
            if (m_sPlayer == null || !m_sPlayer.Jump())
            {
                return false;
            }
            SetState(6);
        }

        return true;
    }

    public override bool LeftKey()
    {
        if (!base.LeftKey())
        {
            return false;
        }

        if (m_sPlayer == null || !m_sPlayer.Left())
        {
            return false;
        }

        // The lane counter drops only after m_sPlayer.Left succeeded, which keeps m_nTrack in step
        // with the actual move. Standing mode also plays state 5.
        if (GameManager.IsMode(PlayerMode.STANDING))
        {
            SetState(5);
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

        if (m_sPlayer == null || !m_sPlayer.Right())
        {
            return false;
        }

        if (GameManager.IsMode(PlayerMode.STANDING))
        {
            SetState(5);
        }
        // Mirrors LeftKey: the track goes up only after a successful right move.
        m_nTrack++;

        return true;
    }

    public override bool SwapKey()
    {
        if (!base.SwapKey())
        {
            return false;
        }

        // Swapping needs a player object whose Swap succeeds; this class changes no state of its
        // own.
        if (m_sPlayer == null || !m_sPlayer.Swap())
        {
            return false;
        }

        return true;
    }
}
