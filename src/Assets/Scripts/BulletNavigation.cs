/*
 * Drives a spawned bullet that moves with a CharacterController. RecvInit loads its settings from
 * GameManager.m_sBulletInfo. Update then steers it by type: 21 turns toward Navi_Collider targets,
 * 22 weaves on a decaying sine, 23 copies a spawned child's rotation, and 24 follows an offset
 * read from its parent's BulletNavigation. Update also spawns secondary effects. LateUpdate
 * applies forward motion, lane sliding and gravity. Child bullets are set up through
 * SendMessage("RecvInit"), and lane changes arrive through RecvTrack. Apart from type 24, the
 * bullet destroys itself once it is farther than m_fLen from its owner, or from the global player.
 */
using System;
using UnityEngine;

public class BulletNavigation : MonoBehaviour {
	CharacterController  m_Controller;

	BulletNavigation m_sNavigation;
	GameObject m_oPlayer;
	GameObject m_oNavigation;
	int m_nIndex;
	int m_nTrack;
	int m_nType;
	int m_nEffect;
	int m_nPro;
	float m_fAT;
	float m_fSP;
	float m_fLen;
	float m_fApex;
	float m_fATime;
	float m_fETime;
	bool m_bDir;
	float m_fTime;
	float m_fSpeed;
	Vector3 m_vTarDir;
	Vector3 m_vMoveDir;
	Vector3 m_vVerSpeed;
	float m_fHori;
	float m_fTHori;
	float m_fHoriVel = 0f;
	float m_fHoriSmooth = 0f;
	
	/// <summary>
	/// Without a CharacterController this returns before resetting fields, and Update and
	/// LateUpdate then do nothing.
	/// </summary>
	void Awake () {
		m_Controller = GetComponent<CharacterController>();
		if(m_Controller == null){
			return;
		}	

		m_oPlayer = null;
		m_oNavigation = null;
		m_nIndex = 0;
		m_nTrack = 0;
		m_nType = 0;
		m_nPro = 0;
		m_fAT = 0;
		m_fSP = 0;
		m_fLen = 0;
		m_fApex = 0;
		m_fATime = 0;
		m_fETime = 0;
		m_bDir = false;
		m_fTime = 0.0f;
		m_fSpeed = 0.0f;
		m_vTarDir = Vector3.zero;
		m_vMoveDir = Vector3.zero;
		m_vVerSpeed = Vector3.zero;
	}
	// Use this for initialization
	void Start () {
		m_vTarDir = transform.forward;
		m_vMoveDir = transform.forward;
		m_vVerSpeed = Vector3.zero;
		// Lanes are 2.4 units apart, so track -1 gives -2.4. Current and target offsets start
		// equal, so LateUpdate does not slide at spawn.
		m_fHori = 2.4f * m_nTrack;
		m_fTHori = 2.4f * m_nTrack;
		m_fHoriVel = 0f;
		m_fHoriSmooth = 0f;
	}

