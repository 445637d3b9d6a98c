/*
 * A pickup placed by run distance. RecvInit accepts only ObjInfo type 4 and shifts the pickup into
 * its lane. Update spins it, pulls it toward the player and removes it once it is passed. Touching
 * the player applies a reward by AI kind and counts the pickup in m_sPlayData.nObj.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	public AudioClip	m_ItemAudioClip ;
	int m_nIndex;
	int m_nDis;
	int m_nAI;
	float m_fSP;
	float m_fHP;
	float m_fNum;

	// Use this for initialization
	void Awake ()
	{
		m_nDis = 0;
		m_nAI = 0;
		m_fSP = 0;
		m_fHP = 0;
		m_fNum = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(GameManager.IsPause() || GameManager.IsStop()){
			return;
		}

		// Items more than 50 units ahead stay frozen, with no spin or pull.
		if(m_nDis!=0 && m_nDis - GameManager.m_fDistance >= 50){
			return;
		}
		
		if(m_nDis!=0 && m_nDis - GameManager.m_fDistance < -8f){
			GameObject.Destroy(gameObject);
			return;
		}

		// STANDING mode pulls every non-coin item. Coins (m_nAI 0) are pulled only within 20 units
		// while COINMAGNET is active. Speed moves 20% per frame toward 30.
		if(GameManager.IsMode(PlayerMode.STANDING) && m_nAI != 0){
			m_fSP = Mathf.Lerp(m_fSP, 30f, 0.2f);
			transform.position = Vector3.MoveTowards(transform.position, GameManager.m_oPlayer.transform.position+Vector3.up*1.2f, m_fSP*0.02f);
		}else if(GameManager.IsGameBuff(GameBuff.COINMAGNET) && m_nAI==0){
			Vector3 vPos = GameManager.m_oPlayer.transform.position+Vector3.up*1.2f;
			
			if(Vector3.Distance(transform.position, vPos) <= 20){
				m_fSP = Mathf.Lerp(m_fSP, 30f, 0.2f);
				transform.Rotate(Vector3.up, 30f, Space.Self);
				transform.position = Vector3.MoveTowards(transform.position, vPos, m_fSP*0.02f);
			}
		}else{
			transform.Rotate(Vector3.up, 5f, Space.Self);
		}
	}

	void RecvInit(Obj sObj){
		ObjInfo sObjInfo = GameManager.m_sObjInfo[sObj.nType-1];

		if(sObjInfo.nType != 4){
			GameObject.Destroy(gameObject);
			return;
		}
		
		// nPos 1 is the middle lane; 0 shifts by -2.4 and 2 by +2.4. An fY of -1 keeps the spawn
		// position.
		if(sObj.fY != -1 && sObj.nPos != 1){
			transform.position += transform.right.normalized*2.4f*(sObj.nPos-1);
		}
		
		m_nDis = sObj.nDis;
		m_fNum = sObj.fNum;
		m_nAI = sObjInfo.nAI;
		// Base HP scaled by count. It is sent as health for AI 1 and as a rounded action value for
		// AI 2.
		m_fHP = sObjInfo.fHP*m_fNum;
		m_nIndex = sObj.nType-1;
	}
	
	void OnTriggerEnter(Collider cCollider)
	{
		if(cCollider.gameObject.CompareTag ("Player"))
		{
			switch(m_nAI){
			case 0:
				GameManager.m_sPlayData.nCoin++;
				GlobalObj.hud.energyCanLbl.SetTargetScore(GameManager.m_sPlayData.nCoin);
				GameManager.m_sCameraManager.PlayEffSound(2);
				break;

			case 1:
				cCollider.gameObject.SendMessage("RecvHP", m_fHP, SendMessageOptions.DontRequireReceiver);
				GameManager.m_sCameraManager.PlayEffSound(3);
				break;

			case 2:
				cCollider.gameObject.SendMessage("RecvActValue", Mathf.RoundToInt(m_fHP), SendMessageOptions.DontRequireReceiver);
				GameManager.m_sCameraManager.PlayEffSound(3);
				break;
			}
			
			// The counter index is nType minus 2, because m_nIndex already holds nType minus 1.
			GameManager.m_sPlayData.nObj[m_nIndex-1]++;
			GameObject.Instantiate(GameManager.m_oEffectList[7], transform.position, transform.rotation);
			GameObject.Destroy(gameObject);
		}
	}
}
