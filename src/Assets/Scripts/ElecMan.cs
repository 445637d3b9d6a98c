/*
 * Drives one character type, either as the player or as an AI enemy. Update branches on m_nType:
 * the player path animates from GameManager.m_vVelocity, and the AI path runs AIProc and MoveProc.
 * The four extra states 17–20 are added on top of the base state machine. SetState plays their
 * clips, layering the attack and skill clips onto the arm bone so the legs keep running, and swaps
 * the two child mesh pairs through SetChildActive. Enemies are configured by RecvInit(Obj) and the
 * player by RecvInit(CharInfo), and the skill methods fire fans of bullets through SkillBullet.
 */
using UnityEngine;

public class ElecMan : Character {
	/// <summary>
	/// State ids 17–20 extend the base State values; 16 is treated elsewhere in this class as the
	/// paused state.
	/// </summary>
	public const int SKILL_STATE = 17;              // 일반공격 스킬
	public const int SKYSKILL_STATE = 18;           // 공중공격 스킬
    public const int BOSSSKILL_STATE = 19;			// 보스스킬
    public const int BOSSSUMMON_STATE = 20;			// 보스 소환 스킬

    public AnimationClip m_SkillAnimationClip;      // 스킬용 애니메이션
    public AnimationClip m_BossSkillAnimationClip;	// 보스 스킬용 애니메이션
    public AnimationClip m_BossSummonAnimationClip; // 보스 소환용 애니메이션

    /// <summary>
    /// Arm bone found in Awake; the attack and skill clips are restricted to it via
    /// AddMixingTransform when they play on layer 1.
    /// </summary>
    private Transform m_tMixTransform;				// Mix 대상
    /// <summary>
    /// Charge hand effects stay null until RecvInit(CharInfo) creates them, so SetChargeEffect must
    /// tolerate null.
    /// </summary>
    private GameObject m_oChargeRHand;              // 스킬용 이펙트
    private GameObject m_oChargeLHand;              // 스킬용 이펙트

    //==============================================================================
    public override void Awake() { // 초기화
        base.Awake();

		// 스킬 애니메이션들 확인
		if(m_SkillAnimationClip == null) { // 일반 스킬 애니메이션
			
		}
        if (m_BossSkillAnimationClip == null) { // 보스 스킬 애니메이션
			
		}
        if (m_BossSummonAnimationClip == null) { // 보스 소환 애니메이션
			
		}

        // The bone path must exist in the model hierarchy; layered attack and skill animations
        // depend on this transform.
        if ((m_tMixTransform = transform.Find("pl000_null/pl0000/pl0009")) == null) // 팔부위 찾기
        {
            
        }
		
		// 사운드 찾기
		if((m_nJumpSound = GameManager.LoadSound("Sound/Player/EO_Jump")) == -1) { // 점프음 찾기
			
		}
		if((m_nDeadSound = GameManager.LoadSound("Sound/Player/EO_Dead")) == -1) { // 사망음 찾기
			
		}
		if((m_nDamageSound = GameManager.LoadSound("Sound/Player/EO_Damage")) == -1) { // 피격음 찾기
			
		}
		if((m_nBulletSound = GameManager.LoadSound("Sound/Player/E_Bullet")) == -1) { // 발사음 찾기
			
		}
		if((m_nAttackSound = GameManager.LoadSound("Sound/Player/EO_Attack")) == -1) { // 공격음 찾기
			
		}
        m_oChargeRHand = null;
        m_oChargeLHand = null;
    }

    //==============================================================================
    public override void Start() {
        base.Start();

        m_fRunMaxAniSpeed = 1.4f;
        m_fWalkMaxAniSpeed = 1f;
        m_fJumpApexAniSpeed = 1f;
        m_fJumpLandAniSpeed = 0.4f;

        // Offset and size of the ice box for this model, and the bone it is parented to.
        m_vIcePos.Set(0.0f, 1.4f, 0.0f);
        m_vIceSize.Set(1.2f, 2.0f, 1.2f);
        m_tIceParent = transform.FindChild("pl000_null/pl0000");

        Init();
    }

