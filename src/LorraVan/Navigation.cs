/*
 * Moves the player's CharacterController along a route marked by navigation trigger colliders,
 * sharing its state through GameManager fields. Update turns the move direction toward the target
 * direction and faces it. LateUpdate moves horizontally to GameManager.m_vNavigation, adds its own
 * gravity fall, and updates the run distance. Entering a navigation collider sets the next target
 * direction and adds up the route length. Event colliders are passed to the script manager and
 * switched off.
 */
using UnityEngine;

public class Navigation : MonoBehaviour {

	public const int		MAX_NAV_COLLIDER = 80;
	
	private CharacterController	m_Controller;

	/// <summary>
	/// m_fOutDis is the route length up to waypoint m_vOutPos; a zero m_vOutPos means no waypoint
	/// has been reached yet.
	/// </summary>
	private float		m_fOutDis;
	private Vector3		m_vOutPos;
	private Vector3		m_vVerSpeed;

	// Use this for initialization
	void Awake(){
		this.m_Controller = GetComponent<CharacterController>();
		if( m_Controller == null ){
		}
	}
	void Start(){
		m_fOutDis = 0.0f;
		m_vOutPos = Vector3.zero;
		m_vVerSpeed = Vector3.zero;
	}

	// Update is called once per frame
	void Update(){
		if( GameManager.IsPause() || GameManager.IsStop() ){
			return;
		}

		if( GameManager.m_vTarDir != Vector3.zero ){
			// Turns at most 10 degrees per frame toward the target.
			GameManager.m_vMoveDir 
				= Vector3.RotateTowards(GameManager.m_vMoveDir, GameManager.m_vTarDir,
				                        10.0f * Mathf.Deg2Rad, 1000.0f);
			GameManager.m_vMoveDir = GameManager.m_vMoveDir.normalized;
		}else{
			GameManager.m_vMoveDir = transform.forward;
		}
		transform.rotation = Quaternion.LookRotation( GameManager.m_vMoveDir );
	}
	void LateUpdate(){
		if( GameManager.IsPause() || GameManager.IsStop() ){
			return;
		}

		Vector3 vVelocity = Vector3.zero;
		// The whole gap to the navigation point is covered in one Move, limited only by
		// collisions.
		vVelocity = GameManager.m_vNavigation - transform.position;
		vVelocity.y = 0.0f;
		vVelocity += m_vVerSpeed;

		CollisionFlags	flag = m_Controller.Move( vVelocity );
		if( ( flag & CollisionFlags.Below ) != 0 ){
			m_vVerSpeed = Vector3.zero;
		}else{
			// Fall speed grows by gravity·0.02 each airborne frame, is applied in a second Move,
			// and resets on landing.
			m_vVerSpeed -= Vector3.up * GameManager.m_fGravity * 0.02f;
			flag = m_Controller.Move( m_vVerSpeed );
			if( ( flag & CollisionFlags.Below ) != 0 ){
				m_vVerSpeed = Vector3.zero;
			}
		}

		//走行距離
		if( m_vOutPos != Vector3.zero ){
			Vector3 vTemp = m_vOutPos;
			vTemp.y = transform.position.y;
			// Distance is the route length at the waypoint minus the flat distance still left to
			// it: 50 with 8 left gives 42.
			GameManager.m_fDistance
					 = m_fOutDis - Vector3.Distance( vTemp, transform.position );
		}
	}
	void OnTriggerEnter(Collider cCollider){
		if( cCollider.gameObject.CompareTag( "Navi_Collider" ) ){
			Vector3 vTemp = Vector3.zero;
			vTemp = cCollider.GetComponent<NaviCollider>().m_vNextPos;
			GameManager.m_vTarDir = vTemp - transform.position;
			GameManager.m_vTarDir.y = 0.0f;
			// The first navigation collider's own position becomes the start, so the first segment
			// is measured from there.
			if( m_vOutPos == Vector3.zero ){
				m_vOutPos = cCollider.transform.position;
			}
			m_fOutDis += Vector3.Distance( m_vOutPos, vTemp ) ;
			m_vOutPos = vTemp;
		}else if( cCollider.gameObject.CompareTag( "Event_Collider" ) ){
			//吹き出し
			GameManager.m_oScriptManager.SendMessage("ReadEvent",
				                                         cCollider.gameObject,
			                                         	SendMessageOptions.DontRequireReceiver);
			// Switching the collider off makes the event fire only once.
			cCollider.gameObject.SetActive(false);
		}
	}
}
