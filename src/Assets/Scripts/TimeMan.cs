using UnityEngine;
using System.Collections;
using System.Text;

public class TimeMan : Character
{
	public AnimationClip m_SkillAnimationClip;						// 스킬모션 애니메이션 클립
	public AnimationClip m_BossSkillAnimationClip;					// 보스 스킬모션 애니메이션 클립
	public AnimationClip m_BossSummonAnimationClip;					// 보스 소환모션 애니메이션 클립

	public const int SKILL_STATE = 17;								// 스킬 상태
	public const int SKYSKILL_STATE = 18;							// 공중 스킬 상태
	public const int BOSSSKILL_STATE = 19;							// 보스 스킬 상태
	public const int BOSSSUMMON_STATE = 20;							// 보스 소환 상태

	private Transform m_tMixTransform;								// Mix 트랜스폼
	private GameObject m_oChargeHead;								// 충전 이펙트(머리)

	public TimeMan()
	{

	}

	public override void Awake()
	{
		base.Awake();

		// 믹스 트랜스폼 컴포넌트
		m_tMixTransform = transform.Find("pl070_null/pl0000/pl0005");

		// 점프 사운드
		m_nJumpSound = GameManager.LoadSound("Sound/Player/CFIT_Jump");

		// 사망 사운드
		m_nDeadSound = GameManager.LoadSound("Sound/Player/IT_Dead");

		// 피격 사운드
		m_nDamageSound = GameManager.LoadSound("Sound/Player/T_Damage");

		// 총알 사운드
		m_nBulletSound = GameManager.LoadSound("Sound/Player/FT_Bullet");

		// 공격 사운드
		m_nAttackSound = GameManager.LoadSound("Sound/Player/CFIT_Attack");
		
		// Stays null if RecvInit(CharInfo) does not find the head bone, and SetChargeEffect then
		// skips it.
		m_oChargeHead = null;
	}
	
	// Use this for initialization
	public override void Start()
	{
		base.Start();

		m_fRunMaxAniSpeed = 1.4f;								// 최대 뛰기 애니메이션 속도
		m_fWalkMaxAniSpeed = 1.0f;								// 최대 걷기 애니메이션 속도
		m_fJumpApexAniSpeed = 1.0f;								// 낙하 애니메이션 속도
		m_fJumpLandAniSpeed = 0.4f;								// 착지 애니메이션 속도

		m_nBulCnt = 2;											// 발사체 갯수

		m_vIcePos.Set(0.0f, 1.4f, 0.0f);						// 얼음 위치 설정
		m_vIceSize.Set(1.2f, 2.0f, 1.2f);						// 얼음 크기 설정
		
		m_tIceParent = transform.FindChild("pl070_null/pl0000");
		// 얼음 부모 트랜스폼 가져오기

		Init();
	}
	
	// Update is called once per frame
	public void Update()
	{
		if(GameManager.IsPause() == true || GameManager.IsStop() == true)
		{
			// 일시정지 or stop 체크
			
			return;
		}

		if(m_nCurState == 0)
		{
			// 상태 확인

			return;
		}

		// Type 6 skips AIProc and MoveProc and animates from GameManager.m_vVelocity.
		if(m_nType == 6)
		{
			// 수비형 캐릭터일 경우

			BuffProc();										// 버프 처리
			RenderProc();									// 랜더 처리
			AnimationProc(GameManager.m_vVelocity);			// 애니메이션 처리
		}
		else
		{
			// 공격형 캐릭터일 경우

			AIProc();										// 인공지능 처리
			BuffProc();										// 버프 처리
			MoveProc();										// 이동 처리
			RenderProc();									// 랜더 처리
		}
	}

	// 모든 상태 변수 초기화
	public override void Init()
	{
		base.Init();
		
		m_fFallTime = 0.0f;
	}
	
