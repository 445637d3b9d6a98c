/*
 * Marks an event point on the track. It accepts only ObjInfo type 1, is named Event_ plus its
 * rounded number, and is destroyed once the run passes its distance by more than 8 units.
 */
using System.Text;
using UnityEngine;

public class Events : MonoBehaviour {
	int m_nDis;
	int m_nNum;
	// Use this for initialization
	void Awake () {
		m_nDis = 0;
		m_nNum = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.IsPause() || GameManager.IsStop()){
			return;
		}
		
		// An m_nDis of 0 disables distance-based removal.
		if(m_nDis != 0 && m_nDis - GameManager.m_fDistance < -8f){
			GameObject.Destroy(gameObject);
		}
	}

	void RecvInit(Obj sObj){
		ObjInfo sObjInfo = GameManager.m_sObjInfo[sObj.nType-1];
		StringBuilder oName = new StringBuilder("Event_");

		if(sObjInfo.nType != 1){
			GameObject.Destroy(gameObject);
			return;
		}
		
		m_nDis = sObj.nDis;
		m_nNum = Mathf.RoundToInt(sObj.fNum);
		gameObject.name = oName.Append(m_nNum).ToString();
	}
}
