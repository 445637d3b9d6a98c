using UnityEngine;
using System.Collections.Generic;

public class Bullet : MonoBehaviour
{
    protected SphereCollider m_cCollider;               // 구체 충돌체
    protected LayerMask m_lmMask;                       // Layer 마스크
    protected GameObject m_oPlayer;                     // 발사한 객체
    protected GameObject m_oTarget;                     // 유도탄의 타겟

    /// <summary>
    /// Created only in Start for types 3 and 4. When null, hits are not de-duplicated. It holds
    /// instance IDs of root transforms.
    /// </summary>
    protected List<int> m_nDamageList;                  // 데미지 리스트

    /// <summary>
    /// Table index, also sent back in RecvReturnBul.
    /// </summary>
    private int m_nIndex;                               // 인덱스
    private int m_nTrack;                               // 누적 횟수

    protected int m_nType;                              // 총기 타입
    protected int m_nEffect;                            // 생존 시간 효과
    protected int m_nFloor;                             // 충돌 효과
    protected int m_nPro;                               // 프로 넘버
    protected bool m_bBoss;                             // 보스전 총기
    protected bool m_bSkill;                            // 스킬 총기

    protected float m_fAT;                              // 공격력
    protected float m_fSP;                              // 발사 속도
    protected float m_fLen;                             // 최대 시간
    protected int   m_nEffCnt;                          // 타격 지점에서 발생되는 폭탄의 횟수
    protected bool  m_bIsBack;                          // 돌아오는 상태 판단
    protected float m_fRadius;                          // 반지름

    private float m_fApex;                              // 투사체 역학의 최고점_1회 타격
    private float m_fATime;                             // 공격 발사 시간
    private float m_fTTime;                             // 타격 틱
    protected float m_fMTime;                           // 생존 시간
    protected float m_fETime;                           // 지속 시간

    protected float m_fGAccel;                          // 중력 가속도 ( slow_up )
    protected float m_fSpeed;                           // 오브젝트 이동속도벡터의 크기

    protected Vector3 m_vSPos;                          // 시작 위치의 좌표
    protected Vector3 m_vTPos;                          // 도착 위치의 좌표
    protected Vector3 m_vSpeed;								// 오브젝트 이동속도벡터 ( slow_up )

    /*========================================================
         F U N C T I O N    P R O C E D U R E
    ========================================================*/
    public virtual void Awake()
    {
        m_cCollider = null;
        m_oPlayer = null;
        m_oTarget = null;

        m_nDamageList = null;

        m_nIndex = 0;
        m_nTrack = 0;

        // -1 makes Update do nothing. Start reads m_nType and m_oPlayer, so RecvInit has to arrive
        // between instantiation and the first frame, as CreateEffect does it.
        m_nType = -1;
        m_nEffect = 0;
        m_nFloor = 0;
        m_nPro = 0;

        m_fAT = 0f;
        m_fSP = 0f;
        m_fLen = 0f;
        m_bBoss = false;
        m_bSkill = false;
        m_nEffCnt = 0;
        m_bIsBack = false;
        // The radius used when Start finds no collider to read.
        m_fRadius = 0.6f;

        m_fApex = 0f;
        m_fATime = 0f;
        m_fMTime = 0f;
        m_fTTime = 0f;
        m_fETime = 0f;

        m_fGAccel = 0f;

        m_vSPos = Vector3.zero;
        m_vTPos = Vector3.zero;
        m_vSpeed = Vector3.zero;
    }

