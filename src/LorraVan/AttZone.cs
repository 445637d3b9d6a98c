/*
 * A course trigger that gives a speed boost or a jump to a Player-tagged collider entering it,
 * chosen by the AI value from the object-info table. It destroys itself on setup unless the entry
 * is an attack zone with a positive AI value, and later once the run distance passes its spawn
 * distance by more than 10.
 */
using UnityEngine;

public class AttZone : MonoBehaviour {

	private int	m_nDis;
	private int	m_nAI;

	// Use this for initialization
	void Awake () {
		m_nDis = 0;
		m_nAI = 0;
	}

	// Update is called once per frame
	void Update () {
		if( GameManager.IsPause() || GameManager.IsStop() ){
			return;
		}

		// m_nDis stays 0 until RecvInit runs, so an unset zone is never culled here; with nDis 100
		// it goes once distance exceeds 110.
		if( m_nDis != 0 && GameManager.m_fDistance > m_nDis + 10 ){
			Destroy( gameObject );
		}
	}
	void RecvInit(Obj sObj){
		// nType is 1-based, so the table is indexed with nType - 1.
		ObjInfo		cInfo = GameManager.m_sObjInfo[sObj.nType - 1];

		if( cInfo.nType != (int)ObjType.ATT_ZONE || cInfo.nAI <= 0 ){
			Destroy( gameObject );
			return;
		}

		if( sObj.nPos != 1 ){
			// Slot 1 stays in place and each step moves 2.4 units along the right axis: nPos 3
			// gives +4.8, nPos 0 gives -2.4.
			transform.position += transform.right.normalized * 2.4f * ( sObj.nPos - 1 );
		}

		// Turns the zone to face the opposite way, keeping only yaw.
		transform.rotation = Quaternion.Euler( Vector3.up * ( transform.rotation.eulerAngles.y + 180.0f ) );
		m_nDis = sObj.nDis;
		m_nAI = cInfo.nAI;
	}

	//========================================================
	//コライダー系
	//========================================================
	void OnTriggerEnter(Collider cCollider){
		if( cCollider.gameObject.CompareTag( "Player" ) ){
			// Any other m_nAI value does nothing on contact.
			switch( m_nAI ){
			case 1:	cCollider.gameObject.SendMessageUpwards("AddSpeed",0.3f,
			                                                SendMessageOptions.DontRequireReceiver);	break;
			case 2:	cCollider.gameObject.SendMessageUpwards("ActJump",1.0f,
			                                                SendMessageOptions.DontRequireReceiver);	break;
			}
		}
	}
}
