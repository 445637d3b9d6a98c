/*
 * FireMan is a Character used both as a key-driven player and as an AI-driven boss that jumps,
 * changes lanes, attacks, drops fire bullets and summons. Each frame, Update runs nothing while
 * the game is paused or stopped or the character is dead. An object whose m_nType is 6 runs only
 * buffs, rendering and animation, and its animation is driven by GameManager.m_vVelocity. Any
 * other type runs AIProc, BuffProc, MoveProc and RenderProc in that order. SetState maps each
 * state to an animation clip, and for attacks and skills it blends the clip on layer 1 through the
 * m_tMixTransform bone. RecvInit(Obj) sets up an enemy from table data, while RecvInit(CharInfo)
 * builds the effect objects a player needs.
 */
using UnityEngine;
using System.Linq;
using System;

/*
    Fire Man Class
    Inherit from Character Class
    Define FireMan Player's Method
*/
public class FireMan : Character 
{
    // When Player Cast Active Skill.
    public const int SKILL_STATE = 17;
    // When Player cast Skill in Air.
    public const int SKYSKILL_STATE = 18;
    // When Boss Cast Skill.
    public const int BOSSSKILL_STATE = 19;
    // When Boss Summon Enemy
    public const int BOSSSUMMON_STATE = 20;
    // Character's States under FireMan's Names.
    public const int STAND_STATE = IDLE_STATE;
    /// <summary>
    /// These aliases share the Character state values, so SetState(STAND_STATE) is the same call as
    /// SetState(IDLE_STATE), and a switch may use only one name for each value.
    /// </summary>
    public const int SIDE_STATE = MOVE_STATE;
    public const int JUMP_STATE = JUMPAPEX_STATE;
    public const int STAND_ATTACK_STATE = ATTACK_STATE;
    public const int HURT_STATE = STOP_STATE;
    public const int JUMP_ATTACK_STATE = SKYATTACK_STATE;
    public const int GAMLET_STATE = DEAD_STATE;

    // Animation of Active Skill.
    public AnimationClip m_SkillAnimationClip;
    // Animation of Boss Skill.
    public AnimationClip m_BossSkillAnimationClip;
    // Animation of Boss Summon
    public AnimationClip m_BossSummonAnimationClip;

    // BoneName for Animation Blend
    Transform m_tMixTransform;

    
	/// <summary>
	/// These charge effects stay null until RecvInit(CharInfo) creates them under the model's
	/// bones. SetChargeEffect checks them in the order declared here.
	/// </summary>
	GameObject m_oChargeHead;
    GameObject m_oChargeRHand;
    GameObject m_oChargeLHand;
    /*
        Awake is called when the script instance is being loaded.
    */
    public override void Awake()
	{
        // The base setup runs first, so any sound handles it assigns are replaced by the loads
        // below.
        base.Awake();

        // This bone is the mixing transform that SetState adds to the attack and skill clips when
        // it moves them to layer 1.
        m_tMixTransform = transform.Find("pl000_null/pl0000/pl0009");

        m_nJumpSound = GameManager.LoadSound("Sound/Player/CFIT_Jump");

        m_nDeadSound = GameManager.LoadSound("Sound/Player/CF_Dead");

        m_nDamageSound = GameManager.LoadSound("Sound/Player/CF_Damage");

        m_nBulletSound = GameManager.LoadSound("Sound/Player/FT_Bullet");

        m_nAttackSound = GameManager.LoadSound("Sound/Player/CFIT_Attack");

        // The charge effects start empty. If RecvInit(CharInfo) is never called, SetChargeEffect
        // returns before touching any of them.
        m_oChargeHead = null;
        m_oChargeRHand = null;
        m_oChargeLHand = null;
    }

    /*
        Start is called just before any of the 
        Update methods is called the first time.
    */
    public override void Start () 
    {
        base.Start();

        // Set Animation Speed
        m_fRunMaxAniSpeed = 1.4f;
        m_fWalkMaxAniSpeed = 1.0f;
        m_fJumpApexAniSpeed = 1.0f;
        m_fJumpLandAniSpeed = 0.4f;

        // The ice effect's offset and size are written into the existing vectors, relative to
        // m_tIceParent found below.
        m_vIcePos.Set(0.0f, 1.4f, 0.0f);
        m_vIceSize.Set(1.2f, 2.0f, 1.2f);
        m_tIceParent = transform.FindChild("pl000_null/pl0000");

        // Init runs after the base Start and after the speeds above are set. It calls base.Init
        // and then clears m_fFallTime.
        Init();
    }

