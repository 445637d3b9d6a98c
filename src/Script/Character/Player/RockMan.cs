/*
 * A player character that adds its own animation, sound, child-mesh visibility and dust-effect
 * handling on top of the Character base. Awake loads the sound ids and applies the chosen
 * material, and Start sets the animation speeds and the ice-volume placement before calling Init.
 * Each Update exits early when the game is paused or stopped or the state is 0, and otherwise
 * drives buffs, rendering and animation. The key handlers first pass through the base class and
 * m_sPlayer, then call SetState. SetState swaps the visible child meshes through SetChildActive
 * and layers the attack clip, which SetChildActive undoes when an attack state is left.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class RockMan : Character
{
    /// <summary>
    /// ACTION_STATE is the one state id defined here; every other constant is an alias for a base
    /// state id.
    /// </summary>
    public const int ACTION_STATE = 17;
    public const int STAND = IDLE_STATE;
    public const int RUN = RUN_STATE;
    public const int LEFT = MOVE_STATE;
    public const int ATTACK = ATTACK_STATE;
    public const int JUMP_LANDATTACK = SKYATTACK_STATE;
    public const int DAMAGE = BACKWARD_STATE;
    public const int DOWN = STANDUP_STATE;
    public const int DEAD = DEAD_STATE;
    /// <summary>
    /// AnimationProc waits for this clip to stop playing before it leaves ACTION_STATE.
    /// </summary>
    public AnimationClip m_ActionAnimationClip;
    public Material[] m_materials;
    /// <summary>
    /// Index into m_materials used by Awake, so it must lie inside that array's bounds.
    /// </summary>
    public int m_curMatIndex;

    /// <summary>
    /// The bone subtree found in Awake; the attack clip is limited to it while mixed on layer 1.
    /// </summary>
    private Transform m_tMixTransform;

    public override void Awake()
    {
        base.Awake();

        if(m_ActionAnimationClip == null)
        {
        }

        if((m_tMixTransform = transform.Find("pl000_null/pl0000/pl0009")) == null)
        {
        }

        // LoadSound returns -1 on failure; the stored ids are later passed to PlayEffSound.
        if((m_nJumpSound = GameManager.LoadSound("Sound/Player/R_Jump")) == -1)
        {
        }

        if((m_nDeadSound = GameManager.LoadSound("Sound/Player/R_Dead")) == -1)
        {
        }

        if((m_nDamageSound = GameManager.LoadSound("Sound/Player/R_Damage")) == -1)
        {
        }

        if((m_nBulletSound = GameManager.LoadSound("Sound/Player/R_Bullet")) == -1)
        {
        }

        if((m_nAttackSound = GameManager.LoadSound("Sound/Player/R_Attack")) == -1)
        {
        }

        // Every skinned mesh under this object gets the same material, after base.Awake has run.
        SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        for(int i = 0; i < meshes.Length; i++)
        {
            meshes[i].material = m_materials[m_curMatIndex];
        }
    }
	// Use this for initialization
	public override void Start ()
    {
        base.Start();
        // These speeds are assigned after base.Start and before Init.
        m_fRunMaxAniSpeed = 1.4f;
        m_fWalkMaxAniSpeed = 1.0f;
        m_fJumpApexAniSpeed = 1.0f;
        m_fJumpLandAniSpeed = 0.4f;

        m_vIcePos.Set(0.0f, 1.4f, 0.0f);
        m_vIceSize.Set(1.2f, 2.0f, 1.2f);
        m_tIceParent = transform.FindChild("pl000_null/pl0000");

        Init();
	}
	
	// Update is called once per frame
	public void Update ()
    {
        if(GameManager.IsPause() || GameManager.IsStop())
        {
            return;
        }

        // In state 0 no per-frame processing happens at all.
        if(m_nCurState == 0)
        {
            return;
        }

        // In states 10 and 11 only the animation advances; buffs and rendering are skipped.
        if(m_nCurState == 10 || m_nCurState == 11)
        {
            AnimationProc(GameManager.m_vVelocity);
            return;
        }

        BuffProc();
        RenderProc();
        AnimationProc(GameManager.m_vVelocity);
	}

    public void LateUpdate()
    {
        if(GameManager.IsPause() || GameManager.IsStop())
        {
            return;
        }
    }

    public override void Init()
    {
        base.Init();

        m_fFallTime = 0.0f;
    }

    public override void AnimationProc(Vector3 vVelocity)
    {
        if(m_Animation == null)
        {
            return;
        }

        switch(m_nCurState)
        {
            // If neither RUNNING nor STANDING mode is active, the character stays in ACTION_STATE
            // once the clip ends.
            case ACTION_STATE:
                if(!m_Animation.IsPlaying(m_ActionAnimationClip.name))
                {
                    if(GameManager.IsMode(PlayerMode.RUNNING))
                    {
                        SetState(RUN);
                    }
                    else
                    if(GameManager.IsMode(PlayerMode.STANDING))
                    {
                        SetState(STAND);
                    }
                }
                break;
            default:
                base.AnimationProc(vVelocity);
                break;
        }
    }

    /// <summary>
    /// Transitions out of DEAD and into the current state are ignored.
    /// </summary>
    public override void SetState(int nNextState)
    {
        if(m_nCurState == DEAD)
        {
            return;
        }

        if(m_nCurState == nNextState)
        {
            return;
        }

        // For any target except 12, the outgoing state's child meshes are hidden first. The
        // incoming ones are shown at the end.
        if(nNextState != 12)
        {
            SetChildActive(m_nCurState, false);
        }

        // Dust shows for LEFT and RUN, and for ATTACK only in RUNNING mode; every other state
        // hides it.
        if( nNextState == LEFT ||
            nNextState == RUN ||
            (GameManager.IsMode(PlayerMode.RUNNING) && (
                nNextState == ATTACK)))
        {
            if(!m_oDust.activeSelf)
            {
                m_oDust.SetActive(true);
            }
        }
        else
        if(m_oDust.activeSelf)
        {
            m_oDust.SetActive(false);
        }

        switch(nNextState)
        {
            case ATTACK:
                // Layer 0 means the clip is not yet mixed, so the mixing transform is added only
                // once. SetChildActive restores layer 0 when the attack state is deactivated.
                if(m_Animation[m_AttackAnimationClip.name].layer == 0)
                {
                    m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 1;
                }
                m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);
                GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
                break;
            // Same clip setup as ATTACK, but without the attack sound.
            case JUMP_LANDATTACK:
                if(m_Animation[m_AttackAnimationClip.name].layer == 0)
                {
                    m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 1;
                }
                m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);
                break;
            case DAMAGE:
                // ClampForever holds the last frame until another state replaces the clip.
                m_Animation[m_BackwardAnimationClip.name].wrapMode = WrapMode.ClampForever;
                m_Animation.CrossFade(m_BackwardAnimationClip.name);
                GameManager.m_sCameraManager.PlayEffSound(m_nDamageSound);
                break;
            case DOWN:
                m_Animation[m_StandUpAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_StandUpAnimationClip.name);
                break;
            case ACTION_STATE:
                m_Animation[m_ActionAnimationClip.name].wrapMode = WrapMode.Once;
                m_Animation.CrossFade(m_ActionAnimationClip.name);
                break;
            // Base-handled states return here, so m_nPreState and m_nCurState are not assigned by
            // this method for them.
            default:
                base.SetState(nNextState);
                SetChildActive(nNextState, true);
                return;
        }
        SetChildActive(nNextState, true);
        m_nPreState = m_nCurState;
        m_nCurState = nNextState;
    }

    /// <summary>
    /// Enabling also makes nState the current state; disabling leaves the state unchanged.
    /// </summary>
    public override void SetAnimationEnabled(int nState, bool bEnabled)
    {
        if(bEnabled)
        {
            m_nPreState = m_nCurState;
            m_nCurState = nState;
        }

        switch(nState)
        {
            case ACTION_STATE:
                m_Animation[m_ActionAnimationClip.name].enabled = bEnabled;
                break;
            default:
                base.SetAnimationEnabled(nState, bEnabled);
                break;
        }
    }

    /// <summary>
    /// Picks which pair of named children to toggle for a state. LEFT, 6 and 7 share one pair, the
    /// attack states share another, and every other state uses a third. For example, ATTACK to
    /// STAND hides 01 and 06, removes the mix, then shows 01 and 03.
    /// </summary>
    private void SetChildActive(int nState, bool bActive)
    {
        switch(nState)
        {
            case LEFT:
            case 6:
            case 7:
                transform.FindChild("pl000-02__B1").gameObject.SetActive(bActive);
                transform.FindChild("pl000-04__B1").gameObject.SetActive(bActive);
                break;
            case ATTACK:
            case JUMP_LANDATTACK:
                // The mix is undone only when deactivating, and only while the clip is still on
                // layer 1.
                if(!bActive && m_Animation[m_AttackAnimationClip.name].layer == 1)
                {
                    m_Animation[m_AttackAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
                    m_Animation[m_AttackAnimationClip.name].layer = 0;
                }
                transform.FindChild("pl000-01__B1").gameObject.SetActive(bActive);
                transform.FindChild("pl000-06__B1").gameObject.SetActive(bActive);
                break;
            default:
                transform.FindChild("pl000-01__B1").gameObject.SetActive(bActive);
                transform.FindChild("pl000-03__B1").gameObject.SetActive(bActive);
                break;
        }
    }

    /// <summary>
    /// Without the BulletPos_1 child, no bullets fire and false is returned.
    /// </summary>
    public override bool Skill()
    {
        Transform tBulletPos = null;
        if((tBulletPos = transform.FindChild("BulletPos_1")) == null)
        {
            return false;
        }

        // The coroutine starts before base.Skill runs, so bullets fire even if base.Skill returns
        // false.
        StartCoroutine(SkillBullet(tBulletPos, 63, 3));
        return base.Skill();
    }

    /// <summary>
    /// Reads tBullet's position for each shot, so the shots follow the character. With nCount 3,
    /// shots go out at about 0, 0.1 and 0.2 seconds, and the loop stops at the first null Bullet.
    /// </summary>
    public IEnumerator SkillBullet(Transform tBullet, int nBullet, int nCount)
    {
        for(int i = 0; i < nCount; i++)
        {
            if(Bullet(tBullet.position, tBullet.rotation, nBullet) == null)
            {
                break;
            }

            GameManager.m_sCameraManager.PlayEffSound(m_nBulletSound);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Builds the effect objects under the pl000_null body, each inactive. The friend effect is
    /// built only when memory-card slot 2 is filled. SetInfo runs even if the body is missing.
    /// </summary>
    public void RecvInit(CharInfo sCharInfo)
    {
        Transform tPlyBody = null;
        GameObject oAsset = null;
        if((tPlyBody = transform.FindChild("pl000_null")) != null)
        {
            if(GlobalObj.gameStartInfo.lMemoryCardSlot[2] != null)
            {
                if((m_oFriend = Instantiate(GameManager.m_oEffectList[9], tPlyBody.position + tPlyBody.up * 0.5f, Quaternion.Euler(Vector3.zero)) as GameObject) != null)
                {
                    m_oFriend.GetComponent<FriendCardEffect>().Init(GlobalObj.gameStartInfo.lMemoryCardSlot[2]);
                    m_oFriend.transform.parent = tPlyBody;
                    m_oFriend.SetActive(false);
                }
            }

            if((oAsset = Resources.Load("Prefab/Effect/Player/Action", typeof(GameObject)) as GameObject) != null)
            {
                // Placed 1.2 units up and 0.2 units behind the body's position.
                m_oAction = Instantiate(oAsset, tPlyBody.position + tPlyBody.up * 1.2f - tPlyBody.forward * 0.2f, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oAction.transform.parent = tPlyBody;
                m_oAction.SetActive(false);
            }

            if((oAsset = Resources.Load("Prefab/Effect/Player/RM_Charge_Body", typeof(GameObject)) as GameObject) != null)
            {
                m_oCharge = Instantiate(oAsset, tPlyBody.position + tPlyBody.up * 1.2f - tPlyBody.forward * 0.2f, Quaternion.Euler(Vector3.zero)) as GameObject;
                m_oCharge.transform.parent = tPlyBody;
                m_oCharge.SetActive(false);
            }
        }

        SetInfo(sCharInfo);
    }

    public override void SetChargeEffect(bool bActive)
    {
        base.SetChargeEffect(bActive);
    }

    /// <summary>
    /// Fires only after both the base gate and Skill succeed. It picks the airborne attack state
    /// while jumping and ATTACK otherwise.
    /// </summary>
    public override bool SkillKey()
    {
        if(!base.SkillKey())
        {
            return false;
        }

        if(!Skill())
        {
            return false;
        }

        if(IsJump())
        {
            SetState(JUMP_LANDATTACK);
        }
        else
        {
            SetState(ATTACK);
        }

        return true;
    }

    public override bool AttackKey()
    {
        if(!base.AttackKey())
        {
            return false;
        }

        if(!Attack())
        {
            return false;
        }

        if(IsJump())
        {
            SetState(JUMP_LANDATTACK);
        }
        else
        {
            SetState(ATTACK);
        }

        return true;
    }

    public override bool JumpKey()
    {
        if(!base.JumpKey())
        {
            return false;
        }

        // A jump is allowed when grounded, or in RUN or ATTACK with m_Collision at 0. If neither
        // holds, it returns true without jumping.
        if(IsGrounded() || ((m_nCurState == RUN || m_nCurState == ATTACK) && m_Collision == 0))
        {
            if(m_sPlayer == null || !m_sPlayer.Jump())
            {
                return false;
            }
            SetState(6);
        }

        return true;
    }

    public override bool LeftKey()
    {
        if(!base.LeftKey())
        {
            return false;
        }

        // A refused move by m_sPlayer returns false before the state or track changes.
        if(m_sPlayer == null || !m_sPlayer.Left())
        {
            return false;
        }

        // LEFT serves as the sidestep state for both directions, and it is set only in STANDING
        // mode.
        if(GameManager.IsMode(PlayerMode.STANDING))
        {
            SetState(LEFT);
        }

        // m_nTrack goes down on each accepted left move and up on each accepted right move.
        m_nTrack--;

        return true;
    }

    public override bool RightKey()
    {
        if(!base.RightKey())
        {
            return false;
        }

        if(m_sPlayer == null || !m_sPlayer.Right())
        {
            return false;
        }

        if(GameManager.IsMode(PlayerMode.STANDING))
        {
            SetState(LEFT);
        }

        m_nTrack++;

        return true;
    }

    /// <summary>
    /// No state change follows a swap; only the base gate and m_sPlayer.Swap decide the result.
    /// </summary>
    public override bool SwapKey()
    {
        if(!base.SwapKey())
        {
            return false;
        }

        if(m_sPlayer == null || !m_sPlayer.Swap())
        {
            return false;
        }

        return true;
    }
}
