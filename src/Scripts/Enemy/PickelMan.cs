using UnityEngine;

// -------------------------------------------------------------------------
// PickelMan : 피켈맨 클래스
// -------------------------------------------------------------------------
public class PickelMan : Enemy
{
	// -------------------------------------------------------------------------
	//  Public Members
	// -------------------------------------------------------------------------
	public AnimationClip m_IdleAnimationClip;		// 기본 애니메이션
	public AnimationClip m_AttackAnimationClip;		// 공격 애니메이션
	public AnimationClip m_DamageAnimationClip;		// 피격 애니메이션

	// -------------------------------------------------------------------------
	//  Awake(), Start(), Update() - Unity에서 제공하는 메시지 기반 함수
	// -------------------------------------------------------------------------
	// 개체가 생성될 때 호출된다.
	public override void Awake()
	{
		base.Awake();

		if (m_IdleAnimationClip == null) {
		}
		
		if (m_AttackAnimationClip == null) {
		}

		if (m_DamageAnimationClip == null) {
		}
	}

	// 개체가 생성된 후 첫번째 프레임에 호출된다.
	public override void Start()
	{
		base.Start();

		// ice 설정
		m_vIcePos.Set(0.1f, 1.2f, -0.3f);
		m_vIceSize.Set (1.4f, 2.0f, 1.4f);
		// m_tIceParent is a nested child; when it is missing, the DEAD branch skips both collider
		// steps.
		m_tIceParent = transform.FindChild("em160_null/pl0000");
	}

	// 프레임마다 한번씩 호출된다.
	public void Update()
	{
		// 게임이 일시정지인 경우에는 아래 코드를 실행시키지 않는다.
		if (GameManager.IsPause() || GameManager.IsStop()) {
			return;
		}
		
		// 사망한 경우에는 아래 코드를 실행시키지 않는다.
		if (m_eCurState == EnemyState.DEAD) {
			return;
		}
		
		// 게임에서 소환되고 일정시간이 지나지 않은 경우에는 아래 코드를 실행시키지 않는다.
		if (m_fDis != 0.0f && m_fDis - GameManager.m_fDistance >= 80.0f) {
			return;
		}
		
		// 업데이트 중 제거 거리에 도달 했을 경우 제거한다.
		if (m_fDis != 0.0f && m_fDis - GameManager.m_fDistance < -8.0f) {
			Destroy();
			return;
		}

		AIProc(); // AI 루틴을 업데이트한다.
		BuffProc(); // 버프 루틴을 업데이트한다.
		MoveProc(); // 이동 루틴을 업데이트한다.
		RenderProc(); // 렌더링 객체를 업데이트한다.
		AnimationProc(); // 애니메이션을 업데이트한다.
	}
	
	// -------------------------------------------------------------------------
	//  AIProc(), AnimationProc() - 각 기능별 루틴을 처리한다.
	// -------------------------------------------------------------------------
	public void AIProc()
	{
		if (m_eCurState != EnemyState.NONE) {
			return;
		}

		// Activation is at 50 units, closer than the 80-unit update window, so between 80 and 50
		// the enemy updates without deciding. The NONE check above limits decisions to the gap
		// between cycles.
		if (GameManager.m_fDistance <= m_fDis - 50.0f) {
			return;
		}

		// 기본 AI
		if (m_nAI == 0) {
			// Attacks only after the cooldown in m_fBulTime has passed, and then on a 50% chance;
			// otherwise it idles.
			if (Time.time <= m_fBulTime || Random.Range(0, 2) == 0) {
				SetState(EnemyState.IDLE);
			}
			else {
				SetState(EnemyState.ATTACK);
				m_fBulTime = Time.time + m_fAS;
			}
		}
	}