    //==============================================================================
    public void Update() { // 갱신

        if(GameManager.IsPause() || GameManager.IsStop()) { // 중지
			return;
		}

        // State 16 freezes all processing here, and SetState also refuses to leave it.
        if (m_nCurState == 16) return; // 일시정지 상태

        // The player never runs AIProc or MoveProc; its animation is driven by the shared
        // GameManager velocity instead.
        if (m_nType == (int)CharType.Player) { // Player
            BuffProc(); // 버프처리
            RenderProc(); // 출력처리
            AnimationProc(GameManager.m_vVelocity); // 애니메이션

        }
        else {
            AIProc(); // AI처리
            BuffProc(); // 버프처리
            MoveProc(); // 이동처리
            RenderProc(); // 출력처리
        }
	}
	
    //==============================================================================
    public override void Init() { // 초기화

        base.Init();
		
		// 떨어질 시간
		m_fFallTime = 0.0f;
	}
	
    //==============================================================================
    public override bool AIProc() { // 행동 처리

        // The base class gates AI decisions; when it declines, no new action is chosen this frame.
        if (!base.AIProc()) return false;

        switch(m_nCurState)
        {
            // Boss skill and summon hold the AI until their clip finishes, then clear to NONE and
            // fall through to choose a new action in the same call.
            case BOSSSKILL_STATE:
                if (m_Animation.IsPlaying(m_BossSkillAnimationClip.name) == true)
                {
                    return false;
                }
                else
                {
                    SetState((int)State.NONE);
                }
                break;

            case BOSSSUMMON_STATE:
                if (m_Animation.IsPlaying(m_BossSummonAnimationClip.name) == true)
                {
                    return false;
                }
                else
                {
                    SetState((int)State.NONE);
                }
                break;
        }

        // A pending automatic move overrides any random choice.
        if(m_vAIMove != Vector3.zero) { // 자동 이동
			SetState((int)State.RUNNING);
			return false;
		}
		
		int nAct = 0;
        int nRandom = Random.Range(0, 10);
        // nRandom is 0–9 and the modulus grows with m_fNum. With m_fNum 1 the modulus is 3, so 0,
        // 3, 6 and 9 (4 of 10) take the else branch, which allows summon. With m_fNum 3 the
        // modulus is 5, so only 0 and 5 take it.
        if (nRandom % (2 + Mathf.RoundToInt(m_fNum)) > 0) { // 레벨에 비례해서 도구를 덜 사용
            if (m_nTrack == GameManager.m_sCharacter.GetTrack()) { // 같은 라인에서
                if (nRandom % 2 == 0 && m_fBulTime <= Time.time)
                {
                    nAct = Random.Range(4, 6);
                } else
                {
                    nAct = Random.Range(1, 3);
                }
            }
            else { // 다른 라인에서
                // On a different line, summon is allowed only when no summon is active and the
                // bullet cooldown has passed. The result is 3–5 here and 0–2 otherwise.
                if (nRandom % 4 == 0 && !GameManager.m_bSummon && m_fBulTime <= Time.time)
                {
                    nAct = Random.Range(3, 6);
                }
                else
                {
                    nAct = Random.Range(0, 3);
                }
            }
        } else {
            if (nRandom % 2 == 0 && !GameManager.m_bSummon && m_fBulTime <= Time.time)
            {
                // Yields 1–4 (jump, move, summon or boss skill); otherwise the AI always moves.
                nAct = Random.Range(1, 5);
            }
            else
            {
                nAct = 2;
            }
        }
		
		switch(nAct) {
			case 0: // 대기
                transform.rotation = m_qAIDir;
                SetState((int)State.STANDING);
					break;
					
			case 1: // 점프
                transform.rotation = m_qAIDir;
                // Jump speed is derived from gravity. For example, gravity 20 gives sqrt(2), about
                // 1.41 upward.
                m_vAIVer = Vector3.up * Mathf.Sqrt(GameManager.m_fGravity * 0.1f);
                SetState((int)State.JUMPING);
					break;
					
			case 2: // 이동
                int nMove = 0;
                // Same level-scaled odds as above: the AI usually steps toward the player's track
                // and otherwise picks a random offset in [-2N, 2N], where N is
                // GameManager.m_nTrack.
                if (Random.Range(0, 10) % (2 + Mathf.RoundToInt(m_fNum)) > 0) { // 레벨에 비례해서 사람을 더 찾음
                    nMove = GameManager.m_sPlayer.GetTrack() - m_nTrack;
                }
                else {
                    nMove = Random.Range(GameManager.m_nTrack * -2, GameManager.m_nTrack * 2 + 1);
                }
                // The destination is clamped to the tracks -N..N. With N=1, track 0 and nMove 2,
                // the result is 1-0=1.
                if (m_nTrack + nMove < -GameManager.m_nTrack) { // 왼쪽 끝
                    nMove = -GameManager.m_nTrack - m_nTrack;
                }
                else if (m_nTrack + nMove > GameManager.m_nTrack) { // 오른쪽 끝
                    nMove = GameManager.m_nTrack - m_nTrack;
                }
				
                // The AI never stays put. From the left edge it moves 1..2N right, from the right
                // edge 1..2N left, and from anywhere else one track either way. With N=1 at track
                // -1, the result is 1 or 2, landing on 0 or 1.
                if (nMove == 0) // 같은 라인이면
                {
                    if (m_nTrack == -GameManager.m_nTrack) { // 왼쪽 끝
                        nMove = Random.Range(1, GameManager.m_nTrack * 2 + 1);
                    }
                    else if (m_nTrack == GameManager.m_nTrack) { // 오른쪽 끝
                        nMove = Random.Range(GameManager.m_nTrack * -2, 0);
                    }
                    else {
                        nMove = Random.Range(0, 2) == 0 ? 1 : -1;
                    }
                }
					
				SetSideMove(nMove);
					break;
					
			case 3: // 보스 소환
                transform.rotation = m_qAIDir;
					SetState(BOSSSUMMON_STATE);
                    break;

            case 4: // 보스 스킬
                transform.rotation = m_qAIDir;
                SetState(BOSSSKILL_STATE);
					break;
					
			case 5: // 공격
                transform.rotation = m_qAIDir;
                // A failed attack leaves the state unchanged and reports no action.
                if (!Attack()) return false;
                SetState((int)State.ATTACKING);
					break;
				
		}
		
		return true;
	}

