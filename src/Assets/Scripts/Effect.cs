using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Effect : MonoBehaviour {
	public const int FRIENDCARD = 9;	// GameManager.m_oEffectList index of the friend card effect
	public float m_fEndTime;
	
	/// <summary>
	/// Destroys the effect m_fEndTime seconds after it starts.
	/// </summary>
	IEnumerator Start () {
		yield return new WaitForSeconds(m_fEndTime);
		GameObject.Destroy(gameObject);
	}
}
