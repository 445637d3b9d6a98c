/*
 * A track tile that sinks at a gravity-scaled rate once stepped on or once the run passes m_fDown.
 * It is destroyed 10 units past its distance, and RecvInit packs the distance and drop point into
 * a Vector2.
 */
using UnityEngine;

public class Tile : MonoBehaviour {
	int m_nDis;
	float m_fDown;
	bool m_bStep;
	// Use this for initialization
	void Awake () {
		m_nDis = 0;
		m_fDown = 0;
		m_bStep = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.IsPause() || GameManager.IsStop()){
			return;
		}
		
		if(m_nDis != 0 && GameManager.m_fDistance > m_nDis+10){
			GameObject.Destroy(gameObject);
			return;
		}

		if(m_bStep || GameManager.m_fDistance > m_fDown){
			transform.Translate(transform.up*-10f*GameManager.m_fGravity*0.02f);
		}
	}

	void RecvInit(Vector2 vTile){
		m_nDis = Mathf.RoundToInt(vTile.x);
		m_fDown = vTile.y;
	}
	
	void RecvStep(bool bDown){
		m_bStep = true;
	}
}