    /*
        Update is called every frame, if the 
        MonoBehaviour is enabled.
    */
    public void Update() 
    {
		// Pause and stop freeze everything, animation included, until the game resumes.
		if(GameManager.IsPause() || GameManager.IsStop())
			return;

        // Once dead, the object receives no AI, buff, movement or render updates.
        if(m_nCurState == GAMLET_STATE)
            return;

        // Type 6 skips AIProc and MoveProc, and AnimationProc is called directly with the global
        // velocity rather than a velocity of its own.
        if( m_nType == 6 ){
            BuffProc();
            RenderProc();
            AnimationProc(GameManager.m_vVelocity);
            return;
        }

        // AI runs first so that the state it chooses this frame is the one that buffs, movement
        // and rendering then act on.
        AIProc();

        BuffProc();

        MoveProc();

        RenderProc();
    }

    /*
        Init Object.
    */
    public override void Init()
    {
        base.Init();

        m_fFallTime = 0.0f;
    }

    /*
        Virtual AI Updata Method.
        Make Player Move
    */
    public override bool AIProc()
    {
        // The base AIProc can veto the whole decision; FireMan then picks nothing this frame.
        if( !base.AIProc() )
            return false;

        // A boss skill or summon holds the AI until its clip ends, returning false each frame.
        // After that the state goes back to STAND_STATE and a new action is chosen in the same
        // call.
        switch(m_nCurState)
        {
            case BOSSSKILL_STATE :
			    if(m_Animation.IsPlaying(m_BossSkillAnimationClip.name))
					return false;
                SetState(STAND_STATE);
                break;

            case BOSSSUMMON_STATE :
                if(m_Animation.IsPlaying(m_BossSummonAnimationClip.name))
					return false;
                SetState(STAND_STATE);
                break;
        }

        // While an AI move vector is pending, the character just runs and no new action is rolled.
        if( m_vAIMove != Vector3.zero ){
            SetState(RUN_STATE);
            return false;
        }

        int nAIAction = 0;
        // nRand is 0 to 9. With m_fNum 1 the divisor is 3, so 6 of the 10 values (1, 2, 4, 5, 7,
        // 8) take the first branch. With m_fNum 0 the divisor is 2 and only 5 values do, so a
        // larger m_fNum makes the aggressive branches more likely.
        int nRand = UnityEngine.Random.Range(0, 10);
        if( nRand % (2 + Mathf.RoundToInt(m_fNum)) > 0 )
        {
            // On the same track as GameManager.m_sCharacter, an even nRand with the bullet timer
            // ready gives action 4 or 5, the boss skill or an attack. Otherwise it gives action 1
            // or 2, a jump or a lane change.
            if( m_nTrack == GameManager.m_sCharacter.GetTrack() )
            {
                if( nRand % 2 == 0 && m_fBulTime <= Time.time )
                    nAIAction = UnityEngine.Random.Range(4, 6);
                else
                    nAIAction = UnityEngine.Random.Range(1, 3);
            }
            else 
            {
                // On another track, nRand of 0, 4 or 8, no summon active and a ready timer give
                // actions 3 to 5. Otherwise it picks idle, jump or lane change.
                if( nRand % 4 == 0 && !GameManager.m_bSummon && m_fBulTime <= Time.time )
                    nAIAction = UnityEngine.Random.Range(3, 6);
                else
                    nAIAction = UnityEngine.Random.Range(0, 3);
            }
        }
        else
        {
            // In the rarer branch, an even nRand with no summon and a ready timer gives actions 1
            // to 4. Otherwise it always changes lane.
            if( nRand % 2 == 0 && !GameManager.m_bSummon && m_fBulTime <= Time.time )
                nAIAction = UnityEngine.Random.Range(1, 5);
            else
                nAIAction = 2;
        }

        // Actions: 0 idle, 1 jump, 2 lane change, 3 summon, 4 boss skill, 5 attack. All except the
        // lane change first turn back to m_qAIDir.
        switch(nAIAction)
        {
            case 0 :
                transform.rotation = m_qAIDir;
                SetState(IDLE_STATE);
                break;

            case 1 :
                transform.rotation = m_qAIDir;
                // The upward speed is sqrt(2 * h * g) with h = 0.05, which rises to a height of
                // 0.05 under GameManager.m_fGravity. With g = 9.8, for example, it is about 0.99.
                m_vAIVer = Vector3.up * Mathf.Sqrt(2.0f * 0.05f * GameManager.m_fGravity);
                SetState(JUMP_STATE);
                break;

            case 2 :
                int nLaneMove = 0;
                nRand = UnityEngine.Random.Range(0, 10);
                // Using the same odds as above, the move either heads for the player's track or is
                // a random jump of up to two track-widths either way, -2T to 2T with T =
                // GameManager.m_nTrack.
                if( nRand % (2 + Mathf.RoundToInt(m_fNum)) > 0 )
                    nLaneMove = GameManager.m_sPlayer.GetTrack() - m_nTrack;
                else
                    nLaneMove = UnityEngine.Random.Range(GameManager.m_nTrack * -2, GameManager.m_nTrack * 2 + 1);

                // The target is clamped to the lanes -T..T. For example, with T = 1, track 0 and a
                // move of 2, the move becomes 1.
                if( m_nTrack + nLaneMove < -GameManager.m_nTrack )
                    nLaneMove = -GameManager.m_nTrack - m_nTrack;
                else if( m_nTrack + nLaneMove > GameManager.m_nTrack )
                    nLaneMove = GameManager.m_nTrack - m_nTrack;

                // A zero move is forced to be non-zero. From the left edge it moves 1..2T to the
                // right, from the right edge it moves the same amount to the left, and elsewhere
                // it moves one lane either way, so the target always stays within -T..T.
                if( nLaneMove == 0 )
                {
                    if( m_nTrack == -GameManager.m_nTrack )
                        nLaneMove = UnityEngine.Random.Range(1, GameManager.m_nTrack * 2 + 1);
                    else if( m_nTrack == GameManager.m_nTrack )
                        nLaneMove = UnityEngine.Random.Range(GameManager.m_nTrack * -2, 0);
                    else
                        nLaneMove = UnityEngine.Random.Range(0, 2) == 0 ? 1 : -1;
                }

                SetSideMove(nLaneMove);
                break;

            case 3 :
                transform.rotation = m_qAIDir;
                SetState(BOSSSUMMON_STATE);
                break;

            case 4 :
                transform.rotation = m_qAIDir;
                SetState(BOSSSKILL_STATE);
                break;

            case 5 :
                transform.rotation = m_qAIDir;
                // If the attack cannot be made, the state is left unchanged and the frame reports
                // no action.
                if( !Attack() )
                    return false;
                SetState(STAND_ATTACK_STATE);
                break;
        }

        return true;
    }

