using UnityEngine;

// 카메라 매니저 : "CameraManager" 태그 오브젝트 (카메라와 AudioSource).
// 트랙을 따라 플레이어 뒤에서 따라가고 (속도에 따라 거리, 끝 라인에서 옆 이동/회전), 흔들림, 보스 주시,
// 이벤트 스크립트 CAMERA 위치, BGM과 효과음 (GameManager.m_sSoundList).
public class CameraManager : MonoBehaviour
{
	const float CAMERA_HEIGHT		= 4.0f;			// 플레이어 위 높이
	const float CAMERA_NEAR			= 7.0f;			// 느릴 때 뒤 거리
	const float CAMERA_FAR			= 9.0f;			// 빠를 때 뒤 거리
	const float CAMERA_SIDE			= 1.2f;			// 끝 라인일 때 옆 이동
	const float CAMERA_TURN			= 5.0f;			// 끝 라인일 때 회전 (도)
	const float CAMERA_SPEED		= 10.0f;		// 위치 변화 속도 (초당)
	const float LOOK_AHEAD			= 6.0f;			// 플레이어 앞 주시 거리
	const float LOOK_HEIGHT			= 1.5f;			// 주시 높이
	const float VIBRATE_TIME		= 0.5f;			// 흔들림 시간
	const float VIBRATE_SCALE		= 20.0f;		// 흔들림 값 -> 거리

	private GameObject	m_oTarObj;					// 주시 대상 (보스 사망)

	private Vector3		m_vOffset;					// 현재 위치 (트랙 방향 기준)
	private Vector3		m_vScriptPos;				// CAMERA 명령 위치 (트랙 방향 기준)
	private bool		m_bScriptPos;

	private float		m_fTarDis;					// 뒤 거리
	private float		m_fTarHori;					// 옆 이동
	private float		m_fTurn;
	private float		m_fTarTurn;

	private float		m_fVibValue;				// 흔들림
	private float		m_fVibTime;

	void Awake()
	{
		m_oTarObj		= null;
		m_bScriptPos	= false;
		m_vScriptPos	= Vector3.zero;
		m_fTarDis		= CAMERA_NEAR;
		m_fTarHori		= 0.0f;
		m_fTurn			= 0.0f;
		m_fTarTurn		= 0.0f;
		m_fVibValue		= 0.0f;
		m_fVibTime		= 0.0f;
		m_vOffset		= new Vector3(0.0f, CAMERA_HEIGHT, -CAMERA_NEAR);
	}

	void LateUpdate()
	{
		if (GameManager.IsPause() || GameManager.IsStop()) return;
		if (GameManager.m_oPlayer == null) return;

		Transform tPlayer = GameManager.m_oPlayer.transform;

		// 트랙 방향과 라인 중앙
		Vector3 vDir = GameManager.m_vMoveDir == Vector3.zero ? tPlayer.forward : GameManager.m_vMoveDir;
		Vector3 vBase = GameManager.m_vNavigation == Vector3.zero ? tPlayer.position : GameManager.m_vNavigation;
		Quaternion qDir = Quaternion.LookRotation(vDir);

		// 위치
		Vector3 vTarOffset = m_bScriptPos ? m_vScriptPos : new Vector3(m_fTarHori, CAMERA_HEIGHT, -m_fTarDis);
		m_vOffset = Vector3.MoveTowards(m_vOffset, vTarOffset, CAMERA_SPEED * Time.deltaTime);
		m_fTurn = Mathf.MoveTowards(m_fTurn, m_fTarTurn, CAMERA_TURN * 2.0f * Time.deltaTime);

		Vector3 vPos = vBase + qDir * m_vOffset;

		// 흔들림
		if (m_fVibTime > 0.0f)
		{
			float fVib = m_fVibValue * VIBRATE_SCALE * (m_fVibTime / VIBRATE_TIME);
			vPos += new Vector3(Random.Range(-fVib, fVib), Random.Range(-fVib, fVib), Random.Range(-fVib, fVib));
			m_fVibTime -= Time.deltaTime;
		}

		transform.position = vPos;

		// 주시 (보스 사망 중에는 보스)
		Vector3 vLook = (m_oTarObj != null ? m_oTarObj.transform.position : vBase + vDir * LOOK_AHEAD) + Vector3.up * LOOK_HEIGHT;
		if (vLook != vPos)
		{
			transform.rotation = Quaternion.LookRotation(vLook - vPos) * Quaternion.Euler(0.0f, m_fTurn, 0.0f);
		}
	}

	// 속도 비율 (0 = 최대 속도의 절반, 1 = 최대 이상) -> 뒤 거리
	public void SetPosition(float fPercent)
	{
		m_fTarDis = Mathf.Lerp(CAMERA_NEAR, CAMERA_FAR, fPercent);
	}

	// 끝 라인 : 방향 (-1 왼쪽, 0 가운데, 1 오른쪽)으로 회전, fHori 만큼 옆 이동
	public void SetTarHori(int nDir, float fHori)
	{
		m_fTarTurn = nDir * CAMERA_TURN;
		m_fTarHori = fHori * CAMERA_SIDE;
	}

	// 흔들림
	public void RecvVibrate(float fValue)
	{
		m_fVibValue = fValue;
		m_fVibTime = VIBRATE_TIME;
	}

	// 주시 대상 (없어지면 플레이어로 돌아감)
	public void RecvTarObj(GameObject oTarObj)
	{
		m_oTarObj = oTarObj;
	}

	// 이벤트 스크립트 CAMERA x y z : 트랙 방향 기준 위치 (x 오른쪽, y 위, z 앞), 0 0 0 = 보통 위치
	public void RecvPosition(Vector3 vPos)
	{
		m_vScriptPos = vPos;
		m_bScriptPos = (vPos != Vector3.zero);
	}

	// BGM : AudioClip 리소스 경로 (GameInfo), 옵션에서 BGM을 끄면 재생하지 않음
	public void PlayBGSound(string sName)
	{
		AudioClip aClip = null;

		if (string.IsNullOrEmpty(sName) || sName.Equals("0")) return;
		if ((aClip = Resources.Load(sName, typeof(AudioClip)) as AudioClip) == null) return;
		if (audio.clip == aClip && audio.isPlaying) return;

		audio.clip = aClip;
		audio.loop = true;

		if (GlobalObj.rockManUIMain != null && GlobalObj.rockManUIMain.m_bgmAudioSource != null &&
			GlobalObj.rockManUIMain.m_bgmAudioSource.enabled == false) return;

		audio.Play();
	}

	// 효과음 : GameManager.m_sSoundList 인덱스 (-1 = 없음), 옵션의 효과음 볼륨
	public void PlayEffSound(int nIndex)
	{
		if (nIndex < 0 || GameManager.m_sSoundList == null || nIndex >= GameManager.m_sSoundList.Count) return;

		audio.PlayOneShot(GameManager.m_sSoundList[nIndex].aClip, NGUITools.soundVolume);
	}
}
