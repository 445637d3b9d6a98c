/*
 * Base for track obstacles. RecvInit accepts only ObjInfo type 2 and decodes placement and
 * strength. Update despawns the obstacle 8 units after it is passed and, for AI 3, once its
 * lifetime ends. Shots arrive via RecvDamage and RecvDead, and touching the player sends a Damage
 * struct. Subclasses override Effect to spawn a destruction visual; false means none was made.
 */
using UnityEngine;

public class Obstacle : MonoBehaviour
{
	protected int m_nIndex;
	protected int m_nDis;
	protected int m_nNum;
	protected int m_nHP;
	protected int m_nAI;
	protected float m_fAT;
	protected float m_fAS;

	// Use this for initialization
	public virtual void Awake () {
		m_nIndex = 0;
		m_nDis = 0;
		m_nNum = 0;
		m_nHP = 0;
		m_nAI = 0;
		m_fAT = 0;
		m_fAS = 0;
	}
	
	// Update is called once per frame
	public virtual void Update () 
	{
		if(GameManager.IsPause() || GameManager.IsStop()){
			return;
		}	

		if(m_nDis!=0 && m_nDis - GameManager.m_fDistance < -8f){
			GameObject.Destroy(gameObject);
		}
		
		AIProc();
	}
	
	void AIProc(){
		if(m_nAI != 3){
			return;
		}

		if(m_fAS < Time.time){
			GameObject.Destroy(gameObject);
		}
	}
	
	public virtual void RecvInit(Obj sObj){
		ObjInfo sObjInfo = GameManager.m_sObjInfo[sObj.nType-1];

		if(sObjInfo.nType != 2){
			GameObject.Destroy(gameObject);
			return;
		}
	
		if(sObj.nPos != 1){
			transform.position += transform.right.normalized*2.4f*(sObj.nPos-1);
		}
	
		m_nIndex = sObj.nType-1;
		m_nDis = sObj.nDis;
		// fNum packs two values. For 305.5, the hundreds give m_nNum 3, and the remainder 5.5
		// scales HP and attack.
		m_nNum = Mathf.FloorToInt(sObj.fNum) / 100;
		float fDiv = sObj.fNum - m_nNum*100; 
		m_nHP = Mathf.RoundToInt(sObjInfo.fHP*fDiv);
		m_fAT = sObjInfo.fAT*fDiv;
		m_nAI = sObjInfo.nAI;
		// The lifetime is stored as an absolute expiry time.
		m_fAS = sObjInfo.fAS+Time.time;

		System.Text.StringBuilder oName = new System.Text.StringBuilder(gameObject.name);
		gameObject.name = oName.AppendFormat("_{0}", m_nDis).ToString();

	}

	void RecvDamage(Damage sDamage){
		// Only AI kinds 0 and 3 can be damaged.
		if(m_nAI != 0 && m_nAI != 3){
			return;
		}
		
		
		int nDamage = 0;
		
		if((nDamage = Mathf.RoundToInt(sDamage.fDamage)) < 0){
			nDamage = 0;
		}
		
		// Damage equal to the remaining HP destroys the obstacle, so HP 10 and damage 10 is
		// lethal.
		if(m_nHP - nDamage <= 0)
		{
			Effect();
			GameObject.Destroy(gameObject);
		}else{
			m_nHP -= nDamage;
		}
	}

	void RecvDead(bool bSkill)
	{
		GameManager.m_sPlayData.nObj[m_nIndex-1]++;

		if(!Effect()){
			Instantiate(GameManager.m_oEffectList[3], transform.position, transform.rotation);
		}
		
		GameObject.Destroy(gameObject);
	}

	void OnTriggerEnter(Collider cCollider){
		if(GameManager.IsGameBuff(GameBuff.INVINCIBLE)){
			return;
		}
		
		if(cCollider.gameObject.CompareTag ("Player")){
			// Deactivation stops repeat hits. AI kinds 2 and 3 stay inactive rather than being
			// destroyed.
			gameObject.SetActive(false);
			Damage sDamage;
			sDamage.fDamage = m_fAT;
			sDamage.nPro = 0;		// 속성 없음
			sDamage.fAlpha = 1;		// 전부
			sDamage.bDot = false;
			sDamage.bSkip = (m_nAI==2) ? true : false;
			sDamage.bSkill = false;
			sDamage.bCritical = false;
			cCollider.gameObject.SendMessage("RecvDamage", sDamage, SendMessageOptions.DontRequireReceiver);
			
			GameManager.m_sPlayData.nObj[m_nIndex-1]++;
			
			if(m_nAI == 0 || m_nAI == 1){
				Effect();
				GameObject.Destroy(gameObject);
			}
		}
	}
	
	public float GetAT(){
		return m_fAT;
	}
	
	public virtual bool Effect(){
		return false;
	}
}