    /*
        Animatin Method.
        Play Animation Base-On State
    */
    public override void AnimationProc(Vector3 vVelocity)
    {
		// Without an Animation component nothing is animated, and skill states never time out.
		if(m_Animation == null)
			return;

        switch(m_nCurState)
        {
            // When the skill clip ends, the state goes to run or idle to match the player mode. In
            // any other mode it stays in SKILL_STATE.
            case SKILL_STATE :
				if(!m_Animation.IsPlaying(m_SkillAnimationClip.name))
                {
                    if(GameManager.IsMode(PlayerMode.RUNNING))
					    SetState(RUN_STATE);
                    else if(GameManager.IsMode(PlayerMode.STANDING))
					    SetState(IDLE_STATE);
                }

                break;

            // An aerial skill returns to the jump apex state when its clip ends.
            case SKYSKILL_STATE :
                if(!m_Animation.IsPlaying(m_SkillAnimationClip.name))
                    SetState(JUMP_STATE);
                break;

            default :
                base.AnimationProc(vVelocity);
                break;
        }
    }

    /*
        Playe Animaation.
    */
    public override void SetState(int nNextState)
    {
     	// A dead character cannot change state. A request for the current state is ignored, so
     	// repeating an attack does not restart its clip.
     	if(m_nCurState == GAMLET_STATE)
			return;

		if(m_nCurState == nNextState)
			return;

        // Animation Blend Remove
        if((nNextState != HURT_STATE))
        {
            // On leaving an attack state, the attack clip goes back to layer 0 without the mixing
            // bone. A switch into HURT_STATE keeps the blend as it is.
            switch(m_nCurState)
            {
                case STAND_ATTACK_STATE :
                case JUMP_ATTACK_STATE :
                    if(m_Animation[m_AttackAnimationClip.name].layer == 1)
                    {
                        m_Animation[m_AttackAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
                        m_Animation[m_AttackAnimationClip.name].layer = 0;
                    }
                    break;
            }
        }

        // Dust shows while side-stepping or running, and also for a standing attack or skill while
        // the player mode is RUNNING. It is hidden for every other state.
        if((nNextState == SIDE_STATE) || (nNextState == RUN_STATE) || ((GameManager.IsMode(PlayerMode.RUNNING)) && ((nNextState == STAND_ATTACK_STATE) || (nNextState == SKILL_STATE))))
        {
            if(!m_oDust.activeSelf)
                m_oDust.SetActive(true);
        }
        else
        {
            if(m_oDust.activeSelf)
                m_oDust.SetActive(false);
        }

        switch(nNextState)
        {
			// The idle clip loops, and m_fAIAniTime is set one second ahead.
			case IDLE_STATE :
				m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Loop;
				m_Animation.CrossFade(m_IdleAnimationClip.name);
				m_fAIAniTime = Time.time + 1.0f;
				break;

            case STAND_ATTACK_STATE :
                // On layer 1 with a mixing transform, the attack plays only on m_tMixTransform and
                // its children over the layer-0 animation. The layer test keeps the bone from
                // being added twice.
                if(m_Animation[m_AttackAnimationClip.name].layer == 0)
                {
                    m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 1;
                }

				m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);
                // Only the standing attack plays the attack sound; the jump attack is silent.
                GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
				break;

            case JUMP_ATTACK_STATE :
                if(m_Animation[m_AttackAnimationClip.name].layer == 0)
                {
                    m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 1;
                }

				m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);
				break;

            case SKILL_STATE :
                // The skill clip is blended only for type 6: it is added on layer 1 while running
                // and taken off while standing. Other types play it on whatever layer it has.
                if( m_nType == 6 )
                {
                    if(GameManager.IsMode(PlayerMode.RUNNING) && m_Animation[m_SkillAnimationClip.name].layer == 0){
                        m_Animation[m_SkillAnimationClip.name].AddMixingTransform(m_tMixTransform);
                        m_Animation[m_SkillAnimationClip.name].layer = 1;
                    }
                    else if(GameManager.IsMode(PlayerMode.STANDING) && m_Animation[m_SkillAnimationClip.name].layer == 1){
                        m_Animation[m_SkillAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
                        m_Animation[m_SkillAnimationClip.name].layer = 0;
                    }
                }

				m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_SkillAnimationClip.name);
                GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
				break;

            case SKYSKILL_STATE :
                // Here the wrap mode is set only when the clip first moves to layer 1, and later
                // sky skills reuse it.
                if(m_Animation[m_SkillAnimationClip.name].layer == 0)
                {
                    m_Animation[m_SkillAnimationClip.name].AddMixingTransform(m_tMixTransform);
				    m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
                    m_Animation[m_SkillAnimationClip.name].layer = 1;
                }

				m_Animation.CrossFade(m_SkillAnimationClip.name);
                break;

            case BOSSSKILL_STATE :
				m_Animation[m_BossSkillAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_BossSkillAnimationClip.name);
				break;

            case BOSSSUMMON_STATE :
				m_Animation[m_BossSummonAnimationClip.name].wrapMode = WrapMode.Once;
				m_Animation.CrossFade(m_BossSummonAnimationClip.name);
				break;

            default :
                // For every other state the base class plays the animation and records the state,
                // so this method returns before the bookkeeping below.
                base.SetState(nNextState);
                return;
        }