	public void AnimationProc()
	{
		if (m_Animation == null) {
			return;
		}
		
		switch (m_eCurState) {
		case EnemyState.IDLE:
			if (m_Animation.IsPlaying(m_IdleAnimationClip.name) == false) {
				SetState(EnemyState.NONE);
			}
			break;

		case EnemyState.DEAD:
			break;

		case EnemyState.ATTACK:
			// 애니메이션이 재생 중이 아닌 경우 IDLE 상태로 변경한다.
			if (m_Animation.IsPlaying(m_AttackAnimationClip.name) == false) {
				SetState(EnemyState.IDLE);
			}
			break;

		case EnemyState.DAMAGE:
			// 애니메이션이 재생 중이 아닌 경우 이전 상태로 변경한다.
			if (m_Animation.IsPlaying(m_DamageAnimationClip.name) == false) {
				// 정지 상태인 경우 STOP, 정지 상태가 아닌 경우 IDLE 상태로 변경한다.
				if (IsBuff(EnemyBuff.STOP)) {
					SetState(EnemyState.STOP);
				}
				else {
					// Damage ends in IDLE rather than NONE, so the idle clip plays once more
					// before the next decision.
					SetState(EnemyState.IDLE);
				}
			}
			break;
		}
	}

	// 상태를 업데이트한다.
	public override void SetState(EnemyState eNextState)
	{
		// 죽은 상태인 경우에는 아래 코드를 실행시키지 않는다.
		if (m_eCurState == EnemyState.DEAD) {
			return;
		}

		// 상태가 변경되지 않는 경우에는 아래 코드를 실행시키지 않는다.
		if (m_eCurState == eNextState) {
			return;
		}

		// 상태에 따라 필요한 처리를 한다.
		switch (eNextState) {
		case EnemyState.IDLE:
			// Once is needed so the clip stops and AnimationProc can move IDLE back to NONE; a
			// looping clip would hold IDLE forever.
			m_Animation[m_IdleAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_IdleAnimationClip.name);
			break;

		case EnemyState.ATTACK:
			// 1번만 재생되는 공격 애니메이션을 재생한다.
			m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.Once;
			// The attack blends in over 0.1 seconds.
			m_Animation.CrossFade(m_AttackAnimationClip.name, 0.1f);
			break;

		case EnemyState.DEAD:
			// 피격 시 재생되는 애니메이션을 실행한다.
			m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_DamageAnimationClip.name);

			// Ice 처리
			Transform oCastCollider = null;
			if (m_tIceParent) {
				// m_tIceParent is expected to carry a CapsuleCollider.
				m_tIceParent.GetComponent<CapsuleCollider>().enabled = false;
			}				
			if (m_tIceParent && (oCastCollider = m_tIceParent.FindChild("CastCollider")) != null) {
				oCastCollider.gameObject.SetActive(false);
			}

			// 사망한 경우 필요한 처리한다.
			SetEnemyDead(false);
			break;

		case EnemyState.DAMAGE:
			// 피격 시 재생되는 애니메이션을 실행한다.
			m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Once;
			m_Animation.CrossFade(m_DamageAnimationClip.name);
			break;
		}

		// 새로운 상태로 변경한다.
		m_ePreState = m_eCurState;
		m_eCurState = eNextState;
	}

	// 상태별 애니메이션을 재생 여부를 설정한다.
	public override void SetAnimationEnabled(EnemyState eEnemyState, bool bEnabled)
	{
		if (bEnabled) {
			// Enabling forces the state without SetState's DEAD and same-state guards; disabling
			// leaves the state as it is.
			m_ePreState = m_eCurState;
			m_eCurState = eEnemyState;
		}

		switch (eEnemyState) {
		// 기본 상태일 때 재생 상태를 설정한다.
		case EnemyState.IDLE:
			m_Animation[m_IdleAnimationClip.name].enabled = bEnabled;
			break;
			
		// 공격 상태일 때 재생 상태를 설정한다.
		case EnemyState.ATTACK:
			m_Animation[m_AttackAnimationClip.name].enabled = bEnabled;
			break;
		
		// 피격, 즉사, 일반 공은 모두 동일하다.
		case EnemyState.DEAD:
		case EnemyState.DAMAGE:
			m_Animation[m_DamageAnimationClip.name].enabled = bEnabled;
			break;
		}
	}
}