    //==============================================================================
    public override void AnimationProc(Vector3 vVelocity) { // 애니메이션 처리

        if (m_Animation == null) return;

        switch (m_nCurState)
        {
            // When the ground skill clip ends, the state returns to running or standing from the
            // player mode. If neither mode is set, the state remains SKILL_STATE.
            case SKILL_STATE: // 일반공격 스킬 끝나면
                if (m_Animation.IsPlaying(m_SkillAnimationClip.name) == false)
                {
                    // 일반상태인지 달리는 상태인지
                    if (GameManager.IsMode(PlayerMode.RUNNING) == true)
                    {
                        SetState((int)State.RUNNING);
                    }
                    else if (GameManager.IsMode(PlayerMode.STANDING) == true)
                    {
                        SetState((int)State.STANDING);
                    }
                }
                break;

            case SKYSKILL_STATE: // 공중공격 스킬 끝나면
                if (m_Animation.IsPlaying(m_SkillAnimationClip.name) == false)
                {
                    SetState((int)State.JUMPING);
                }
                break;

            default:
                base.AnimationProc(vVelocity);
                break;
        }
    }

    //==============================================================================
    public override void SetState(int nNextState) { // 상태 변경
		
		// Re-entering the current state is a no-op, so clips are not restarted by repeated calls.
		if(m_nCurState == 16) return; // 일시정지 상태
		if(m_nCurState == nNextState) return;
		
		// Taking damage keeps the current state's child meshes visible; every other transition
		// hides them first.
		if(nNextState != (int)State.DAMAGEING) // 데미지 입으면 set하지 않음
		{
			// 현재 나오는 자식 삭제
			SetChildActive(m_nCurState, false);
		}
		
        // 먼지 출력
        if (nNextState == (int)State.TURNING || nNextState == (int)State.RUNNING || // 회전, 뛰기, 뛰기 공격, 일반 스킬
            (GameManager.IsMode(PlayerMode.RUNNING) == true && (nNextState == (int)State.ATTACKING || nNextState == SKILL_STATE)))
        {
            if (!m_oDust.activeSelf)
                m_oDust.SetActive(true);
        }
        else if (m_oDust.activeSelf)
            m_oDust.SetActive(false);
		
		switch(nNextState) { // AI는 각 에니메이션 시간체크
			case (int)State.STANDING:
                m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Loop;
                m_Animation.CrossFade(m_IdleAnimationClip.name);
                // AI timer: the idle pose lasts at least one second.
                m_fAIAniTime = Time.time + 1.0f;
				break;

            case (int)State.ATTACKING: // 공격중 상태는 팔들만 돌림
                // The layer check ensures the mixing transform is added only once. The clip then
                // plays on layer 1 over the arm bone only, leaving the legs running.
                // SetChildActive undoes this when the attack state ends.
                if (m_nType == (int)CharType.Player && m_Animation[m_AttackAnimationClip.name].layer == 0)
                {
                    m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 1;
                }
                m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_AttackAnimationClip.name, 0.15f);
                GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
                break;

            case (int)State.ATTACKING_SKY: // 공격중 상태는 팔들만 돌림
                if (m_Animation[m_AttackAnimationClip.name].layer == 0)
                {
                    m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 1;
                }
                m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);
                break;
					