	// Update is called once per frame
	void Update () {
		if(GameManager.IsPause() || GameManager.IsStop()){
			return;
		}
		
		if(m_Controller == null){
			return;
		}	
				
		if(m_nType == 21){
			if(m_vTarDir!=Vector3.zero){
				// Turns at most 10 degrees per frame toward the target. The large magnitude delta
				// lets the length change freely, so the result is normalized afterwards.
				m_vMoveDir = Vector3.RotateTowards(m_vMoveDir, m_vTarDir, 10f*Mathf.Deg2Rad, 1000f);
				m_vMoveDir = m_vMoveDir.normalized;
			}else{
				m_vMoveDir = transform.forward;
			}
			transform.rotation = Quaternion.LookRotation(m_vMoveDir);
		}else if(m_nType == 22){
			// m_fTime starts at 5 and drops by 0.02 per frame. The sideways weight 0.5^m_fTime is
			// about 0.03 at time 5 and 0.5 at time 1, so the weave widens over time; m_bDir flips
			// the side of the sine.
			m_fTime -= 0.02f;
			m_vMoveDir = transform.forward*0.4f + transform.right*Mathf.Sin(m_fTime*(m_bDir?10f:-10f))*Mathf.Pow(0.5f, m_fTime);
			m_vMoveDir = m_vMoveDir.normalized;
		}else if(m_nType == 23){
			if(m_oNavigation){
				transform.rotation = Quaternion.Euler(m_oNavigation.transform.eulerAngles);
			}
			m_vMoveDir = transform.forward;
		}else if(m_nType == 24){
			Vector3 vDir = Vector3.zero;
			if(m_vTarDir!=Vector3.zero){
				m_vMoveDir = Vector3.RotateTowards(m_vMoveDir, m_vTarDir, 10f*Mathf.Deg2Rad, 1000f);
				m_vMoveDir = m_vMoveDir.normalized;
			}else{
				m_vMoveDir = transform.forward;
			}
			transform.rotation = Quaternion.LookRotation(m_vMoveDir);

			// The target point is the parent's position shifted along its right axis by minus the
			// parent's GetHori value. vDir is the whole displacement to reach it in one Move, with
			// y dropped so that falling comes only from m_vVerSpeed.
			vDir = transform.parent.position + transform.parent.right.normalized * -m_sNavigation.GetHori() - transform.position;
			vDir.y = 0;
			vDir += m_vVerSpeed;
			// Ground contact clears vertical speed. Otherwise gravity adds 0.02 seconds' worth
			// each frame and a second Move applies it.
			if((m_Controller.Move(vDir) & CollisionFlags.Below)!=0){
				m_vVerSpeed = Vector3.zero;
			}else{
				m_vVerSpeed -= Vector3.up*GameManager.m_fGravity*0.02f;
				if((m_Controller.Move(m_vVerSpeed) & CollisionFlags.Below)!=0){
					m_vVerSpeed = Vector3.zero;
				}
			}
			// Type 24 skips effect spawning and the range check here, and LateUpdate skips it too.
			return;
		}

		// The timer climbs 0.02 per frame until it passes m_fATime, then one effect spawns and
		// m_fATime is subtracted. With m_fATime 0.1 that is about every 6 frames; with m_fATime at
		// or below 0.02 it spawns every frame.
		if(m_nPro == 11){
			if(m_fATime>0.02f && m_fTime<=m_fATime){
				m_fTime += 0.02f;
			}else{
				CreateEffect(transform.position + transform.right*m_nTrack*2.4f, transform.rotation, null);
				m_fTime -= m_fATime;
			}
		}else if(m_nPro == 12){
			if(m_fATime>0.02f && m_fTime<=m_fATime){
				m_fTime += 0.02f;
			}else{
				// Spawns round(m_fApex) effects 20 units up. Integer Random.Range excludes its
				// maximum, so the forward offset is -1 to 1 and the right offset is -2 to 2.
				for(int nNum=0; nNum < Mathf.RoundToInt(m_fApex); nNum++){
					CreateEffect(transform.position + transform.forward*UnityEngine.Random.Range(-1,2) + transform.up*20f + transform.right*UnityEngine.Random.Range(-2,3), transform.rotation, null);
				}
				m_fTime -= m_fATime;
			}
		}

		// Range is measured from the owner when one was given, otherwise from the global player.
		if(m_oPlayer!=null){
			if(Vector3.Distance(transform.position, m_oPlayer.transform.position) > m_fLen){
				GameObject.Destroy(gameObject);
			}
		}else{
			if(Vector3.Distance(transform.position, GameManager.m_oPlayer.transform.position) > m_fLen){
				GameObject.Destroy(gameObject);
			}
		}
	}
	