        // Only the states handled in this switch reach this point to store the previous state.
        m_nPreState = m_nCurState;
        m_nCurState = nNextState;
    }

    /*
        Set Animation is Interruptible.
    */
    public override void SetAnimationEnabled(int nState, bool bEnabled)
    {
        // Enabling writes the state directly, without SetState's dead check, crossfade or dust
        // handling. Disabling leaves the state as it is and only stops the clips.
        if(bEnabled)
        {
            m_nPreState = m_nCurState;
            m_nCurState = nState;
        }

        switch(nState)
        {
            case SKILL_STATE :
                m_Animation[m_SkillAnimationClip.name].enabled = bEnabled;
                break;

            // The aerial skill also toggles the jump apex and landing clips it plays alongside.
            case SKYSKILL_STATE :
                m_Animation[m_SkillAnimationClip.name].enabled = bEnabled;
                m_Animation[m_JumpApexAnimationClip.name].enabled = bEnabled;
                m_Animation[m_JumpLandAnimationClip.name].enabled = bEnabled;
                break;

            case BOSSSKILL_STATE :
                m_Animation[m_BossSkillAnimationClip.name].enabled = bEnabled;
                break;

            case BOSSSUMMON_STATE :
                m_Animation[m_BossSummonAnimationClip.name].enabled = bEnabled;
                break;

            default :
                base.SetAnimationEnabled(nState, bEnabled);
                break;
        }
    }

    /*
        Drop Fire Bullets from above, up to 5.
        It's Boss Method
    */
    public bool BossSkill()
    {
		// The bullet count is round(2 + m_fNum), capped at 5. With m_fNum 1.6 it is 4; with m_fNum
		// 3 the test 5 < 5 fails and it is 5. Bullet type 23 falls 30 units ahead.
		int nCount = 2.0f + m_fNum < 5 ? Mathf.RoundToInt(2.0f + m_fNum) : 5;
        if( !BossSkillBullet(30.0f, nCount, 23) )
            return false;

        return true;
    }

    /*
        Drop nCount Bullet fForward ahead, on random lanes.
    */
    public bool BossSkillBullet(float fForward, int nCount, int nBullet)
    {
        // nRand starts at -3, so the first lane is drawn from -2 up. Each later draw starts above
        // the last one, so lanes increase and never repeat. The exclusive upper bound T - nCount +
        // i + 2 leaves room for the bullets still to come, and the last one is at most T.
        Vector3 vBulletPos = Vector3.zero;
        int nRand = -3;
        for(int i = 0 ; i < nCount ; ++i)
        {
            nRand = UnityEngine.Random.Range(nRand + 1, GameManager.m_nTrack - nCount + i + 2);
            // The height is 20 plus 5 or 10. The enemy is turned 180 degrees in RecvInit, so
            // m_nTrack - nRand along its right axis is the 2.4-unit lane offset in the original
            // lane direction.
            vBulletPos = transform.position + transform.forward * fForward + transform.right * (2.4f * (m_nTrack - nRand)) + transform.up * (20.0f + 5.0f * UnityEngine.Random.Range(1, 3));
            // The drop stops at the first bullet that fails, and bullets already created stay in
            // play.
            if(Bullet(vBulletPos, transform.rotation, nBullet) == null)
                return false;
        }

        return true;
    }

    /*
        Fire Man Active Skill Method.
        Create nBullet and fire it.
    */
    public override bool Skill()
    {
		// Bullet 30 spawns half a unit above the camera manager's position, and base.Skill runs
		// only if it was created.
		if(Bullet(GameManager.m_oCameraManager.transform.position + transform.up * 0.5f, transform.rotation, 30) == null)
			return false;

        return base.Skill();
    }

	// Init by Data
	public void RecvInit(Obj sObj)
	{	
        // sObj.nType is 1-based in the table. An entry whose nType is not 5 destroys this object
        // and skips the rest of the setup.
        ObjInfo sInfo = GameManager.m_sObjInfo[sObj.nType - 1];
		m_fDis = sObj.nDis;
		m_fNum = sObj.fNum;

        if( sInfo.nType != 5 )
        {
			Destroy(gameObject);
            return;
        }

		// The rounded distance is added to the object's name.
		gameObject.name += "_" + Mathf.RoundToInt(m_fDis);

        // nPos 1 is the middle lane. nPos 0 shifts 2.4 units left and nPos 2 shifts 2.4 units
        // right, matching m_nTrack = nPos - 1 below.
        if( sObj.nPos != 1 )
            transform.position += transform.right.normalized * 2.4f * (sObj.nPos - 1);
        
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0,180,0));

        m_nNO = 4;
        m_nType = sInfo.nType;
        // HP, attack, defence and score scale with m_fNum, so fHP 100 with fNum 1.5 gives 150 HP;
        // the other stats are copied unscaled.
        m_nMaxHP = Mathf.RoundToInt(sInfo.fHP * m_fNum);
        m_fAT = sInfo.fAT * m_fNum;    
        m_fDE = sInfo.fDE * m_fNum;
        m_nBullet = sInfo.nBullet;
        m_fAS = sInfo.fAS;
        m_nBulCnt = sInfo.nBulCnt;
        m_fPercent = sInfo.fPercent;
        m_nItem = sInfo.nItem;

        m_nScore = Mathf.RoundToInt(sInfo.nScore * m_fNum);
        m_nTrack = sObj.nPos - 1;
        m_nIndex = sObj.nType - 1;
        // The turned rotation is stored, and AIProc snaps back to it before most actions.
        m_qAIDir = transform.rotation;

        SetBullet(m_nBullet);
	}

    /// <summary>
    /// Builds the player-side effects, each only if its bone and prefab are found, and each left
    /// inactive until needed. SetInfo applies the character data last.
    /// </summary>
    public void RecvInit(CharInfo sCharInfo)
    {
        Transform tParent = null;
        GameObject oPrefab = null;

        if((tParent = transform.FindChild("pl000_null")) != null)
        {
            // The friend effect is made only when memory card slot 2 holds a card, and it is
            // initialised with that card.
            if(GlobalObj.gameStartInfo.lMemoryCardSlot[2] != null)
            {
                if((m_oFriend = Instantiate(GameManager.m_oEffectList[9], tParent.position + tParent.up * 0.5f, Quaternion.Euler(Vector3.zero)) as GameObject) != null)
                {
                    m_oFriend.GetComponent<FriendCardEffect>().Init(GlobalObj.gameStartInfo.lMemoryCardSlot[2]);
                    m_oFriend.transform.parent = tParent;
                    m_oFriend.SetActive(false);
                }
            }

            if((oPrefab = Resources.Load("Prefab/Effect/Player/Action", typeof(GameObject)) as GameObject) != null)
            {
                m_oAction = Instantiate(oPrefab, tParent.position + transform.up * 1.2f - tParent.forward * 0.2f, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oAction.transform.parent = tParent;
                m_oAction.SetActive(false);
            }

            if((oPrefab = Resources.Load("Prefab/Effect/Player/OM_Charge_Body", typeof(GameObject)) as GameObject) != null)
            {
                m_oCharge = Instantiate(oPrefab, tParent.position + transform.up * 1.2f - tParent.forward * 0.2f, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oCharge.transform.parent = tParent;
                m_oCharge.SetActive(false);
            }
        }

        // The same fire prefab is placed on three bones, each with its own rotation, and stored as
        // m_oChargeHead, m_oChargeRHand and m_oChargeLHand.
        if((tParent = transform.FindChild("pl000_null/pl0000/pl0009/pl0010/null2")) != null)
        {
            if((oPrefab = Resources.Load("Prefab/Effect/Player/FM_Charge_Fire", typeof(GameObject)) as GameObject) != null)
            {
                m_oChargeHead = Instantiate(oPrefab, tParent.position + tParent.right * 0.0f, Quaternion.Euler(new Vector3(-90,0,0))) as GameObject;
                m_oChargeHead.transform.parent = tParent;
                m_oChargeHead.SetActive(false);
            }
        }

        if((tParent = transform.FindChild("pl000_null/pl0000/pl0009/pl0011/pl0012/pl0013")) != null)
        {
            if((oPrefab = Resources.Load("Prefab/Effect/Player/FM_Charge_Fire", typeof(GameObject)) as GameObject) != null)
            {
                m_oChargeRHand = Instantiate(oPrefab, tParent.position + tParent.right * 0.0f, Quaternion.Euler(new Vector3(0,90,0))) as GameObject;
                m_oChargeRHand.transform.parent = tParent;
                m_oChargeRHand.SetActive(false);
            }
        }

        if((tParent = transform.FindChild("pl000_null/pl0000/pl0009/pl0015/pl0016/pl0018")) != null)
        {
            if((oPrefab = Resources.Load("Prefab/Effect/Player/FM_Charge_Fire", typeof(GameObject)) as GameObject) != null)
            {
                m_oChargeLHand = Instantiate(oPrefab, tParent.position - tParent.right * 0.0f, Quaternion.Euler(new Vector3(0,-90,0))) as GameObject;
                m_oChargeLHand.transform.parent = tParent;
                m_oChargeLHand.SetActive(false);
            }
        }

        SetInfo(sCharInfo);
    }

    /*
        Player Method.
        When Take a Damaage.
    */
	public override bool RecvDamage(Damage sDamage)
	{
        // Boss skills and summons ignore all damage except damage over time, and return false.
        if(!sDamage.bDot)
            if((m_nCurState == BOSSSKILL_STATE) || (m_nCurState == BOSSSUMMON_STATE))
                return false;

        if(!base.RecvDamage(sDamage))
            return false;

        return true;
    }

    /*
        Enemy Method.
        Send is Jumping to SummonMaker.
    */
	public override bool IsJump()
	{
        // An aerial skill counts as a jump, so a skill or attack keyed during it picks the aerial
        // state.
        if(m_nCurState == SKYSKILL_STATE)
            return true;

        return base.IsJump();
	}

    /*
        Enemy Method.
        Send is Attacking to SummonMaker.
    */
    public override bool IsAttack()
    {
        // A boss skill or summon reports as an attack.
        if((m_nCurState == BOSSSKILL_STATE) || (m_nCurState == BOSSSUMMON_STATE))
            return true;

        return base.IsAttack();
    }

    /// <summary>
    /// Toggles the head, right-hand and left-hand charge effects in that order, stopping at the
    /// first one that is null. The activeSelf checks avoid calling SetActive when nothing changes.
    /// </summary>
    public override void SetChargeEffect(bool bActive)
    {
        base.SetChargeEffect(bActive);

        if(m_oChargeHead == null)
            return;

        if(m_oChargeHead.activeSelf != bActive)
            m_oChargeHead.SetActive(bActive);

        if(m_oChargeRHand == null)
            return;

        if(m_oChargeRHand.activeSelf != bActive)
            m_oChargeRHand.SetActive(bActive);

        if(m_oChargeLHand == null)
            return;

        if(m_oChargeLHand.activeSelf != bActive)
            m_oChargeLHand.SetActive(bActive);
    }

    /// <summary>
    /// A skill fires only after the base check passes and Skill creates its bullet. The state then
    /// depends on whether the character is in the air.
    /// </summary>
    public override bool SkillKey()
    {
        if(!base.SkillKey())
            return false;

        if(!Skill())
            return false;

        if(IsJump())
            SetState(SKYSKILL_STATE);
        else
            SetState(SKILL_STATE);

        return true;
    }

    /// <summary>
    /// Like SkillKey, a failed Attack leaves the state unchanged.
    /// </summary>
    public override bool AttackKey()
    {
        if(!base.AttackKey())
            return false;

        if(!Attack())
            return false;

        if(IsJump())
            SetState(JUMP_ATTACK_STATE);
        else
            SetState(STAND_ATTACK_STATE);

        return true;
    }

	public override bool JumpKey()
	{
        if(!base.JumpKey())
            return false;

        // A jump starts from the ground, or from running or a standing attack when the last move
        // reported no collision. Otherwise the method still returns true without jumping.
        if(IsGrounded() || ((((m_nCurState == RUN_STATE) || (m_nCurState == STAND_ATTACK_STATE)) && (m_Collision == CollisionFlags.None))))
        {
			if(!m_sPlayer || !m_sPlayer.Jump())
				return false;

            SetState(JUMP_STATE);
        }
		
		return true;
	}

	/// <summary>
	/// The track count changes only after m_sPlayer accepts the move. The side-step animation plays
	/// only in STANDING mode.
	/// </summary>
	public override bool LeftKey() 
	{
        if(!base.LeftKey())
            return false;

		if(!m_sPlayer || !m_sPlayer.Left())
			return false;

		if(GameManager.IsMode(PlayerMode.STANDING))
			SetState(SIDE_STATE);

		--m_nTrack;

		return true;
	}
	
	/// <summary>
	/// Mirrors LeftKey, raising m_nTrack by one.
	/// </summary>
	public override bool RightKey() 
	{
        if(!base.RightKey())
            return false;

		if(!m_sPlayer || !m_sPlayer.Right())
			return false;

		if(GameManager.IsMode(PlayerMode.STANDING))
			SetState(SIDE_STATE);

		++m_nTrack;

        return true;
	}

	/// <summary>
	/// Succeeds only when both the base check and m_sPlayer.Swap pass.
	/// </summary>
	public override bool SwapKey()
	{
        if(!base.SwapKey())
            return false;

		if(!m_sPlayer || !m_sPlayer.Swap())
			return false;

        return true;
	}
}
