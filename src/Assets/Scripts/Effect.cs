using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Effect : MonoBehaviour {
	public float m_fEndTime;
	
	IEnumerator Start () {
		yield return new WaitForSeconds(m_fEndTime);
		GameObject.Destroy(gameObject);
	}
}
