/*
 * A projectile that flies along a gravity arc from its start point and explodes on contact or when
 * its time runs out. Each frame Update points the rigidbody velocity at the arc point for the
 * elapsed time. Each physics step FixedUpdate sweeps a capsule toward the next position, and
 * ColliderProc sends damage and spawns the effect. When m_nPro is 6, Start sets the cast mask and
 * the child's layer by whether the owner is the player.
 */
using UnityEngine;

public class Bomb : Bullet {

	public override void Awake() {
		base.Awake();
	}

	// Use this for initialization
	public override void Start () {
		base.Start();

		// Only property 6 sets the mask here; others keep whatever the base class set.
		if( m_nPro == 6 ){
			Transform	cChild = null;
			if( (cChild = transform.FindChild( "pl042-00" ) ) != null ){

			}

			// A player-owned bomb casts against enemy colliders on the Bullet layer; any other
			// owner's bomb casts against player colliders.
			if( m_oPlayer != null && m_oPlayer.CompareTag("Player") ){
				m_lmMask = 1 << LayerMask.NameToLayer("CastCollider")
					| 1 << LayerMask.NameToLayer("EnemyCastCollider");

				if( cChild ){
					cChild.gameObject.layer = LayerMask.NameToLayer("Bullet");
				}
			}else{
				m_lmMask = 1 << LayerMask.NameToLayer("CastCollider")
					| 1 << LayerMask.NameToLayer("PlayerCastCollider");
				if( cChild ){
					cChild.gameObject.layer = LayerMask.NameToLayer("EnemyBullet");
				}
			}
		}
	}
	
	// Update is called once per frame
	public override void Update () {
		if( GameManager.IsPause() || GameManager.IsStop() ){
			return;
		}


		// Time moves by a fixed 0.02 each frame, not by real frame time, so the lifetime depends
		// on how many frames run.
		m_fMTime += 0.02f;
		if( m_fMTime > m_fETime ){
			CreateEffect( transform.position,transform.rotation,null );
			// Deactivating first hides the bomb at once, since Destroy only takes effect at the
			// end of the frame.
			gameObject.SetActive(false);
			Destroy(gameObject);
			return;
		}

		// Arc point p = start + v·t − ½·g·t²·up; with v = (0,0,10), g = 9.8 and t = 1 it is start
		// + (0,−4.9,10).
		Vector3 vRay = m_vSPos + m_vSpeed * m_fMTime - Vector3.up * 0.5f * m_fGAccel * m_fMTime * m_fMTime;
		Vector3 vMove = (vRay - transform.position);			

		// The bomb heads for the arc point at the constant m_fSpeed instead of at the arc's own
		// speed.
		rigidbody.velocity = vMove.normalized * m_fSpeed;


		//プレイヤーと距離離れた場合消す
		if( Vector3.Distance( transform.position, GameManager.m_oPlayer.transform.position ) > m_fLen + 50.0f ){
			gameObject.SetActive(false);
			Destroy( gameObject );
			return;
		}
	}
	void FixedUpdate () {
		// Predicts the next position one 0.02 step ahead at the current height, so the sweep stays
		// horizontal.
		Vector3 vPos = transform.position + rigidbody.velocity * 0.02f;
		vPos.y = transform.position.y;

		if( CastHitProc( transform.position, vPos, vPos - transform.position,
		                (vPos - transform.position).magnitude  ) ){
			return;
		}
	}
	//---------------------------------------------------------------------
	//コライダー判定
	//---------------------------------------------------------------------
	public override bool ColliderProc( Collider cCollider, Vector3 vHit ){
		if( cCollider.gameObject.CompareTag( "Weak" )
		   || cCollider.gameObject.CompareTag( "Player" )
		   || cCollider.gameObject.CompareTag( "Enemy" )
		   || cCollider.gameObject.CompareTag( "Obstacle" ) ){
			Damage		sTemp;
			// A Weak hit doubles the damage and is marked critical: m_fAT 10 gives 20.
			sTemp.fDamage =  ( cCollider.gameObject.CompareTag( "Weak" ) ? 2 : 1 ) * m_fAT;
			sTemp.nPro = m_nPro;
			sTemp.fAlpha = 1.0f;
			sTemp.bDot = false;
			sTemp.bSkip = false;
			sTemp.bSkill = m_bSkill;
			sTemp.bCritical = cCollider.gameObject.CompareTag( "Weak" ) ? true : false;
			cCollider.gameObject.SendMessageUpwards("RecvDamage", sTemp,
			                                        SendMessageOptions.DontRequireReceiver);
			// A zero hit point falls back to the bomb's own position for the effect.
			CreateEffect( ( vHit == Vector3.zero ? transform.position : vHit ),transform.rotation,cCollider.gameObject.tag );
			gameObject.SetActive(false);
			Destroy(gameObject);
			return true;
		}

		// Other tags leave the bomb in flight.
		return false;
	}
	//---------------------------------------------------------------
	//レイキャスト係系
	//---------------------------------------------------------------
	public override bool CastHitProc( Vector3 vPos, Vector3 vEnd, Vector3 vDir, float fDis ){
		RaycastHit		sHit;
		const float		fRadius = 0.6f;
		// Sweeps a 0.6-radius capsule between the two points along vDir for fDis, against the
		// masked layers only.
		if( Physics.CapsuleCast( vPos, vEnd, fRadius, vDir.normalized, out sHit, fDis, m_lmMask ) ){
			if( ColliderProc( sHit.collider, sHit.point ) ){
				return true;
			}
		}
		return false;
	}
}
