/*
 * Deactivates its GameObject once m_fDuration seconds have passed since it was last enabled;
 * re-enabling restarts the countdown.
 */
using UnityEngine;

public class EffectTimer : MonoBehaviour {

	public float m_fDuration;
	private float m_fCurDuration;

	private void OnEnable()
	{
		m_fCurDuration = m_fDuration;
	}
	
	void Update () 
	{
		m_fCurDuration -= Time.deltaTime;
		if( m_fCurDuration <= 0f )
			gameObject.SetActive( false );
	}
}