	void LateUpdate(){
		if(GameManager.IsPause() || GameManager.IsStop()){
			return;
		}
		
		if(m_Controller == null || m_nType == 24){
			return;
		}
		
		float fHori = 0.0f;
		float fValue = 0.0f;
		Vector3 vDir = Vector3.zero;
		if(m_fHori != m_fTHori){
			// The slide speed eases toward 20 via SmoothDamp over 0.3 seconds, and each frame
			// moves m_fHori by that speed times 0.02. fValue is this frame's lateral delta,
			// applied along transform.right.
			fHori = Mathf.MoveTowards(m_fHori, m_fTHori, (m_fHoriSmooth = Mathf.SmoothDamp(m_fHoriSmooth, 20f, ref m_fHoriVel, 0.3f))*0.02f);
			fValue = fHori - m_fHori;
			m_fHori = fHori;
		}else{
			// Resetting the ramp makes the next lane change start slowly again.
			m_fHoriSmooth = 0.0f;
		}
		
		// Forward displacement is direction times speed times a fixed 0.02-second step.
		vDir = m_vMoveDir*m_fSpeed*0.02f + transform.right*fValue;
		vDir.y = 0;
		vDir += m_vVerSpeed;
		if((m_Controller.Move(vDir) & CollisionFlags.Below)!=0){
			m_vVerSpeed = Vector3.zero;
		}else{
			m_vVerSpeed -= Vector3.up*GameManager.m_fGravity*0.02f;
			if((m_Controller.Move(m_vVerSpeed) & CollisionFlags.Below)!=0){
				m_vVerSpeed = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// m_nEffect is the info's nEffect minus one, so an nEffect of 1 or less means no effect. The
	/// spawned effect is initialised only if its info has a nonzero attack, property, speed or
	/// range; with fSpeed 0 its range is just its own fLen.
	/// </summary>
	public void CreateEffect(Vector3 vPos, Quaternion qRot, string sTag){
		GameObject oEffect = null;
		BulletInit sEffect;
		
		if(m_nEffect <= 0){
			return;
		}
		
		oEffect = GameObject.Instantiate(GameManager.m_oObjList[GameManager.m_sBulletInfo[m_nEffect].nModel].oModel, vPos, qRot) as GameObject;
		if(oEffect == null){
			return;
		}
		
		if(GameManager.m_sBulletInfo[m_nEffect].fAT != 0 ||
		   GameManager.m_sBulletInfo[m_nEffect].nPro != 0 ||
		   GameManager.m_sBulletInfo[m_nEffect].fSP != 0 ||
		   GameManager.m_sBulletInfo[m_nEffect].fLen != 0){
		   	sEffect.nType = m_nEffect;
		   	sEffect.nTrack = m_nTrack;
		   	sEffect.fSpeed = 0;
		   	sEffect.fAttack = m_fAT;
		   	sEffect.oPlayer = m_oPlayer;
		   	oEffect.SendMessage("RecvInit", sEffect, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// The sender's fSpeed adds to both speed and range. For example, fSP 30, fLen 100 and fSpeed
	/// 10 give speed 40 and range 110.
	/// </summary>
	public void RecvInit(BulletInit sBullet){
		BulletInfo sBulletInfo = GameManager.m_sBulletInfo[sBullet.nType];
		BulletInit sBulletInit;
		GameObject oBullet;
		Vector3 vPos = Vector3.zero;

		m_nType = sBulletInfo.nType;
		m_nEffect = sBulletInfo.nEffect-1;
		m_nPro = sBulletInfo.nPro;
		m_fSP = sBulletInfo.fSP;
		m_fLen = sBulletInfo.fLen+sBullet.fSpeed;
		m_fApex = sBulletInfo.fApex;
		m_fATime = sBulletInfo.fATime;
		m_fETime = sBulletInfo.fETime;
		m_nIndex = sBullet.nType;
		m_nTrack = sBullet.nTrack;
		m_oPlayer = sBullet.oPlayer;
		m_fAT = sBullet.fAttack;
		m_fSpeed = m_fSP+sBullet.fSpeed;
		
		m_vTarDir = transform.forward;
		m_vMoveDir = transform.forward;
		m_vVerSpeed = Vector3.zero;
		
		if(m_nType == 22){
			// The weave starts at time 5 and picks a random side.
			m_fTime = 5;
			m_bDir = (UnityEngine.Random.Range(0, 2)==1);
		}else if(m_nType == 23){
			// Type 23 spawns bullet info 67 as a child, offset 1 unit per track, and parents it so
			// that the child can reach this component.
			sBulletInit.nType = 67;
			sBulletInit.nTrack = 0;
			sBulletInit.fSpeed = 0;
			sBulletInit.fAttack = m_fAT;
			sBulletInit.oPlayer = m_oPlayer;
			vPos = transform.position + transform.right*-m_nTrack;
			m_oNavigation = GameObject.Instantiate(GameManager.m_oObjList[GameManager.m_sBulletInfo[sBulletInit.nType].nModel].oModel, vPos, transform.rotation) as GameObject;
			if(m_oNavigation == null){
				return;
			}
			m_oNavigation.transform.parent = transform;
			m_oNavigation.SendMessage("RecvInit", sBulletInit, SendMessageOptions.DontRequireReceiver);
		}else if(m_nType == 24){
			// Type 24 reads GetHori from its parent, so it must be spawned as a child of a
			// BulletNavigation.
			m_sNavigation = transform.parent.GetComponent<BulletNavigation>();
		}

		if(m_nPro == 11){
			m_fTime = 0f;
		}else if(m_nPro == 13){
			// Property 13 spawns the effect bullet m_fApex above as a child. If that fails, this
			// bullet destroys itself.
			vPos = transform.position + transform.up*sBulletInfo.fApex;
			oBullet = GameObject.Instantiate(GameManager.m_oObjList[GameManager.m_sBulletInfo[m_nEffect].nModel].oModel, vPos, transform.rotation) as GameObject;
			if(oBullet == null){
				GameObject.Destroy(gameObject);
				return;
			}
			
			sBulletInit.nType = m_nEffect;
			sBulletInit.nTrack = m_nTrack;
			sBulletInit.fSpeed = 0;
			sBulletInit.fAttack = m_fAT;
			sBulletInit.oPlayer = m_oPlayer;

			oBullet.transform.parent = transform;
			oBullet.SendMessage("RecvInit", sBulletInit, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Sets only the parent link, direction and track; all other settings keep their Awake values.
	/// </summary>
	public void RecvInit(NaviInit sNaviInit){
		m_sNavigation = transform.parent.GetComponent<BulletNavigation>();
		
		m_bDir = sNaviInit.bDir;
		m_nTrack = sNaviInit.nTrack;
	}

	/// <summary>
	/// The new target offset is reached gradually by LateUpdate. A repeat of the current track is
	/// ignored.
	/// </summary>
	public void RecvTrack(int nTrack){
		
		if(m_nTrack == nTrack){
			return;
		}
		
		m_fTHori = 2.4f * nTrack;
		
		m_nTrack = nTrack;
	}
	
	public void OnTriggerEnter(Collider cCollider){
		if(m_nType != 21 && m_nType != 24){
			return;
		}
		
		if(!cCollider.gameObject.CompareTag("Navi_Collider")){
			return;
		}
		// Only types 21 and 24 reach here. The heading becomes a flat vector toward the collider's
		// next waypoint.
		m_vTarDir = cCollider.GetComponent<NaviCollider>().m_vNextPos - transform.position;
		m_vTarDir.y = 0;
	}

	public float GetHori(){
		return m_fHori;
	}
}
