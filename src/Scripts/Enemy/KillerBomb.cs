using UnityEngine;

public class KillerBomb : Enemy
{
	// -------------------------------------------------------------------------
	//  Public Members
	// -------------------------------------------------------------------------
	public AnimationClip m_DamageAnimationClip;	// 피격 애니메이션

	// -------------------------------------------------------------------------
	//  Private Members
	// -------------------------------------------------------------------------
	private float m_fExpDis;
	private bool m_bIsDrop;

	// -------------------------------------------------------------------------
	//  Awake(), Start(), Update() - Unity에서 제공하는 메시지 기반 함수
	// -------------------------------------------------------------------------
	// 개체가 생성될 때 호출된다.
	public override void Awake()
	{
		base.Awake();

		if (m_DamageAnimationClip == null) {
		}
	}

	// 개체가 생성된 후 첫번째 프레임에 호출된다.
	public override void Start()
	{
		base.Start();

		// 타입에 따라 파라미터는 달라진다.
		m_fSHori = 10.0f;
		m_fMSpeed = 10.0f;
		// Mathf.Lerp clamps its factor, so m_fNum 1 gives 30, 2 gives 35, and 3 or more gives 40.
		m_fTSpeed = Mathf.Lerp(30.0f, 40.0f, (m_fNum - 1.0f) * 0.5f);
		m_fSSpeed = 10.0f;
		
		m_bIsDrop = false;
		
		// 특정 모드에서는 폭발 범위 차이
		if (GameManager.IsMode(PlayerMode.STANDING)) {
			m_fExpDis = 0.2f;
		}
		else {
			m_fExpDis = 6.5f;
		}
		
		// ice 설정
		m_vIcePos.Set(0.0f, 0.0f, -0.4f);
		m_vIceSize.Set (1.0f, 1.0f, 1.0f);
		m_tIceParent = transform.FindChild("em140_null");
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
		if (GameManager.m_fDistance <= m_fDis - 80.0f) {
			return;
		}

		int nTrack = m_nTrack;

		// 플레이어와의 차선 비교 연산 및 거리연산을 시도한다.
		if (m_nAI == 1) {
			// Once dropping, the bomb no longer steers; it explodes when a 3-unit forward ray hits
			// the Default, Obstacle or Player layer.
			if (m_bIsDrop) {
				if (RaycastHitProc(transform.forward, 3.0f)) {
					Explosion();
				}

				return;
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

			// 차선 이동 중인 경우에는 아래 코드를 실행시키지 않는다.
			if (m_fHori != m_fTHori) {
				return;
			}

			if (GameManager.m_oPlayer == null) {
				return;
			}

			float fDis = Vector3.Distance(transform.position, GameManager.m_oPlayer.transform.position); // 자신과 플레이어와의 거리
			// Between the blast threshold and 50 units the bomb follows the player's lane; at
			// exactly 14.5 + m_fExpDis this branch wins over the drop. Standing mode gives a
			// threshold of 14.7, other modes 21.
			if (fDis >= 14.5f + m_fExpDis && fDis <= 50.0f) {
				nTrack = GameManager.m_sCharacter.GetTrack(); // 플레이어 차선 구함

				// 플레이어와의 차선이 일치하지 않는 경우 차선 이동한다.
				if (m_nTrack != nTrack) {
					// nTrack becomes the lane difference, so m_fTHori moves 2.4 per lane and
					// m_nTrack lands on the player's lane.
					nTrack -= m_nTrack;
					m_fTHori += 2.4f * nTrack;
					m_nTrack += nTrack;
				}
			}
			else if (fDis <= 14.5f + m_fExpDis && !m_bIsDrop) {
				float fCY = GameManager.m_oPlayer.transform.position.y - transform.position.y;
				// Forward distance to the aim point: the gap, minus what both sides close in 0.02
				// seconds, minus the blast reach. For example, a gap of 20, speeds of 30 and 20,
				// and a reach of 6.5 give 20 - 50 * 0.02 - 6.5 = 12.5.
				float fMY = fDis - (m_fTSpeed + GameManager.m_sPlayer.GetMoveSpeed()) * 0.02f - m_fExpDis;
				Vector3 vEnd = transform.position + (transform.forward * fMY) + (transform.up * fCY);

				// Only the pitch is kept, tilting the bomb toward a point fCY higher or lower;
				// m_bIsDrop makes this aim happen once.
				m_fAngX = Quaternion.LookRotation(vEnd - transform.position).eulerAngles.x;
				m_bIsDrop = true;
			}
		}
	}

	public void AnimationProc()
	{
		if (m_Animation == null) {
			return;
		}

		switch (m_eCurState) {
		case EnemyState.DEAD:
		case EnemyState.DAMAGE:
			break;
		}
	}

	public override void SetState(EnemyState eNextState)
	{
		// 사망한 경우에는 아래 코드를 실행시키지 않는다.
		if (m_eCurState == EnemyState.DEAD) {
			return;
		}
		
		// 상태가 변경되지 않는 경우에는 아래 코드를 실행시키지 않는다.
		if (m_eCurState == eNextState) {
			return;
		}
		
		switch (eNextState) {
		case EnemyState.MOVE:
			break;

		case EnemyState.DEAD:
			m_Animation[m_DamageAnimationClip.name].wrapMode = WrapMode.Loop;
			m_Animation.CrossFade(m_DamageAnimationClip.name);

			// Ice 처리
			Transform oCastCollider = null;
			if (m_tIceParent) {
				m_tIceParent.GetComponent<SphereCollider>().enabled = false;
			}				
			if ((oCastCollider = transform.FindChild("CastCollider")) != null) {
				oCastCollider.gameObject.SetActive(false);
			}
	
			// 사망한 경우 필요한 처리한다.
			SetEnemyDead(true);
			break;

		// 피격 상태는 별도로 처리하지 않는다.
		case EnemyState.DAMAGE:
			// DAMAGE returns before the state fields are set, so SetState never enters DAMAGE for
			// this enemy.
			return;
		}
		
		// 새로운 상태로 변경한다.
		m_ePreState = m_eCurState;
		m_eCurState = eNextState;
	}

	public override void SetAnimationEnabled(EnemyState eEnemyState, bool bEnabled)
	{
		if (bEnabled) {
			// Enabling forces the state without SetState's DEAD and same-state guards; disabling
			// leaves the state as it is.
			m_ePreState = m_eCurState;
			m_eCurState = eEnemyState;
		}
		
		switch (eEnemyState) {
		case EnemyState.MOVE:
			break;

		// 피격, 즉사, 일반 공은 모두 동일하다.
		case EnemyState.DEAD:
		case EnemyState.DAMAGE:
			m_Animation[m_DamageAnimationClip.name].enabled = bEnabled;
			break;
		}
	}

	private bool RaycastHitProc(Vector3 vDir, float fDis)
	{
		RaycastHit oHitInfo;
		LayerMask nHitLayer = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Obstacle")) | (1 << LayerMask.NameToLayer("Player"));
		Debug.DrawLine(transform.position, transform.position + (vDir * fDis));
		if (Physics.Raycast(transform.position, vDir, out oHitInfo, fDis, nHitLayer)) {
			return true;
		}

		return false;
	}

	public override void SendDamage(GameObject oTarget)
	{
		// Any damage contact detonates the bomb, whatever oTarget is.
		Explosion();
	}
}