	// 인공지능 처리, 정상 처리됐다면 true를 아니라면 false를 반환한다.
	public override bool AIProc()
	{
		if(base.AIProc() == false)
		{
			return false;
		}

		switch(m_nCurState)
		{
		// While the boss motion plays, AIProc reports false, so no new pattern starts until the
		// clip ends.
		case BOSSSKILL_STATE:

			if(m_Animation.IsPlaying(m_BossSkillAnimationClip.name) == true)
			{
				// 보스 스킬 모션 재생중인지 확인

				return false;
			}

			SetState(0);

			break;
			
		case BOSSSUMMON_STATE:

			if(m_Animation.IsPlaying(m_BossSummonAnimationClip.name) == true)
			{
				// 보스 소환 모션 재생중인지 확인
				
				return false;
			}
			
			SetState(0);
			
			break;
		}
		
		// A pending direction move takes priority: the state goes to running and no new pattern is
		// chosen this frame.
		if(m_vAIMove != Vector3.zero)
		{
			// 방향 이동인지 확인
			
			SetState(4);
			
			return false;
		}
		
		int nType = 0;
		int nRandom = Random.Range(0, 10);
		
		// Share of the chosen pattern grows with m_fNum. Example: m_fNum 1 makes the divisor 3, so
		// nRandom 0, 3, 6 and 9 (4 of 10) take the random branch and the other 6 take the chosen
		// branch.
		if(nRandom % (2 + Mathf.RoundToInt(m_fNum)) > 0)
		{
			// 선택 패턴
			
			if(m_nTrack == GameManager.m_sCharacter.GetTrack())
			{
				// 동일한 라인 체크
				
				if(nRandom % 2 == 0 && m_fBulTime <= Time.time)
				{
					// 스킬 패턴
					
					nType = Random.Range(4, 6);
				}
				else
				{
					// 공격, 상태 이상 패턴
					
					nType = Random.Range(1, 3);
				}
			}
			else
			{
				// 다른 라인 체크
				
				if(nRandom % 4 == 0 && GameManager.m_bSummon == false && m_fBulTime <= Time.time)
				{
					// 보스 패턴
					
					nType = Random.Range(3, 6);
				}
				else
				{
					// 상태 이상, 라인 이동 패턴
					
					nType = Random.Range(0, 3);
				}
			}
		}
		else
		{
			// 랜덤 패턴

			if(nRandom % 2 == 0 && GameManager.m_bSummon == false && m_fBulTime <= Time.time)
			{
				// 보스 패턴

				nType = Random.Range(1, 5);
			}
			else
			{
				// 공격 패턴

				nType = 2;
			}
		}
		
		switch(nType)
		{
		case 0:

			// 상태 이상

			transform.rotation = m_qAIDir;					// 방향 설정
			
			SetState(2);
			
			break;
			
		case 1:
			
			// 공격

			transform.rotation = m_qAIDir;					// 방향 설정

			m_vAIVer = Vector3.up * Mathf.Sqrt(0.1f * GameManager.m_fGravity);
															// 높이 설정
			
			SetState(6);

			break;

		case 2:
			
			// 이동
			
			int nSide = 0;									// 라인 차이

			if(Random.Range(0, 10) % (2 + Mathf.RoundToInt(m_fNum)) > 0)
			{
				// 선택형 라인 변경
				
				nSide = GameManager.m_sPlayer.GetTrack() - m_nTrack;
			}
			else
			{
				// 랜덤형 라인 변경
				
				nSide = Random.Range(GameManager.m_nTrack * -2, GameManager.m_nTrack * 2 + 1);
			}
			
			// Clamps the target lane to [-GameManager.m_nTrack, GameManager.m_nTrack].
			if(m_nTrack + nSide < -GameManager.m_nTrack)
			{
				// 최소 라인 보정
				
				nSide = -GameManager.m_nTrack - m_nTrack;
			}
			else if(m_nTrack + nSide > GameManager.m_nTrack)
			{
				// 최대 라인 보정
				
				nSide = GameManager.m_nTrack - m_nTrack;
			}
			
			// A move of zero is replaced by a non-zero one, and each replacement range keeps the
			// target inside the clamped lanes.
			if(nSide == 0)
			{
				// 정지 라인 보정
				
				if(m_nTrack == -GameManager.m_nTrack)
				{
					// 최소 라인

					nSide = Random.Range(1, GameManager.m_nTrack * 2 + 1);
				}
				else if(m_nTrack == GameManager.m_nTrack)
				{
					// 최대 라인

					nSide = Random.Range(GameManager.m_nTrack * -2, 0);
				}
				else
				{
					// 중간 라인

					nSide = (Random.Range(0, 2) == 0 ? 1 : -1);
				}
			}
			
			SetSideMove(nSide);
			
			break;
			
		case 3:

			// 보스 소환

			transform.rotation = m_qAIDir;					// 방향 설정

			SetState(BOSSSUMMON_STATE);

			break;

		case 4:

			// 보스 스킬

			transform.rotation = m_qAIDir;					// 방향 설정

			SetState(BOSSSKILL_STATE);

			break;

		case 5:
			
			// 스킬 패턴
			
			transform.rotation = m_qAIDir;					// 방향 설정
			
			if(Attack() == false)
			{
				return false;
			}
			
			SetState(8);
			
			break;
		}
		
		return true;
	}
	