    // The Start function is called before the first frame update
    public virtual void Start()
    {
        // 몹_이펙트/ 암살자_낙하 궤도 이펙트는 충돌체 생성 X
        if ((m_nType == 0 && m_nPro == 3) || m_nPro == 6)
            ;
        else
        {
            // 충돌 마스크
            m_lmMask = (1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Bomb") | 1 << LayerMask.NameToLayer("CastCollider"));

            // 플레이어 총기
            if (m_oPlayer != null && m_oPlayer.CompareTag("Player"))
            {
                // The shooter's tag picks the side. A null shooter falls into the enemy branch.
                gameObject.layer = LayerMask.NameToLayer("Bullet");
                // If the layer name is missing, NameToLayer gives -1 and the bit ends up as 31.
                m_lmMask |= (1 << (LayerMask.NameToLayer("EnemyCastCollider") & 31));
            }
            // 적 총기
            else
            {
                gameObject.layer = LayerMask.NameToLayer("EnemyBullet");
                m_lmMask |= (1 << (LayerMask.NameToLayer("PlayerCastCollider") & 31));
            }
        }

        // 총알 충돌체 반지름 변수 초기화
        if (m_nType == 1 || m_nType == 2 || m_nType == 3 || m_nType == 6 || m_nType == 7 ||
            m_nType == 10 || m_nType == 11)
        {
            // Sphere Collider
            if (GetComponent<SphereCollider>() != null)
                m_fRadius = this.GetComponent<SphereCollider>().radius;

            // Box Collider
            else if (GetComponent<BoxCollider>() != null)
                m_fRadius = this.GetComponent<BoxCollider>().size.y;
        }

        // 안전한 관통 처리
        if (m_nType == 3 || m_nType == 4)
            m_nDamageList = new List<int>();
    }

	// The Update function is called once per frame
	public virtual void Update()
    {
        // 게임이 정지
        if (GameManager.IsPause() || GameManager.IsStop())
            return;

        Vector3 vSpeed = Vector3.zero;
        Vector3 vPos = Vector3.zero;

        switch (m_nType)
        {
            //--------------------------------- 미초기화 ---------------------------------
            case -1:
                return;
            //--------------------------------- 시한 폭탄 ---------------------------------
            case 0:
                // Type 0 with pro 3 is removed as soon as an event starts.
                if (GameManager.IsMode(PlayerMode.EVENTING) && m_nPro == 3)
                {
                    // Deactivating first stops further callbacks this frame, since Destroy only
                    // takes effect at the end of the frame.
                    gameObject.SetActive(false);
                    Destroy(gameObject);
                    return;
                }

                // 지속시간이 존재하면 생존 시간 체크
                if (m_fETime > 0.0f)
                {
                    // Lifetime uses real frame time, unlike movement.
                    m_fMTime += Time.deltaTime;
                    if (m_fMTime >= m_fETime)
                    {
                        gameObject.SetActive(false);
                        Destroy(gameObject);
                    }
                }
                return;
            //--------------------------------- 일직선 ---------------------------------
            case 1:
            case 7:
                // 보석 돌리기
                if (transform.FindChild("em160-11") != null)
                    transform.FindChild("em160-11").Rotate(Vector3.right, 30f, Space.World);

                // Movement steps by a fixed 0.02 per Update rather than Time.deltaTime, so
                // distance per frame is m_fSpeed * 0.02 whatever the frame time. For example,
                // speed 50 moves 1 unit each frame.
                vPos = transform.position + transform.forward * (m_fSpeed * 0.02f);
                vSpeed = vPos - transform.position;

                break;
            //--------------------------------- 약간 포물선 ---------------------------------
            case 2:
                m_fMTime += 0.02f;
                // Position is start + v*t - g*t²/2 up, with t advancing 0.02 per frame.
                vPos = (m_vSPos + m_vSpeed * m_fMTime) - (Vector3.up * 0.5f * m_fGAccel * (m_fMTime * m_fMTime));
                vSpeed = vPos - transform.position;

                break;
            //--------------------------------- 돌려차기 / 도끼투척 ---------------------------------
            case 3:
                transform.Rotate(Vector3.up, 30f, Space.World);     // 스핀 연출

                // 복귀 상태
                if (m_bIsBack)
                {
                    Transform tBulletPos = null;

                    // 복귀할 지점이 없으면 삭제
                    if (m_oPlayer == null || (tBulletPos = m_oPlayer.transform.FindChild("BulletPos_1")) == null)
                    {
                        // With no return point, the axe is removed without sending a recovery
                        // message.
                        gameObject.SetActive(false);
                        Destroy(gameObject);
                        return;
                    }
                    // 복귀 총기 근처
                    else if (Vector3.Distance(transform.position, tBulletPos.position) <= 1f)
                    {
                        // 플레이어에게 표창 회수 메시지
                        m_oPlayer.SendMessage("RecvReturnBul", m_nIndex, SendMessageOptions.DontRequireReceiver);
                        gameObject.SetActive(false);
                        Destroy(gameObject);
                        return;
                    }
                    // 복귀 (가속화)
                    else
                    {
                        // The lerp factor is m_fSP * 0.02, so at m_fSP 50 or more the speed jumps
                        // straight to m_fSP. At 20 it goes 0, 8, 12.8, 15.7 and so on. After an
                        // obstacle hit m_fSP is 0, the factor is 0, and the axe returns at the
                        // speed it had when it hit.
                        m_fSpeed = Mathf.Lerp(m_fSpeed, m_fSP, m_fSP * 0.02f);

                        // MoveTowards never overshoots the return point.
                        vPos = Vector3.MoveTowards(transform.position, tBulletPos.position, m_fSpeed * 0.02f);
                        vSpeed = vPos - transform.position;
                    }
                }
                // 사거리에 도달하면
                else if (Vector3.Distance(m_vSPos, transform.position) >= m_fLen)
                {
                    // This frame vSpeed stays zero, so the sweep has no length and the axe snaps
                    // to m_vTPos. Clearing the list lets the return trip hit the same targets
                    // again.
                    vPos = m_vTPos;
                    m_vSPos = m_vTPos = Vector3.zero;
                    m_fSpeed = 0f;
                    m_bIsBack = true;
                    m_nDamageList.Clear();
                }
                else
                {
                    // Only the direction of m_vSpeed is used, since its length is the range.
                    vPos = transform.position + (m_vSpeed.normalized * m_fSpeed * 0.02f);
                    vSpeed = vPos - transform.position;
                }

                break;
            //--------------------------------- Ray ---------------------------------
            case 4:
                // 파라미터의 원뿔을 확장하다가 유지시간이 경과하면 삭제
                if (m_cCollider != null && m_fSP > 0f)
                {
                    // The sphere grows by m_fSP * 0.02 per frame until it reaches m_fLen. Then the
                    // collider is removed and no more hits happen, while the lifetime keeps
                    // running.
                    if (m_cCollider.radius < m_fLen)
                        m_cCollider.radius += m_fSP * 0.02f;
                    else
                    {
                        Destroy(m_cCollider);
                        m_cCollider = null;
                    }
                }
                // 지속시간이 존재하면 생존 시간 체크
                if (m_fETime > 0.0f && m_fETime > m_fMTime)
                    m_fMTime += Time.deltaTime;
                // A lifetime of 0 removes the ray on its first Update.
                if (m_fETime <= m_fMTime)
                {
                    gameObject.SetActive(false);
                    Destroy(gameObject);
                }
                return;
            //--------------------------------- 아파치 ---------------------------------
            case 5:
                float fLimit = 15.0f;

                // 일정 고도 이하로 내려가면 속도감 상승
                if (transform.position.y <= fLimit)
                    m_fSpeed = Mathf.Lerp(m_fSpeed, 30f, 0.19999999f);

                // The Apache shot travels along its own down axis.
                vPos = transform.position - (transform.up * m_fSpeed * 0.02f);
                vSpeed = vPos - transform.position;
                break;
            //--------------------------------- 유도탄 ---------------------------------
            case 6:
                m_fETime -= 0.02f;
                // 타겟 없는 경우. 지점으로 도착하면
                if (m_oTarget == null && Vector3.Distance(transform.position, m_vTPos) <= 1f)
                {
                    CreateEffect(transform.position, transform.rotation, null);
                    gameObject.SetActive(false);
                    Destroy(gameObject);
                    return;
                }
                else
                {
                    Vector3 vDir = Vector3.zero;

                    if (m_oTarget != null)
                    {
                        // Aims one unit above the target's pivot along its own up axis.
                        vDir = (m_oTarget.transform.position + (m_oTarget.transform.up * 1f)) - transform.position;
                        m_vTPos = m_oTarget.transform.position;
                    }
                    else
                        vDir = m_vTPos - transform.position;

                    // 지정한 지점을 향해 회전
                    transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(vDir), 10f);

                    // 정면으로 지속적으로 전진
                    vPos = transform.position + (transform.forward * m_fSpeed * 0.02f);
                    vSpeed = vPos - transform.position;
                }
                break;
            //--------------------------------- 수류탄 ---------------------------------
            case 8:
                // 지속시간이 존재하면 생존 시간 체크
                if (m_fETime > 0.0f)
                {
                    m_fMTime += Time.deltaTime;
                    if (m_fMTime >= m_fETime)
                    {
                        gameObject.SetActive(false);
                        Destroy(gameObject);
                    }
                    else if(m_nEffCnt > 0)
                    {                                            
                        // 타격 반복
                        m_fTTime -= 0.02f;
                        if (m_fTTime <= 0.0f)
                        {
                            // 23-10-25
                            // 나선 형태로 폭발이 확장됨 ( 오브젝트 간격을 벌림 )
                            // 1번은 위, 3번은 가운데, 2번은 아래
                            if (Mathf.Abs(m_nTrack + m_nEffCnt) < 3)
                                CreateEffect(transform.position + transform.right * (2.4f * -m_nEffCnt), transform.rotation, null);

                            if (Mathf.Abs(m_nTrack - m_nEffCnt) < 3)
                                CreateEffect(transform.position + transform.right * (2.4f * m_nEffCnt), transform.rotation, null);

                            m_nEffCnt--;
                            // Adding the period instead of resetting keeps the overshoot, so
                            // pulses do not drift.
                            m_fTTime += m_fATime;
                        }
                    }
                }
                return;
            //--------------------------------- 보스_기총소사 ---------------------------------
            case 9:
                vPos = transform.position + (transform.forward * m_fSpeed * 0.02f);
                vSpeed = vPos - transform.position;

                break;
            //--------------------------------- 화염 ---------------------------------
            case 10:
                return;
            //--------------------------------- 도깨비 불 ---------------------------------
            case 11:
                // 23-10-24
                // 발사 되고 잠깐 순항 한 뒤 바로 돌아옴 ( 도끼와 흡사 )
                if (m_fATime > 0.0f)
                {
                    m_fATime -= 0.02f;
                    // While m_fATime lasts, it cruises at half speed.
                    vPos = transform.position + (transform.forward * (m_fSpeed * 0.5f) * 0.02f);
                    vSpeed = vPos - transform.position;
                }
                // 발사 후, 잠깐 순항 후 반대편에서 등장
                else if (m_bIsBack)
                {
                    vPos = transform.position + (transform.forward * m_fSpeed * 0.02f);
                    vSpeed = vPos - transform.position;
                }
                else
                {
                    Vector3 vTarget = Vector3.zero;

                    // 탄 궤적 변경
                    if (GameManager.m_oPlayer != null)
                        vTarget = GameManager.m_oPlayer.transform.position + (GameManager.m_oPlayer.transform.up * Random.Range(0, 2));
                    else
                        vTarget = GameManager.m_oNavigation.transform.position + (GameManager.m_oNavigation.transform.right * Random.Range (-2, 3));

                    // On the turning frame the bullet does not move. vSpeed is the unit forward,
                    // so the sweep checks one unit ahead. From the next frame on it flies
                    // straight.
                    transform.rotation = Quaternion.LookRotation(vTarget - transform.position);

                    vPos = transform.position;
                    vSpeed = transform.forward;
                    m_bIsBack = true;
                }

                break;
        }

        // 피격 체크
        if (CastHitProc(transform.position, vPos, vSpeed.normalized, vSpeed.magnitude)) return;

        // 새로운 좌표로 이동
        transform.position = vPos;

        // 발사한 객체 기준 사거리 확인 ( 일직선, 유도탄, 도깨비 불 )
        if (m_oPlayer != null && (m_nType == 1 || m_nType == 6 || m_nType == 11))
        {
            // 최대 사거리 확인
            if (Vector3.Distance(transform.position, m_oPlayer.transform.position) > m_fLen)
            {
                CreateEffect(transform.position, transform.rotation, null);
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
        }
        // 플레이어 기준 사거리 확인
        else
        {
            // 최대 사거리 확인 ( 포물선, 왕복 총기 제외 )
            if (m_nType != 2 && m_nType != 3 && Vector3.Distance(transform.position, GameManager.m_oPlayer.transform.position) > m_fLen)
            {
                gameObject.SetActive(false);
                Destroy(gameObject);
            }
        }
    }

    //-----등록된 총기 정보를 갱신하는 함수
	public virtual void RecvInit(BulletInit sBullet)
    {
        BulletInfo sInfo = GameManager.m_sBulletInfo[(int)sBullet.nType];

        m_nType = sInfo.nType;                                                  // 공격 타입
        m_bBoss = (sInfo.nSkill == 2) ? true : false;                           // 보스전 총기
        m_bSkill = (sInfo.nSkill == 1) ? true : false;                          // 스킬 총기   
        // The table stores indices plus one, so 0 means no effect and becomes -1, which
        // CreateEffect skips. A table value of 5 refers to entry 4.
        m_nEffect = sInfo.nEffect - 1;                                          // 생존 만료시
        m_nFloor = sInfo.nFloor - 1;                                            // 충돌 바닥
        m_nPro = sInfo.nPro;                                                    // 프로토타입
        m_fSP = sInfo.fSP;                                                      // 발사 속도
        // The level bonus in fSpeed also extends the range.
        m_fLen = (sInfo.fLen) + sBullet.fSpeed;                                 // 사거리
        m_nIndex = (int)sBullet.nType;                                          // 인덱스
        m_nTrack = (int)sBullet.nTrack;                                         // 누적 횟수
        m_fAT = sBullet.fAttack * sInfo.fAT;                                    // 데미지
        m_oPlayer = sBullet.oPlayer;                                            // 총기 힌트 객체
        m_bIsBack = false;                                                      // 총기 상태
        
        switch (m_nType)
        {
            //--------------------------------- 시한 폭탄 ---------------------------------
            case 0:
                m_fETime = sInfo.fETime + 0f;                                   // 지속 시간
                m_fMTime = 0.0f;                                                // 생존 시간 초기화
                break;
            //--------------------------------- 일직선 ---------------------------------
            case 1:
            case 7:
                m_fSpeed = m_fSP + sBullet.fSpeed;                              // 오브젝트 이동속도
                break;
            //--------------------------------- 약간 포물선 ---------------------------------
            case 2:
                m_fSpeed = m_fSP + sBullet.fSpeed;                              // 오브젝트 이동속도 ( 레벨만큼 속도 증가 )
                m_vSPos = transform.position;                                   // 시작 위치의 좌표
                m_vTPos = transform.position + (transform.forward * m_fLen);    // 도착 위치의 좌표
                m_fApex = sInfo.fApex;                                          // 아치형 최대 높이
                m_fATime = sInfo.fATime;                                        // 투사체 속도계산시 x,z 속도가 2배 이상 차이나지 않게 권고
                m_fMTime = 0f;                                                  // 이동 경과시간 초기화

                float h = m_fApex;
                // The target lies along forward, so dx is forward.y * m_fLen. A level shot gives
                // dx 0.
                float dx = m_vTPos.y - m_vSPos.y;

                // g = 2h/T² and vy = sqrt(2gh) = 2h/T make the arc peak h units up exactly fATime
                // seconds after firing. fATime must be above zero.
                m_fGAccel = 2 * h / (m_fATime * m_fATime);                      // 중력 가속도 ( + 레벨만큼 가속 증가 )
                m_vSpeed.y = Mathf.Sqrt(2f * m_fGAccel * h);                    // 중력 가속도가 걸리는 Y축 이동속도
                // Flight time is the later root of vy*t - g*t*t/2 = dx. With apex 2 and fATime 1:
                // g = 4 and vy = 4. A level shot (dx 0) gives t = (8 + 8) / 8 = 2, so the fall
                // takes as long as the rise. The target may not sit higher than the apex above the
                // start, or the square root gets a negative argument.
                m_fTTime = (2f * m_vSpeed.y + Mathf.Sqrt((-2f * m_vSpeed.y) * (-2f * m_vSpeed.y) - 4f * m_fGAccel * (2f * (dx)))) / (2f * m_fGAccel);
                // Horizontal speed is chosen so x and z cover the whole range in the same time the
                // vertical arc returns to dx. For example, range 20 over time 2 moves 10 units per
                // second.
                m_vSpeed.x = (m_vTPos.x - m_vSPos.x) / m_fTTime;
                m_vSpeed.z = (m_vTPos.z - m_vSPos.z) / m_fTTime;

                m_fETime = m_fTTime + sInfo.fETime;
                break;
            //--------------------------------- 돌려차기 / 도끼투척 ---------------------------------
            case 3:
                // Type 3 adds half the bonus to the range again. With fLen 10 and fSpeed 4 the
                // range becomes 10 + 4 + 2 = 16.
                m_fSP = m_fSP + sBullet.fSpeed;                                 // 발사 속도 ( 레벨만큼 속도 증가 )
                m_fLen = m_fLen + sBullet.fSpeed * 0.5f;                        // 최대 이동 시간 ( 레벨만큼 시간 증가 )
                m_fSpeed = m_fSP;                                               // 오브젝트 이동속도
                m_vSPos = transform.position;                                   // 시작 위치의 좌표
                m_vTPos = transform.position + (transform.forward * m_fLen);    // 도착 위치의 좌표
                m_vSpeed = m_vTPos - m_vSPos;                                   // 질주할 궤도의 방향

                break;
            //--------------------------------- Ray ---------------------------------
            case 4:
                // 원뿔을 생성
                if ((m_cCollider = GetComponent<SphereCollider>()) == null)
                {
                    gameObject.SetActive(false);
                    Destroy(gameObject);
                    return;
                }

                // m_fATime is reused here as the camera shake time.
                m_fATime = sInfo.fATime;                                        // 화면 흔들림
                m_fETime = sInfo.fETime;                                        // 지속 시간
                m_fMTime = 0.0f;                                                // 생존 시간 초기화

                if (m_fATime > 0f)
                    GameManager.m_sCameraManager.RecvVibrate(m_fATime);

                break;
            //--------------------------------- 아파치 ---------------------------------
            case 5:
                m_fSpeed = m_fSP;                                               // 오브젝트 이동속도
                break;
            //--------------------------------- 유도탄 ---------------------------------
            case 6:
                // m_fETime is reused as a fixed countdown of 1.
                m_fETime = 1.0f;                                                // 지속 시간 ( 자동 조준, 비회전 시간 )
                m_fSpeed = sBullet.fSpeed + m_fSP;                              // 오브젝트 이동속도

                // 네비게이션이 존재하면
                if (GameManager.m_oNavigation != null)
                {
                    // 네비게이션을 기준으로 일정 거리 떨어진 지점으로 낙하
                    m_vTPos = GameManager.m_oNavigation.transform.position + 
                              (GameManager.m_oNavigation.transform.forward * 50f) + 
                              (GameManager.m_oNavigation.transform.up * -1f) + 
                              (GameManager.m_oNavigation.transform.right * Random.Range(-2, 3));
                }

                break;
            //--------------------------------- 수류탄 ---------------------------------
            case 8:
                // A single pulse. m_nEffCnt reaches 0 after the first blast.
                m_nEffCnt = 1;                                                  // 고정 횟수
                m_fATime = sInfo.fATime;                                        // 타격 주기
                m_fETime = sInfo.fETime;                                        // 지속 시간
                m_fTTime = m_fATime;
                m_fMTime = 0.0f;                                                // 생존 시간 초기화
                break;
            //--------------------------------- 보스_기총소사 ---------------------------------
            case 9:
                // Integer Random.Range(-3, 10) yields -3 to 9, so the speed ranges from 0.7 to 1.9
                // times m_fSP.
                m_fSpeed = m_fSP + (m_fSP * Random.Range(-3, 10) / 10f);        // 총기 강화로 상승하는 t_fSP에서 0.7 ~ 1.2% 오차로 유동

                transform.localEulerAngles = Vector3.zero;                      // 로테이션 각도 초기화

                // The rotation is reset first so the offsets use world-aligned axes. Forward is
                // offset by -5 to 4.
                m_vTPos = transform.position - (transform.up * 40f) + (transform.right * Random.Range(-2, 3)) + (transform.forward * Random.Range(-5, 5));
                transform.LookAt(m_vTPos);

                break;
            //--------------------------------- 도깨비 불 ---------------------------------
            case 11:
                // 발사 랜덤 오차, 1/5
                m_fSpeed = m_fSP + (m_fSP * (Random.Range(-2, 3) / 10f));
                m_fATime = sInfo.fATime;                                        // 타겟을 탐색할 때까지 걸리는 시간 측정
                break;
        }
        // 총 격발 소리
        switch(m_nIndex)
		{
            case 11:
			case 41:
			case 42:
			case 63:
			case 21:
				GameManager.m_sCameraManager.PlayEffSound((int)t_EffSound.SFX_PLAYER_GUN_2);
				break;

			case 12:
			case 64:
				GameManager.m_sCameraManager.PlayEffSound((int)t_EffSound.SFX_PLAYER_GUN_3);
				break;
		}
	}

	// 다른 총알과 충돌하면 이펙트를 생성하고 삭제
	public void RecvDestroy(Vector3 vPos)
    {
        // 예외 처리 3:돌려차기 / 도끼투척, 7:일직선(벽관통), 보스전 총기
        if (m_nType == -1 || m_nType == 3 || m_nType == 7 || m_bBoss)
            return;

        // 충돌 지점에 이펙트 생성
        CreateEffect(vPos, transform.rotation, null);
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    // 유도탄의 타겟 지점을 초기화
    public void RecvTarget(GameObject oTarget)
    {
        // With a null target the missile heads for m_vTPos.
        m_oTarget = oTarget;
    }

    public void CreateEffect(Vector3 vPos, Quaternion qRot, string sTag)
    {
        GameObject oObj = null;
        BulletInit sBullet;

        // 생성 후 폭발_이펙트 오브젝트 인덱스가 0보다 크면 생성
        if (m_nEffect >= 0)
        {
            // The spawned effect gets fSpeed 0, so its speed and range come from the table alone.
            // It inherits track, attack and shooter. A failed spawn also skips the floor effect.
            oObj = Instantiate(GameManager.m_oObjList[GameManager.m_sBulletInfo[m_nEffect].nModel].oModel, vPos, qRot) as GameObject;

            if (oObj == null)
                return;

            sBullet.nType = m_nEffect;
            sBullet.nTrack = m_nTrack;
            sBullet.fSpeed = 0f;
            sBullet.fAttack = m_fAT;
            sBullet.oPlayer = m_oPlayer;
            oObj.SendMessage("RecvInit", sBullet, SendMessageOptions.DontRequireReceiver);
        }

        // 생성 후 충돌_이펙트 오브젝트 인덱스가 0보다 크면 생성
        if (m_nFloor >= 0 && sTag != null && sTag.Equals("Untagged"))
        {
            oObj = Instantiate(GameManager.m_oObjList[GameManager.m_sBulletInfo[m_nFloor].nModel].oModel, vPos, qRot) as GameObject;

            if (oObj == null)
                return;

            sBullet.nType = m_nFloor;
            sBullet.nTrack = m_nTrack;
            sBullet.fSpeed = 0f;
            sBullet.fAttack = m_fAT;
            sBullet.oPlayer = m_oPlayer;
            oObj.SendMessage("RecvInit", sBullet, SendMessageOptions.DontRequireReceiver);
        }
    }

    //-----중복 데미지 방지 함수_23-10-17
    public int FindDamageObjID(Transform tObj)
    {
        // Collider가 없으면 반환
        if(tObj == null)
            return 0;

        // tObj의 최상위 부모를 찾아갑니다. (군집몹 대비)
        while (tObj.parent != null)
            tObj = tObj.parent;

        // 이미 데미지를 준 대상이면 0 반환
        for (int i = 0; i < m_nDamageList.Count; i++)
        {
            if (m_nDamageList[i] == tObj.GetInstanceID())
                return 0;
        }
        
        return tObj.GetInstanceID();
    }

    // 충돌체에 따른 공통 필터링
    public virtual bool ColliderProc(Collider cCollider, Vector3 vHit)
    {
        if(m_nType == 3)
        {
            // A returning axe that touches its shooter is recovered here as well as in Update.
            if (m_bIsBack && m_oPlayer == cCollider.gameObject)
            {
                m_oPlayer.SendMessage("RecvReturnBul", m_nIndex, SendMessageOptions.DontRequireReceiver);
                gameObject.SetActive(false);
                Destroy(gameObject);

                return false;
            }
        }
        else if(m_nType == 0 && m_nPro == 3)
        {
            // 총기 _ 반환을 위한 궤적기록_충돌_플레이어 ( 낙하 궤도 )
            if (m_oPlayer == cCollider.gameObject)
            {
                m_oPlayer.SendMessage("RecvSlideRun", SendMessageOptions.DontRequireReceiver);
                gameObject.SetActive(false);
                Destroy(gameObject);

                return false;
            }
        }

        // 충돌체 태그를 확인하여 적, 벽, 오브젝트를 걸러줍니다
        if (cCollider.gameObject.CompareTag("Weak") ||
            cCollider.gameObject.CompareTag("Enemy") ||
            cCollider.gameObject.CompareTag("JumpEnemy") ||
            cCollider.gameObject.CompareTag("Player"))
        {
            // 중복 데미지 방지
            if (m_nDamageList != null)
            {
                int nObjID = FindDamageObjID(cCollider.transform);
                if (nObjID == 0) return false;

                m_nDamageList.Add(nObjID);
            }

            Damage damage;

            // 급소 판별
            damage.fDamage = (cCollider.gameObject.CompareTag("Weak") ? 2 : 1) * m_fAT;
            damage.nPro = m_nPro;
            damage.fAlpha = 1.0f;
            damage.bDot = false;
            damage.bSkip = false;
            damage.bSkill = m_bSkill;
            damage.bCritical = cCollider.gameObject.CompareTag("Weak") ? true : false;

            // SendMessageUpwards lets a damage handler on a parent receive hits on child
            // colliders.
            cCollider.gameObject.SendMessageUpwards("RecvDamage", damage, SendMessageOptions.DontRequireReceiver);
        }
        else if (cCollider.gameObject.CompareTag("Obstacle"))
        {
            // 돌려차기 관통탄 초기화
            if (m_nType == 3)
            {
                // The return trip starts here. The list is cleared before the de-duplication
                // below, so this obstacle becomes the first entry of the return trip.
                m_fMTime = m_fTTime = 0f;                       // 경과 시간, 너무 짧은 진행 반대방향 관통 반환의 경우_Clear
                m_vSPos = m_vTPos = Vector3.zero;                   
                m_fSP = 0f;
                m_bIsBack = true;

                m_nDamageList.Clear();
            }
            // 수류탄 관통
            else if(m_nType == 8) 
                return false;

            // 중복 데미지 방지
            if (m_nDamageList != null)
            {
                int nObjID = FindDamageObjID(cCollider.transform);
                if (nObjID == 0) return false;

                m_nDamageList.Add(nObjID);
            }

            Damage damage;
            damage.fDamage = m_fAT;
            damage.nPro = m_nPro;
            damage.fAlpha = 1.0f;
            damage.bDot = false;
            damage.bSkip = false;
            damage.bSkill = m_bSkill;
            damage.bCritical = false;

            cCollider.gameObject.SendMessageUpwards("RecvDamage", damage, SendMessageOptions.DontRequireReceiver);
        }
        else if (cCollider.gameObject.CompareTag("Untagged"))
        {
            // 돌려차기_땅에 박히는 경우
            if (m_nType == 3)
            {
                m_fMTime = m_fTTime = 0f;                       // 경과 시간, 너무 짧은 진행 반대방향 관통 반환의 경우_Clear
                m_vSPos = m_vTPos = Vector3.zero;
                m_fSP = 0f;
                m_bIsBack = true;

                m_nDamageList.Clear();
            }
            // 레이, 수류탄 관통
            else if (m_nType == 4 || m_nType == 8)
                return false;
        }
        else if(cCollider.gameObject.CompareTag("Bullet"))
        {
            // 총기 충돌체가 유도탄을 삭제
            cCollider.gameObject.SendMessageUpwards("RecvDestroy", vHit == Vector3.zero ? transform.position : vHit, SendMessageOptions.DontRequireReceiver);

            // 보스전에 사용하는 총기
            if (m_bBoss)
                return false;
        }

        // 충돌 이펙트 생성 ( 벽, 오브젝트, 적할당 on )
        CreateEffect(vHit == Vector3.zero ? transform.position : vHit, transform.rotation, cCollider.gameObject.tag);
        
        // 23-10-19
        // 강습 총기_안터지는 유지 폭탄
        if(m_nType == 0 && m_nPro == 3)
        {
            // 땅과 충돌하면 무시
            if (cCollider.gameObject.CompareTag("Untagged"))
                return false;

            gameObject.SetActive(false);
            Destroy(gameObject);
        }
        // 총알 오브젝트 미삭제 타격 ( 적은 강습총 미사용으로 생략 )
        else if(m_nType == 7)
        {
            // Type 7 passes through bullets but dies on anything else.
            if (cCollider.gameObject.CompareTag("Bullet"))
                return false;

            gameObject.SetActive(false);
            Destroy(gameObject);
        }
        // 총알 오브젝트 미삭제 타격
        else if (m_nType == 3 || m_nType == 4 || m_nType == 8 || m_nType == 10)
            return false;
        // 총알 오브젝트 삭제
        else
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }

        // True is returned only after the bullet has been destroyed. The shooter-contact returns
        // above destroy it too but return false.
        return true;
    }

    // 중심 ~ 끝을 SphereCast로 타격 처리
    public virtual bool CastHitProc(Vector3 vPos, Vector3 vEnd, Vector3 vDir, float fDis)
    {
        // 충돌 체크가 불필요한 총기
        if (m_nType == 0 || m_nType == 4 || m_nType == 5 || m_nType == 8 ||
            m_nType == 9 || m_nType == 20 || m_nType == 21)
            return false;

        Debug.DrawLine(vPos, vPos + vDir * fDis);

        // 충돌체가 관측이 되고, 자신이 아닐 경우
        RaycastHit hit;
        // The capsule spans from the current to the next position with radius m_fRadius and sweeps
        // a further fDis + 1 along vDir. Only the first hit is handled each frame.
        if (Physics.CapsuleCast(vPos, vEnd, m_fRadius, vDir.normalized, out hit, fDis + 1f, m_lmMask))
        {
            // Colliders on the bullet's own children are ignored.
            if (transform == hit.collider.transform.parent)
                return false;

            // 충돌 처리
            if (ColliderProc(hit.collider, hit.point))
                return true;
        }

        return false;
    }

    // Collider가 Trigger일 때 충돌 처리
    public virtual void OnTriggerEnter(Collider cCollider)
    {
        // A trigger gives no hit point. Vector3.zero makes ColliderProc fall back to
        // transform.position.
        ColliderProc(cCollider, Vector3.zero);
    }
}