            case SKILL_STATE: // 일반공격 스킬(이펙트 출력)
                // Player skill follows the mode. Running layers it onto the arms; standing removes
                // the mixing and plays it full body on layer 0. Non-player characters keep
                // whatever layer the clip already has.
                if (m_nType == (int)CharType.Player)
                {
                    if (GameManager.IsMode(PlayerMode.RUNNING) == true && m_Animation[m_SkillAnimationClip.name].layer == 0)
                    {
                        m_Animation[m_SkillAnimationClip.name].AddMixingTransform(m_tMixTransform);
                        m_Animation[m_SkillAnimationClip.name].layer = 1;
                    }
                    else if (GameManager.IsMode(PlayerMode.STANDING) == true && m_Animation[m_SkillAnimationClip.name].layer == 1)
                    {
                        m_Animation[m_SkillAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
                        m_Animation[m_SkillAnimationClip.name].layer = 0;
                    }
                }
                m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation[m_SkillAnimationClip.name].speed = 2.0f;
                m_Animation.CrossFade(m_SkillAnimationClip.name);
                GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
					break;

            case SKYSKILL_STATE: // 공중공격 스킬(이펙트 출력)
                // Wrap mode and speed are set only while the clip is still on layer 0. Nothing in
                // this class restores it to layer 0 except a later player SKILL_STATE in standing
                // mode.
                if (m_Animation[m_SkillAnimationClip.name].layer == 0)
                {
                    m_Animation[m_SkillAnimationClip.name].AddMixingTransform(m_tMixTransform);
                    m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
                    m_Animation[m_SkillAnimationClip.name].speed = 2.0f;
                    m_Animation[m_SkillAnimationClip.name].layer = 1;
                }
                m_Animation.CrossFade(m_SkillAnimationClip.name);
                break;

            case BOSSSKILL_STATE: // 공격 스킬(이펙트 출력)
                m_Animation[m_BossSkillAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_BossSkillAnimationClip.name);
                break;

            case BOSSSUMMON_STATE: // 공격 스킬(이펙트 출력)
                m_Animation[m_BossSummonAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_BossSummonAnimationClip.name);
                break;
				
			// Base states are handed to base.SetState, and m_nPreState and m_nCurState are not
			// updated here.
			default:
				base.SetState(nNextState);
                SetChildActive(nNextState, true);
                return; // return해서 set하지 않음
		}
		
		// 이펙트 출력
		SetChildActive(nNextState, true);
		
