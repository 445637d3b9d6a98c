using UnityEngine;

public class Pepe : Enemy
{
	// -------------------------------------------------------------------------
	//  Public Members
	// -------------------------------------------------------------------------
	public AnimationClip m_MoveAnimationClip;		// 이동 애니메이션
	public AnimationClip m_DamageAnimationClip;		// 피격 애니메이션

	// -------------------------------------------------------------------------
	//  Awake(), Start(), Update() - Unity에서 제공하는 메시지 기반 함수
	// -------------------------------------------------------------------------
	// 개체가 생성될 때 호출된다.
	public override void Awake()
	{
		base.Awake();

		if (m_MoveAnimationClip == null) {
		}

		if (m_DamageAnimationClip == null) {
		}
	}

	// 개체가 생성된 후 첫번째 프레임에 호출된다.
	public override void Start()
	{
		base.Start();

		// 타입에 따라 파라미터는 달라진다.
		m_fSVert = 5.0f;
		m_fSHori = 5.0f;
		m_fMSpeed = 20.0f;
		// The Lerp factor is clamped, so m_fNum 1 gives 40, 2 gives 45, and 3 or more gives 50.
		m_fTSpeed = Mathf.Lerp(40.0f, 50.0f, (m_fNum - 1.0f) * 0.5f);
		m_fSSpeed = 10.0f;

		// ice 설정
		m_vIcePos.Set(0.0f, 0.0f, 0.0f);
		m_vIceSize.Set (1.0f, 1.0f, 1.0f);
		m_tIceParent = transform.FindChild("em040-null");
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

	public void AIProc()
	{
		// AI starts only once the player is within 80 units of m_fDis.
		if (GameManager.m_fDistance <= m_fDis - 80.0f) {
			return;
		}

		// 이동 방향을 검증한다.
		if (m_fVert == m_fTVert) {
			if (m_fTVert == 0.0f) {
				if (Random.Range(0, 2) == 0) {
					m_fTVert = 1.0f;
				}
				else {
					m_fTVert = -1.0f;
				}
			}
			else {
				m_fTVert = Mathf.Sign(m_fTVert) * -1;
			}
		}

		// 형태에 따른 AI 타입
		if (m_nAI == 1) {
			if (m_eMoveType == EnemyMove.NONE) {
				// 이동 방식은 차량형은 컨트롤러, 비차량형은 트랜스폼(일정거리 이상으로 이동 시 다시 김)
				if (m_Controller) {
					m_eMoveType = EnemyMove.CONTROLLER;
				}
				else {
					m_eMoveType = EnemyMove.TRANSLATE;
				}

				SetState(EnemyState.MOVE);
			}
		}
		else if (m_nAI == 3) {
			if (m_fHori == m_fTHori) {
				// 최고/최저 차선 감지
				if (Mathf.Abs(m_nTrack) < GameManager.m_nTrack) {
					if (Random.Range(0, 2) == 0) {
						m_fTHori += 2.4f;
						m_nTrack += 1;
					}
					else {
						m_fTHori -= 2.4f;
						m_nTrack -= 1;
					}
				}
				else {
					// At or beyond an edge, jump to the opposite edge, with integer division
					// giving the side. For example, GameManager.m_nTrack 2 and m_nTrack 2 give 2 /
					// 2 * 2 * -2 = -4, landing on -2. GameManager.m_nTrack must be nonzero here.
					int nTrack = (m_nTrack / GameManager.m_nTrack) * GameManager.m_nTrack * -2;
					m_fTHori += 2.4f * nTrack;
					m_nTrack += nTrack;
				}
			}
		
			if (m_eMoveType == EnemyMove.NONE) {
				// 이동 방식은 차량형은 컨트롤러, 비차량형은 트랜스폼(일정거리 이상으로 이동 시 다시 김)
				if (m_Controller) {
					m_eMoveType = EnemyMove.CONTROLLER;
				}
				else {
					m_eMoveType = EnemyMove.TRANSLATE;
				}

				SetState(EnemyState.MOVE);
			}
		}
	}

	// 애니메이션을 처리한다.
	public void AnimationProc()
	{
		if (m_Animation == null) {
			return;
		}
		
		switch (m_eCurState) {
		// Dead와 Move일 때는 공통은 아래와 같다.
		case EnemyState.DEAD:
		case EnemyState.MOVE:
			break;

		case EnemyState.DAMAGE:
			// 애니메이션이 재생 중이 아닌 경우 이전 상태로 변경한다.
			if (m_Animation.IsPlaying(m_DamageAnimationClip.name) == false) {
				// 정지 상태인 경우 STOP, 정지 상태가 아닌 경우 MOVE 상태로 변경한다.
				if (IsBuff(EnemyBuff.STOP)) {
					SetState(EnemyState.STOP);
				}
				else {
					SetState(EnemyState.MOVE);
				}
			}
			break;
		}
	}

	public override void SetState(EnemyState eNextState)
	{
		// 상태가 DEAD인 경우에는 아래 코드를 실행시키지 않는다.
		if (m_eCurState == EnemyState.DEAD) {
			return;
		}
		
		// 상태가 변경되지 않는 경우에는 아래 코드를 실행시키지 않는다.
		if (m_eCurState == eNextState) {
			return;
		}
		
		// 상태에 따른 처리를 한다.
		switch (eNextState) {
		case EnemyState.MOVE:
			m_Animation[m_MoveAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_MoveAnimationClip.name);
			break;

		case EnemyState.DEAD:
			m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_DamageAnimationClip.name);

			// Ice 처리
			Transform oCastCollider = null;
			if (m_tIceParent) {
				m_tIceParent.GetComponent<CapsuleCollider>().enabled = false;
			}				
			// CastCollider is searched under m_tIceParent, so nothing is hidden when m_tIceParent
			// was not found.
			if (m_tIceParent && (oCastCollider = m_tIceParent.FindChild("CastCollider")) != null) {
				oCastCollider.gameObject.SetActive(false);
			}

			SetEnemyDead(false);
			break;
		
		case EnemyState.DAMAGE:
			// DAMAGE returns before the state fields are set, so SetState never enters DAMAGE.
			// AnimationProc's DAMAGE branch runs only after SetAnimationEnabled sets it.
			return;
		}
		
		m_ePreState = m_eCurState;
		m_eCurState = eNextState;
	}

	public override void SetAnimationEnabled(EnemyState eEnemyState, bool bEnabled)
	{
		if (bEnabled) {
			// Enabling forces the state without SetState's guards; disabling leaves the state as
			// it is.
			m_ePreState = m_eCurState;
			m_eCurState = eEnemyState;
		}
		
		switch (eEnemyState) {
		case EnemyState.MOVE:
			m_Animation[m_MoveAnimationClip.name].enabled = bEnabled;
			break;

		// 피격, 즉사, 일반 공은 모두 동일하다.
		case EnemyState.DEAD:
		case EnemyState.DAMAGE:
			m_Animation[m_DamageAnimationClip.name].enabled = bEnabled;
			break;
		}
	}
}