	// 애니메이션 처리
	public override void AnimationProc(Vector3 vVelocity)
	{
		// 애니메이션 컴포넌트 체크
		
		if(m_Animation == null)
		{
			return;
		}

		switch(m_nCurState)
		{
		case SKILL_STATE:

			// If the mode is neither running nor standing, the character stays in SKILL_STATE
			// after the clip ends.
			if(m_Animation.IsPlaying(m_SkillAnimationClip.name) == false)
			{
				// 스킬 애니메이션 재생중인지 확인

				if(GameManager.IsMode(PlayerMode.RUNNING))
				{
					SetState(4);
				}
				else if(GameManager.IsMode(PlayerMode.STANDING))
				{
					SetState(2);
				}
			}

			break;

		case SKYSKILL_STATE:

			if(m_Animation.IsPlaying(m_SkillAnimationClip.name) == false)
			{
				// 스킬 애니메이션 재생중인지 확인

				SetState(6);
			}
			
			break;

		default:

			// 기본 처리로 넘김

			base.AnimationProc(vVelocity);

			break;
		}
	}
	
	// 특정 상태로 변경
	// nNextState : 변경할 상태 코드
	public override void SetState(int nNextState)
	{
		// State 16 is final; no transition leaves it.
		if(m_nCurState == 16)
		{
			// 사망 상태 체크

			return;
		}

		if(m_nCurState == nNextState)
		{
			// 변경할 상태와 동일할 경우

			return;
		}

		// Going to state 12 leaves the current state's child objects visible.
		if(nNextState != 12)
		{
			// 현재 상태의 자식 비활성화

			SetChildActive(m_nCurState, false);
		}

		// Dust shows for states 4 and 5 always, and for 8 and SKILL_STATE only while running.
		if(nNextState == 5 || nNextState == 4 ||
			(GameManager.IsMode(PlayerMode.RUNNING) == true &&
			(nNextState == 8 || nNextState == SKILL_STATE)))
		{
			if(m_oDust.activeSelf == false)
			{
				// 먼지 이펙트 활성화
				
				m_oDust.SetActive(true);
			}
		}
		else if(m_oDust.activeSelf == true)
		{
			// 먼지 이펙트 비활성화

			m_oDust.SetActive(false);
		}
		
		switch(nNextState)
		{
		case 2:
			
			// 대기

			m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Loop;
															// 반복형 설정
			m_Animation.CrossFade(m_IdleAnimationClip.name);
			// 애니메이션 페이드
			
			m_fAIAniTime = Time.time + 1.0f;				// 애니메이션 지속 시간 설정
			
			break;
			
		case 8:
			
			// 공격
			
			if(m_Animation[m_AttackAnimationClip.name].layer == 0)
			{
				// 믹스 애니메이션인지 확인
				
				m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
				// 믹스 트랜스폼 설정
				
				m_Animation[m_AttackAnimationClip.name].layer = 1;
				// 레이어 설정
			}

			m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
															// 1회형 설정
			m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);
			// 애니메이션 페이드
			
			GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);
															// 사운드 재생

			break;

		case 13:
			
			// 점프 공격

			if(m_Animation[m_AttackAnimationClip.name].layer == 0)
			{
				// 믹스 애니메이션인지 확인

				m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
				// 믹스 트랜스폼 설정

				m_Animation[m_AttackAnimationClip.name].layer = 1;
				// 레이어 설정
			}

