/*
 * Drives an enemy's child object along a path with a CharacterController. RecvInit sets the Enemy
 * reference that LateUpdate reads, so it must run before the first LateUpdate. Hitting a
 * navigation trigger sets a target heading. Update turns toward that heading a little at a time.
 * LateUpdate moves the object to a point offset sideways from its parent and applies falling.
 */
using UnityEngine;


public class EnemyNavigation : MonoBehaviour {

    CharacterController m_Controller;
    Enemy m_sEnemy;
    int m_nTrack;
    bool m_bDir;
    Vector3 m_vTarDir;
    Vector3 m_vMoveDir;
    Vector3 m_vVerSpeed;

	public EnemyNavigation()
	{
		
	}

    void Awake ()
    {
        m_Controller = GetComponent<CharacterController>();
        m_bDir = true;
        m_nTrack = 0;
	}

    void Start()
    {
        m_vTarDir = transform.forward;
        m_vMoveDir = transform.forward;
        m_vVerSpeed = Vector3.zero;
    }

    void Update()
    {
        if (GameManager.IsPause() || GameManager.IsStop())
        {
            return;
        }

        if (m_vTarDir != Vector3.zero)
        {
            // Turns at most 0.17453292 radians per frame, so a sharp bend in the path is followed
            // over several frames instead of in one snap.
            m_vMoveDir = Vector3.RotateTowards(m_vMoveDir, m_vTarDir, 0.17453292f, 1000.0f);
            m_vMoveDir.Normalize();
        }
        else
        {
            // A zero target, such as one whose navigation point lay straight above or below, keeps
            // the current forward facing.
            m_vMoveDir = transform.forward;
        }

        transform.rotation = Quaternion.LookRotation(m_vMoveDir);
    }

    void LateUpdate()
    {
        if (GameManager.IsPause() || GameManager.IsStop())
        {
            return;
        }

        Vector3 vMoveSpeed = Vector3.zero;

        // The horizontal step is the whole gap to a point offset along the parent's right axis by
        // GetHori(). The sign flips when m_bDir is false. The controller therefore reaches that
        // point in one Move unless something blocks it.
        vMoveSpeed = (transform.parent.position + transform.parent.right.normalized * m_sEnemy.GetHori() * (m_bDir ? 1 : -1)) - transform.position;
        vMoveSpeed.y = 0f;

        vMoveSpeed += m_vVerSpeed;

        CollisionFlags sCollisionFlags = m_Controller.Move(vMoveSpeed);

        if ((sCollisionFlags & CollisionFlags.Below) != 0)
        {
            m_vVerSpeed = Vector3.zero;
        }
        else
        {
            // Gravity builds by a fixed 0.02 per frame, not by frame time. In an airborne frame,
            // vertical speed is applied in the combined Move above and again in this second Move.
            m_vVerSpeed -= Vector3.up * GameManager.m_fGravity * 0.02f;

            sCollisionFlags = m_Controller.Move(m_vVerSpeed);

            if ((sCollisionFlags & CollisionFlags.Below) != 0)
            {
                m_vVerSpeed = Vector3.zero;
            }
        }
    }

    void RecvInit(NaviInit sNaviInit)
    {
        m_sEnemy = transform.parent.GetComponent<Enemy>();
        m_bDir = sNaviInit.bDir;
        m_nTrack = sNaviInit.nTrack;
    }

    void OnTriggerEnter(Collider cCollider)
    {
        if (cCollider.gameObject.CompareTag("Navi_Collider"))
        {
            if (m_bDir)
            {
                // Moving forward aims at the collider's previous point and moving backward at its
                // next point. y is zeroed so turning stays horizontal.
                m_vTarDir = cCollider.GetComponent<NaviCollider>().m_vPrePos - transform.position;
                m_vTarDir.y = 0;
            }
            else
            {
                m_vTarDir = cCollider.GetComponent<NaviCollider>().m_vNextPos - transform.position;
                m_vTarDir.y = 0;
            }
        }
    }

}
