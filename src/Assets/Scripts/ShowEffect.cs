/*
 * Waits m_fEndTime seconds, then activates the given object and destroys itself.
 */
using System.Collections;
using UnityEngine;


public class ShowEffect : MonoBehaviour {
	public float			m_fEndTime;

	public IEnumerator RecvInit(GameObject oShowObj){
		yield return new WaitForSeconds(m_fEndTime);
		oShowObj.SetActive(true);
		GameObject.Destroy(gameObject);
	}
}
