/*
 * A container that forwards its Obj setup to each direct child through RecvInit, and removes
 * itself 20 units after the run passes its distance.
 */
using UnityEngine;

public class PuzzleBox2 : MonoBehaviour {
	int m_nDis;
	// Use this for initialization
	void Awake () {
		m_nDis = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.IsPause() || GameManager.IsStop()){
			return;
		}
		
		if(m_nDis!=0 && m_nDis - GameManager.m_fDistance < -20f){
			GameObject.Destroy(gameObject);
		}
	}
	
	void RecvInit(Obj sObj){
		m_nDis = sObj.nDis;
		
		for(int i = 0; i < transform.childCount; i++){
			transform.GetChild(i).SendMessage("RecvInit", sObj, SendMessageOptions.DontRequireReceiver);
		}
	}
}