		// 이전 상태에 설정
		m_nPreState = m_nCurState;
		m_nCurState = nNextState;
	}

    //==============================================================================
    public override void SetAnimationEnabled(int nState, bool bEnabled) {

        // Enabling records the state directly, bypassing SetState's clip, dust and child-mesh
        // handling.
        if (bEnabled) {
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
                // Sky skill also toggles the jump apex and land clips that run underneath it.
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
	
    //==============================================================================
    private void SetChildActive(int nState, bool bActive) { // 자식 처리

		// Airborne, attack and skill states show the pl060-02/04 pair, and every other state shows
		// the pl060-01/03 pair.
		switch(nState) {
			case (int)State.TURNING:
            case (int)State.FALLING:
            case (int)State.JUMPING:
                transform.FindChild ("pl060-02__B1").gameObject.SetActive(bActive);
                transform.FindChild ("pl060-04__B1").gameObject.SetActive(bActive);
				break;
			
            case (int)State.ATTACKING:
            case (int)State.ATTACKING_SKY:
                // Leaving an attack undoes the arm layering, returning the attack clip to layer 0
                // so the check in SetState re-adds it next time.
                if(!bActive && m_Animation[m_AttackAnimationClip.name].layer == 1)
                {
                    m_Animation[m_AttackAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
				    m_Animation[m_AttackAnimationClip.name].layer = 0;
                }
                transform.FindChild ("pl060-02__B1").gameObject.SetActive(bActive);
                transform.FindChild ("pl060-04__B1").gameObject.SetActive(bActive);
				break;
			
            case SKILL_STATE:
            case SKYSKILL_STATE:
            case BOSSSKILL_STATE:
            case BOSSSUMMON_STATE:
                transform.FindChild ("pl060-02__B1").gameObject.SetActive(bActive);
                transform.FindChild ("pl060-04__B1").gameObject.SetActive(bActive);
                break;
				
			default:
                transform.FindChild ("pl060-01__B1").gameObject.SetActive(bActive);
                transform.FindChild ("pl060-03__B1").gameObject.SetActive(bActive);
					break;
		}
	}

    //==============================================================================
    public bool BossSkill() // 보스 스킬
    {
        // Bullet count grows with m_fNum but is capped at 5. For example, m_fNum 2.4 gives
        // round(3.4)=3, and m_fNum 4.2 gives 5.
        int nCount = (1 + m_fNum) < 5 ? Mathf.RoundToInt(1 + m_fNum) : 5;

        // Fires from BulletPos_1 nudged 0.2 forward, 5 degrees apart, bullet type 25.
        if (!SkillBullet(transform.FindChild("BulletPos_1").position + transform.forward * 0.2f, 5, nCount, 25)) return false;

        return true;
    }

    //==============================================================================
    public bool SkillBullet(Vector3 vPos, int nInt, int nCount, int nBullet) // 스킬 총알 발사
    {
        Vector3 vAngle = Vector3.zero;

        // i값은 Rotation 값
        int nStart = ((nCount % 2 == 1) ? 0 : 2) - (nInt * (nCount >> 1));
        for (int i = 0; i < nCount; ++i)
        {
            // nInt 도씩 차이
            vAngle = transform.rotation.eulerAngles + (Vector3.up * (nStart + (nInt * i)));
            // Stops at the first failed Bullet; bullets already fired in the loop remain. With
            // nCount 0 the loop does not run and the method returns true.
            if (Bullet(vPos, Quaternion.Euler(vAngle), nBullet) == null) return false;
            GameManager.m_sCameraManager.PlayEffSound(m_nBulletSound);
        }

        return true;
    }

    //==============================================================================
    public override bool Skill() { // 일반 스킬 사용

        // Five bullets, 4 degrees apart, type 32, spawned at this character's x and z but at the
        // navigation object's height. base.Skill runs only after all of them are fired.
        if (!SkillBullet(new Vector3 (transform.position.x, GameManager.m_oNavigation.transform.position.y, transform.position.z), 4, 5, 32)) return false;

        return base.Skill();
	}
	
    //==============================================================================
    public void RecvInit(Obj sObj) { // 초기화
		
		// Obj types are 1-based indices into m_sObjInfo.
		ObjInfo sObjInfo = GameManager.m_sObjInfo[sObj.nType - 1];
		
        m_fDis = sObj.nDis;
        m_fNum = sObj.fNum;

        // Only Normal-type entries are kept; any other type destroys this object and skips setup.
        if (sObjInfo.nType != (int)CharType.Normal)
        {
            Destroy(gameObject);
            return;
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder(gameObject.name);
		// The rounded spawn distance is appended to the name. For example, m_fDis 12.6 gives
		// "_13".
		gameObject.name = sb.AppendFormat("_{0}", Mathf.RoundToInt(m_fDis)).ToString();
		
        // 라인 위치로 이동
        if (sObj.nPos != 1)
        {
            // nPos 1 is the centre lane, and each lane is 2.4 units sideways: nPos 0 shifts by
            // -2.4 and nPos 2 by +2.4.
            transform.position += transform.right.normalized * 2.4f * (sObj.nPos - 1);
        }

        // Turns the enemy 180 degrees to face back along the track.
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0, 180, 0));
		
		// 캐릭터 정보 셋팅
		m_nNO = (int)CharType.Normal;
		m_nType = sObjInfo.nType;
		
		// 정보 셋팅
        m_nMaxHP = Mathf.RoundToInt(sObjInfo.fHP * m_fNum);
        m_fAT = sObjInfo.fAT * m_fNum;
        m_fDE = sObjInfo.fDE * m_fNum;
		
		m_nBullet = sObjInfo.nBullet;
		m_fAS = sObjInfo.fAS;
		m_nBulCnt = sObjInfo.nBulCnt;
		
		m_fPercent = sObjInfo.fPercent;
		m_nItem = sObjInfo.nItem;
		
        m_nScore = Mathf.RoundToInt(sObjInfo.nScore * m_fNum);
		
		// Same lane mapping as the position: nPos 1 becomes track 0.
		m_nTrack = (int)sObj.nPos - 1;
		m_nIndex = (int)sObj.nType - 1;
		
        // Stores the facing that AIProc restores before each action.
        m_qAIDir = transform.rotation;

        SetBullet(m_nBullet);
    }

    //==============================================================================
    public void RecvInit(CharInfo sCharInfo)
    {
        Transform tChildTransform = null;
        GameObject oObject = null;
        // Player-only effects are created under the root bone and hidden until needed.
        if ((tChildTransform = transform.FindChild("pl000_null")) != null)
        {
            // 친구 능력 카드 출력
            if (GlobalObj.gameStartInfo.lMemoryCardSlot[(int)GameSlot.FRIEND] != null)
            {
                if ((m_oFriend = Instantiate(GameManager.m_oEffectList[(int)Effect.FRIENDCARD],
                    tChildTransform.position + tChildTransform.up * 0.5f, Quaternion.Euler(Vector3.zero)) as GameObject) != null)
                {
                    m_oFriend.GetComponent<FriendCardEffect>().Init(GlobalObj.gameStartInfo.lMemoryCardSlot[(int)GameSlot.FRIEND]);
                    m_oFriend.transform.parent = tChildTransform;
                    m_oFriend.SetActive(false);
                }
            }

            // 액션 출력
            if ((oObject = Resources.Load("Prefab/Effect/Player/Action", typeof(GameObject)) as GameObject) != null)
            {
                m_oAction = Instantiate(oObject, tChildTransform.position + transform.up * 1.2f - tChildTransform.forward * 0.2f,
                    Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oAction.transform.parent = tChildTransform;
                m_oAction.SetActive(false);
            }

            // 차지 몸
            if ((oObject = Resources.Load("Prefab/Effect/Player/OM_Charge_Body", typeof(GameObject)) as GameObject) != null)
            {
                m_oCharge = Instantiate(oObject, tChildTransform.position + transform.up * 1.2f - tChildTransform.forward * 0.2f,
                    Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oCharge.transform.parent = tChildTransform;
                m_oCharge.SetActive(false);
            }
        }

        // Each charge hand effect is created only if its bone path exists; otherwise its field
        // stays null.
        if ((tChildTransform = transform.FindChild("pl000_null/pl0000/pl0009/pl0011/pl0012/pl0014")) != null)
        {
            // 차지 오른손
            if ((oObject = Resources.Load("Prefab/Effect/Player/EM_Charge_Hand", typeof(GameObject)) as GameObject) != null)
            {
                m_oChargeRHand = Instantiate(oObject, tChildTransform.position + tChildTransform.right * 0, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oChargeRHand.transform.parent = tChildTransform;
                m_oChargeRHand.SetActive(false);
            }
        }

        if ((tChildTransform = transform.FindChild("pl000_null/pl0000/pl0009/pl0015/pl0016/pl0017")) != null)
        {
            // 차지 왼손
            if ((oObject = Resources.Load("Prefab/Effect/Player/EM_Charge_Hand", typeof(GameObject)) as GameObject) != null)
            {
                m_oChargeLHand = Instantiate(oObject, tChildTransform.position - tChildTransform.right * 0, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oChargeLHand.transform.parent = tChildTransform;
                m_oChargeLHand.SetActive(false);
            }
        }

        SetInfo(sCharInfo);
    }

    //==============================================================================
    public override bool RecvDamage(Damage sDamage) { // 상대 데미지
		
		if(sDamage.bDot == false) {
            // Direct hits do nothing during boss skill and summon, while damage-over-time still
            // reaches the base handler.
            if (m_nCurState == BOSSSKILL_STATE || m_nCurState == BOSSSUMMON_STATE) {
				return false;
			}
		}
		
		if(!base.RecvDamage(sDamage)) {
        	return false;
		}
		
        return true;
    }

    //==============================================================================
    public override bool IsJump() {		
		// 공중 스킬 상태이면
        if(m_nCurState == SKYSKILL_STATE) {
			return true;
		}
		return base.IsJump();
	}
	
    //==============================================================================
    public override bool IsAttack() {		
		// 보스 스킬 상태이면
        if(m_nCurState == BOSSSKILL_STATE || m_nCurState == BOSSSUMMON_STATE) {
			return true;
		}
		return base.IsAttack();
	}

    //==============================================================================
    public override void SetChargeEffect(bool bActive) { // 차지 상태 이펙트 셋팅
		base.SetChargeEffect (bActive);

        // A missing right-hand effect also skips the left hand.
        if (m_oChargeRHand == null)
        {
            return;
        }

        if (m_oChargeRHand.activeSelf != bActive)
        {
            m_oChargeRHand.SetActive(bActive);
        }

        if (m_oChargeLHand == null)
        {
            return;
        }

        if (m_oChargeLHand.activeSelf != bActive)
        {
            m_oChargeLHand.SetActive(bActive);
        }
	}

    //==============================================================================
    public override bool SkillKey() { // 스킬 사용 키
        if (!base.SkillKey())
        {
            return false;
        }

        // 스킬 사용 실패하면 나감
        if(Skill() == false) {
			return false;
		}
		
		if(IsJump())
		{
            SetState(SKYSKILL_STATE); // 공중 스킬 애니메이션으로
		}
        else
        {
            SetState(ElecMan.SKILL_STATE);

        }
		return true;
	}

    //==============================================================================
    public override bool AttackKey() { // 공격 키
		if(!base.AttackKey()) {
			return false;
		}
		
		// 공격 실패하면 나감
		if(Attack() == false) {
			return false;
		}
		
        if (IsJump())
        {
            SetState((int)State.ATTACKING_SKY);
        }
        else
        {
            SetState((int)State.ATTACKING);

        }
		return true;
	}

    //==============================================================================
    public override bool JumpKey() { // 점프 키
		
		if(!base.JumpKey()) {
			return false;
		}
		
        // A jump is allowed on the ground, or while running or attacking with no collision flags
        // set. Otherwise the key returns true without jumping.
        if (IsGrounded() || ((m_nCurState == (int)State.RUNNING || m_nCurState == (int)State.ATTACKING) && m_Collision == CollisionFlags.None))
        {
            if (m_sPlayer == null) {
                return false;
            }
			
            if (m_sPlayer.Jump() == false) { // 점프 실패하면 나감
                return false;
            }

            SetState((int)State.JUMPING);
		}
		return true;
	}

    //==============================================================================
    public override bool LeftKey() { // 왼쪽 키
		
		// 조작 가능한지 체크
		if(base.LeftKey() == false) { // 없으면 나감
			return false;
		}
		
		// 컨트롤 가능한지 체크
		if(m_sPlayer == null) { // 드라이버가 없으면
			return false;
		}
		
		// The track index changes only after m_sPlayer accepts the move; the turn animation plays
		// only in standing mode.
		if(m_sPlayer.Left() == false) { // 왼쪽으로 못가면
			return false;
		}
		
        if (GameManager.IsMode(PlayerMode.STANDING))
        {
            SetState((int)State.TURNING);
        }

		--m_nTrack;
		
		return true;
	}

    //==============================================================================
    public override bool RightKey() { // 오른쪽 키
		
		// 조작 가능한지 체크
		if(base.RightKey() == false) { // 없으면 나감
			return false;
		}
		
		// 컨트롤 가능한지 체크
		if(m_sPlayer == null) { // 드라이버가 없으면
			return false;
		}
		
		// Mirror of LeftKey: the track index increases by one after a successful move.
		if(m_sPlayer.Right() == false) { // 오른쪽으로 못가면
			return false;
		}
		
        if (GameManager.IsMode(PlayerMode.STANDING))
        {
            SetState((int)State.TURNING);
        }

		++m_nTrack;
		
		return true;
	}

    //==============================================================================
    public override bool SwapKey() { // 무기 교체 키
		if(base.SwapKey() == false) {
			return false;
		}
		
		if(m_sPlayer == null) { // 드라이버가 없으면
			return false;
		}
		
		// Weapon swap is delegated to m_sPlayer; this class adds no state change.
		if(m_sPlayer.Swap() == false) { // 교체 실패
			return false;
		}
		
		return true;
	}
}