			m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
															// 1회형 설정
			m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);
			// 애니메이션 페이드

			break;

		case SKILL_STATE:

			// 스킬

			if(m_nType == 6)
			{
				// 수비형 캐릭터인지 확인

				if(GameManager.IsMode(PlayerMode.RUNNING) == true &&
				   m_Animation[m_SkillAnimationClip.name].layer == 0)
				{
					// 뛰기 모드이고 믹스 애니메이션인지 확인

					m_Animation[m_SkillAnimationClip.name].AddMixingTransform(m_tMixTransform);
					// 믹스 트랜스폼 설정

					m_Animation[m_SkillAnimationClip.name].layer = 1;
					// 레이어 설정
				}
				else if(GameManager.IsMode(PlayerMode.STANDING) == true &&
						m_Animation[m_SkillAnimationClip.name].layer == 1)
				{
					// 서기 모드이고 일반 애니메이션인지 확인

					m_Animation[m_SkillAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
					// 믹스 트랜스폼 설정

					m_Animation[m_SkillAnimationClip.name].layer = 0;
					// 레이어 설정
				}
			}
			
			m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
															// 1회형 설정
			m_Animation.CrossFade(m_SkillAnimationClip.name, 0.1f);
			// 애니메이션 페이드

			GameManager.m_sCameraManager.PlayEffSound(m_nAttackSound);

			break;

		case SKYSKILL_STATE:

			// 공중 스킬

			if(m_Animation[m_SkillAnimationClip.name].layer == 0)
			{
				// 믹스 애니메이션인지 확인

				m_Animation[m_SkillAnimationClip.name].AddMixingTransform(m_tMixTransform);
				// 믹스 트랜스폼 설정

				m_Animation[m_SkillAnimationClip.name].wrapMode = WrapMode.Once;
															// 1회형 설정
				m_Animation[m_SkillAnimationClip.name].layer = 1;
				// 레이어 설정
			}

			m_Animation.CrossFade(m_SkillAnimationClip.name, 0.1f);
			// 애니메이션 페이드

			break;

		case BOSSSKILL_STATE:
			
			// 보스 스킬
			
			m_Animation[m_BossSkillAnimationClip.name].wrapMode = WrapMode.Once;
															// 1회형 설정
			
			m_Animation[m_BossSkillAnimationClip.name].speed = 0.5f;
															// 재생 속도 설정

			m_Animation.CrossFade(m_BossSkillAnimationClip.name);
			// 애니메이션 페이드

			break;
			
		case BOSSSUMMON_STATE:
			
			// 보스 소환
			
			m_Animation[m_BossSummonAnimationClip.name].wrapMode = WrapMode.Once;
															// 1회형 설정
			
			m_Animation.CrossFade(m_BossSummonAnimationClip.name);
															// 애니메이션 페이드
			
			break;

		// Returns here, so the state fields at the end are updated by this method only for the
		// cases handled above.
		default:

			// 기본 상태 처리

			base.SetState(nNextState);

			SetChildActive(nNextState, true);

			return;
		}

		SetChildActive(nNextState, true);					// 다음 상태의 자식 활성화

		m_nPreState = m_nCurState;							// 이전 상태 코드 변경
		m_nCurState = nNextState;							// 현재 상태 코드 변경
	}
	
	// 특정 애니메이션을 재생 활성화/비활성화 상태로 설정
	public override void SetAnimationEnabled(int nState, bool bEnabled)
	{
		// Enabling also moves the current state without the dust, child or crossfade work SetState
		// does.
		if(bEnabled == true)
		{
			// 본 활성화 확인

			m_nPreState = m_nCurState;
			m_nCurState = nState;
		}

		switch(nState)
		{
		case SKILL_STATE:

			// 스킬

			m_Animation[m_SkillAnimationClip.name].enabled = bEnabled;

			break;

		case SKYSKILL_STATE:

			// 공중 스킬

			m_Animation[m_SkillAnimationClip.name].enabled = bEnabled;

			m_Animation[m_JumpApexAnimationClip.name].enabled = bEnabled;

			m_Animation[m_JumpLandAnimationClip.name].enabled = bEnabled;

			break;

		case BOSSSKILL_STATE:

			// 보스스킬
			
			m_Animation[m_BossSkillAnimationClip.name].enabled = bEnabled;
			
			break;
			
		case BOSSSUMMON_STATE:
			
			// 보스소환
			
			m_Animation[m_BossSummonAnimationClip.name].enabled = bEnabled;
			
			break;


		default:

			// 기본 상태 처리

			base.SetAnimationEnabled(nState, bEnabled);

			break;
		}
	}

	// 특정 상태의 자식 활성화/비활성화 상태로 설정
	private void SetChildActive(int nState, bool bActive)
	{
		switch(nState)
		{
		// These states show the "pl070-02__B1" and "pl070-04__B1" children. Attack states swap
		// "pl070-02__B1" for "pl070-01__B1". Every other state shows "pl070-01__B1" and
		// "pl070-03__B1".
		case 5:
		case 6:
		case 7:

		case SKILL_STATE:
		case SKYSKILL_STATE:

		case BOSSSKILL_STATE:
		case BOSSSUMMON_STATE:

			transform.FindChild("pl070-02__B1").gameObject.SetActive(bActive);
															// 원 활성화/비활성화

			transform.FindChild("pl070-04__B1").gameObject.SetActive(bActive);
															// 줄 활성화/비활성화

			break;

		case 8:
		case 13:

			if(bActive == false && m_Animation[m_AttackAnimationClip.name].layer == 1)
			{
				// 비활성화일 경우

				m_Animation[m_AttackAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
				// 믹스 트랜스폼 설정
				
				m_Animation[m_AttackAnimationClip.name].layer = 0;
				// 레이어 설정
			}

			transform.FindChild("pl070-01__B1").gameObject.SetActive(bActive);
															// 지팡이 활성화/비활성화
			
			transform.FindChild("pl070-04__B1").gameObject.SetActive(bActive);
															// 원
			
			break;

		default:

			transform.FindChild("pl070-01__B1").gameObject.SetActive(bActive);
															// 지팡이 활성화/비활성화
			
			transform.FindChild("pl070-03__B1").gameObject.SetActive(bActive);
															// 망치 활성화/비활성화
			break;
		}
	}

	// AI 보스 스킬
	public bool BossSkill()
	{
		// Wall count is 2 + m_fNum, rounded, capped at 5 to match the five lane slots. Example:
		// m_fNum 1.4 gives 3, m_fNum 4 gives 5.
		int nCount = 2.0f + m_fNum < 5.0f ? Mathf.RoundToInt(2.0f + m_fNum) : 5;
		StartCoroutine(this.BossSkillBullet(nCount, m_nBullet));
		
		return true;
	}
	
	/// <summary>
	/// Spawns the boss volley in two passes: all wall models first, 0.3 s apart, then each is armed
	/// with RecvInit, 0.3 s apart, so a wall shows before it starts to act.
	/// </summary>
	public IEnumerator BossSkillBullet(int nCount, int nBullet)
	{
		int i = 0;
		int j = 0;
		int n = 0;
		
		// Pool of lane slots. Each pass draws one slot and shifts the tail left over it, and the
		// draw range shrinks by one per pass, so a slot is never picked twice.
		int[] nArray = {0, 1, 2, 3, 4};

		Vector3 vPos = Vector3.zero;

		GameObject oModel = null;
		
		// 총알 정보 출력
		
		BulletInit sBullet;

		sBullet.nType = nBullet;																	// 종류 번호 설정
		sBullet.nTrack = m_nTrack;																	// 라인 번호 설정
		sBullet.fSpeed = 0.0f;																		// 속도 설정
		sBullet.fAttack = m_fAT + m_fAddAT;															// 공격력 설정
		sBullet.oPlayer = gameObject;																// 객체 설정
		
		oModel = GameManager.m_oObjList[GameManager.m_sBulletInfo[sBullet.nType].nModel].oModel;	// 벽 모델
		
		if(oModel != null)
		{
			GameObject[] oBullet = new GameObject[nCount];

			i = 0;
			n = 0;
			while(i < nCount)
			{
				// Random.Range with ints excludes the maximum, so with i already drawn the index
				// stays inside the slots that are still unused.
				n = Random.Range(0, GameManager.m_nTrack * 2 + 1 - i);

				// Slot k sits at 2.4 * (2 - k + m_nTrack) to the right, 2.4 being the lane width
				// also used in RecvInit(Obj). Example: m_nTrack 0, slot 4 gives -4.8.
				vPos = transform.position + transform.forward * 2.5f +
					transform.up * 1.3f + transform.right * (2.4f * (2 - nArray[n] + m_nTrack));

				oBullet[i] = Instantiate(oModel, vPos, transform.rotation) as GameObject;

				j = n;
				while(j < 4) {
					nArray[j] = nArray[j + 1];
					j++;
				}

				yield return new WaitForSeconds(0.3f);

				i++;
			}

			i = 0;
			while(i < nCount)
			{
				// A destroyed instance tests false in Unity, so walls removed during the waits are
				// skipped without arming.
				if(oBullet[i])
				{
					oBullet[i].SendMessage("RecvInit", sBullet, SendMessageOptions.DontRequireReceiver);

					yield return new WaitForSeconds(0.3f);
				}

				i++;
			}
		}
	}

	// 스킬
	public override bool Skill()
	{
		if(Bullet(GameManager.m_oCameraManager.transform.position + transform.up * 0.5f,
				  transform.rotation, 36) == null)
		{
			// 총알 생성 확인

			return false;
		}

		GameManager.m_sCameraManager.PlayEffSound(m_nBulletSound);

		return base.Skill();
	}
	
	// 보스 스킬 총알 생성
	public bool SkillBullet(int nCount, int nBullet)
	{
		Vector3 vPos = Vector3.zero;
		
		for(int i = 0; i < nCount; i++)
		{
			// Integer ranges exclude the maximum: forward 15 to 24, sideways -2 to 2, dropped from
			// 30 up. The first failed spawn stops the loop and leaves earlier bullets in place.
			vPos = transform.position + transform.forward * Random.Range(15, 25) +
					transform.up * 30.0f + transform.right * Random.Range(-2, 3);

			if(Bullet(vPos, transform.rotation, nBullet) == null)
			{
				// 총알 생성 확인
				
				return false;
			}
		}
		
		return true;
	}

	// 초기화
	// sObj : 섹션 객체 정보
	public void RecvInit(Obj sObj)
	{
		// Type numbers are 1-based. m_fDis and m_fNum are set before the boss check, even on
		// objects about to be destroyed.
		ObjInfo sObjInfo = GameManager.m_sObjInfo[sObj.nType - 1];						// 인덱스값은 0번부터 시작이라 1을 빼줘야함

		m_fDis = sObj.nDis;
		m_fNum = sObj.fNum;

		if(sObjInfo.nType != 5)															// 보스가 아니라면 파괴
		{
			Destroy(gameObject);

			return;
		}

		StringBuilder sbName = new StringBuilder(gameObject.name);
		
		// Adds the rounded distance to the name. Example: distance 120.4 appends "_120".
		gameObject.name = sbName.AppendFormat("_{0}", Mathf.RoundToInt(m_fDis)).ToString();
		
		// nPos 1 is the centre lane. Each step away shifts 2.4 to the right, so nPos 0 moves -2.4.
		if(sObj.nPos != 1)
		{
			transform.position += transform.right.normalized * 2.4f * (sObj.nPos - 1);
		}
		// 초기 위치 설정
		
		transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0.0f, 180.0f, 0.0f)); 
		// 방향 설정

		m_nNO = 8;

		m_nType = sObjInfo.nType;														// 종류 설정
		// Stats scale by m_fNum. Example: fHP 100 with m_fNum 1.5 gives 150.
		m_nMaxHP = Mathf.RoundToInt(sObjInfo.fHP * m_fNum);								// 체력 설정
		m_fAT = sObjInfo.fAT * m_fNum;													// 공격력 설정
		m_fDE = sObjInfo.fDE * m_fNum;													// 방어력 설정
		m_nBullet = sObjInfo.nBullet;													// 발사체 설정
		m_fAS = sObjInfo.fAS;															// 공격 속도 설정
		m_nBulCnt = sObjInfo.nBulCnt;													// 발사체 갯수 설정
		m_fPercent = sObjInfo.fPercent;													// 보너스 코인 확률 설정
		m_nItem = sObjInfo.nItem;														// 보너스 코인 설정
		m_nScore = Mathf.RoundToInt(sObjInfo.nScore * m_fNum);							// 점수 설정

		// nPos 0, 1 and 2 map to lanes -1, 0 and 1.
		m_nTrack = sObj.nPos - 1;														// 라인 인덱스 설정

		m_nIndex = sObj.nType - 1;														// 인덱스 설정

		m_qAIDir = transform.rotation;													// AI 방향 설정
		
		SetBullet(m_nBullet);															// 발사체 설정
	}

	public void RecvInit(CharInfo sCharInfo)
	{
		Transform tChildTransform = null;

		GameObject oBulletObj = null;
		
		// 자식객체 지정

		if((tChildTransform = transform.FindChild("pl070_null")) != null)
		{
			// 스킬

			if(GlobalObj.gameStartInfo.lMemoryCardSlot[2] != null)
			{
				// 프렌드 카드 이펙트인지 확인

				m_oFriend = Instantiate(GameManager.m_oEffectList[9], tChildTransform.position + tChildTransform.up * 0.5f,
										Quaternion.Euler(Vector3.zero)) as GameObject;
				// 이펙트 생성

				if(m_oFriend != null)
				{
					// 생성 오브젝트 체크

					m_oFriend.GetComponent<FriendCardEffect>().Init(GlobalObj.gameStartInfo.lMemoryCardSlot[2]);
					// 친구 카드 초기화

					m_oFriend.transform.parent = tChildTransform;
					// 부모 바꾸기

					m_oFriend.SetActive(false);
				}
			}

			// 공격

			oBulletObj = Resources.Load("Prefab/Effect/Player/Action", typeof(GameObject)) as GameObject;

			if(oBulletObj != null)
			{
				// 프리팹 객체 체크

				m_oAction = Instantiate(oBulletObj, tChildTransform.position + tChildTransform.up * 1.2f,
										Quaternion.Euler(Vector3.zero)) as GameObject;
				// 이펙트 생성

				m_oAction.transform.parent = tChildTransform;
				// 부모 바꾸기

				m_oAction.SetActive(false);
				// 비활성화
			}

			// 스킬

			oBulletObj = Resources.Load("Prefab/Effect/Player/TM_Charge_Body", typeof(GameObject)) as GameObject;
			
			if(oBulletObj != null)
			{
				// 프리팹 객체 체크
				
				m_oCharge = Instantiate(oBulletObj, tChildTransform.position + tChildTransform.up * 1.2f,
					                    Quaternion.Euler(Vector3.zero)) as GameObject;
				// 이펙트 생성
				
				m_oCharge.transform.parent = tChildTransform;
				// 부모 바꾸기
				
				m_oCharge.SetActive(false);
				// 비활성화
			}
		}
		
		if((tChildTransform = transform.FindChild("pl070_null/pl0000/pl0005/pl0006/pl0009")) != null)
		{
			// 스킬(머리)
			
			oBulletObj = Resources.Load("Prefab/Effect/Player/TM_Charge_Head", typeof(GameObject)) as GameObject;
			
			if(oBulletObj != null)
			{
				// 프리팹 객체 체크
				
				m_oChargeHead = Instantiate(oBulletObj, tChildTransform.position,
											Quaternion.Euler(Vector3.zero)) as GameObject;
				// 이펙트 생성
				
				m_oChargeHead.transform.parent = tChildTransform;
				// 부모 바꾸기
				
				m_oChargeHead.SetActive(false);
				// 비활성화
			}
		}
		
		SetInfo(sCharInfo);
	}

	// 특정 데미지를 입었을 경우, 체력을 모두 소진했다면 true를, 아니면 false를 반환한다.
	public override bool RecvDamage(Damage sDamage)
	{
		// During the boss motions only dot damage gets through. Any other hit is ignored and
		// reported as not fatal.
		if(sDamage.bDot == false)
		{
			// 도트 데미지가 아닐 경우

			switch(m_nCurState)
			{
			case BOSSSKILL_STATE:
			case BOSSSUMMON_STATE:

				// 특수 상태일 경우

				return false;
			}
		}

		if(base.RecvDamage(sDamage) == false)
		{
			return false;
		}
		
		return true;
	}
	
	// 점프 상태 체크, 점프 상태일 경우 true를, 아닐 경우 false를 반환한다.
	public override bool IsJump()
	{
		switch(m_nCurState)
		{
		case SKYSKILL_STATE:											// 공중 스킬 상태
			
			return true;
		}
		
		return base.IsJump();
	}
	
	// 공격 상태 체크, 공격 상태일 경우 true를, 아닐 경우 false를 반환한다.
	public override bool IsAttack()
	{
		switch(m_nCurState)
		{
		case BOSSSKILL_STATE:											// 보스 스킬 상태
		case BOSSSUMMON_STATE:											// 보스 소환 상태

			return true;
		}
		
		return base.IsAttack();
	}

	public override void SetChargeEffect(bool bActive)
	{
		base.SetChargeEffect(bActive);

		if(m_oChargeHead == null)
		{
			return;
		}

		if(m_oChargeHead.activeSelf != bActive)
		{
			// 활성화 상태 확인

			m_oChargeHead.SetActive(bActive);
		}
	}
	
	// 스킬 버튼 눌렀을 때 호출
	public override bool SkillKey()
	{
		if(base.SkillKey() == false)
		{
			return false;
		}

		// Skill fires before the state changes. If it fails, no skill state is entered.
		if(Skill() == false)
		{
			return false;
		}

		if(IsJump() == true)
		{
			SetState(SKYSKILL_STATE);
		}
		else
		{
			SetState(SKILL_STATE);
		}

		return true;
	}

	// 공격 버튼 눌렀을 때 호출
	public override bool AttackKey()
	{
		if(base.AttackKey() == false)
		{
			return false;
		}
		
		// Three shots with offsets -3, 0 and 3. If a later one fails, the earlier shots have
		// already been made and the state does not change.
		if(Attack(new Vector3(0.0f, -3.0f, 0.0f), m_nBullet) == false)
		{
			// 총알 생성 체크
			
			return false;
		}
		
		if(Attack(new Vector3(0.0f, 0.0f, 0.0f), m_nBullet) == false)
		{
			// 총알 생성 체크
			
			return false;
		}
		
		if(Attack(new Vector3(0.0f, 3.0f, 0.0f), m_nBullet) == false)
		{
			// 총알 생성 체크
			
			return false;
		}

		if(IsJump() == true)
		{
			// 공중인지 확인

			SetState(13);
		}
		else
		{
			// 지상인지 확인

			SetState(8);
		}

		return true;
	}

	// 점프 버튼 눌렀을 때 호출
	public override bool JumpKey()
	{
		if(base.JumpKey() == false)
		{
			return false;
		}
		
		// Besides a grounded jump, a jump is also allowed from running or ground attack while
		// m_Collision is None.
		if(IsGrounded() == true ||
		   ((m_nCurState == 4 || m_nCurState == 8) && m_Collision == CollisionFlags.None))
		{
			if(m_sPlayer == null || m_sPlayer.Jump() == false)
			{
				return false;
			}

			SetState(6);
		}

		return true;
	}

	// 왼쪽 버튼 눌렀을 때 호출
	public override bool LeftKey()
	{
		if(base.LeftKey() == false)
		{
			return false;
		}

		if(m_sPlayer == null || m_sPlayer.Left() == false)
		{
			// 이전으로 갈 수 있는지 체크

			return false;
		}
		
		if(GameManager.IsMode(PlayerMode.STANDING) == true)
		{
			// 플레이어 모드가 서기일 경우

			SetState(5);
		}
		
		// The lane index changes only after m_sPlayer accepted the move.
		m_nTrack--;

		return true;
	}

	// 오른쪽 버튼 눌렀을 때 호출
	public override bool RightKey()
	{
		if(base.RightKey() == false)
		{
			return false;
		}
		
		if(m_sPlayer == null || m_sPlayer.Right() == false)
		{
			// 다음으로 갈 수 있는지 체크

			return false;
		}
		
		if(GameManager.IsMode(PlayerMode.STANDING) == true)
		{
			// 플레이어 모드가 서기일 경우
			
			SetState(5);
		}

		m_nTrack++;

		return true;
	}
	
	// 스왑 버튼 눌렀을 때 호출
	public override bool SwapKey()
	{
		if(base.SwapKey() == false)
		{
			return false;
		}
		
		if(m_sPlayer == null || m_sPlayer.Swap() == false)
		{
			// 교체가 가능한지 체크

			return false;
		}

		return true;
	}
}
