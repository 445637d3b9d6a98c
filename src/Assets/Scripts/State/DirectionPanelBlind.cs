/*
 * Fades a full-screen UISprite in or out over a given duration and fires an event when the fade
 * ends. FadeIn or FadeOut sizes the sprite, records the mode and an end time, and Update sets the
 * alpha each frame until that time passes.
 */
using UnityEngine;

public class DirectionPanelBlind : MonoBehaviour {

	enum EDirection
	{
		eD_None = 0,
		eD_FadeIn,
		eD_FadeOut
	};

	float	m_fDuration;
	/// <summary>
	/// Zero means no fade is running; Update resets it on completion so each fade fires its event
	/// once.
	/// </summary>
	float	m_fEndTime;
	EDirection	m_eDirection;

	public void FadeIn(float fDuration)
	{
		// Twice the screen dimensions so the sprite still covers the whole view.
		gameObject.GetComponent<UISprite>().width = Screen.width * 2;
		gameObject.GetComponent<UISprite>().height = Screen.height * 2;
		
		m_fDuration = fDuration;
		m_eDirection = EDirection.eD_FadeIn;
		m_fEndTime = Time.time + m_fDuration;
	}
	
	public void FadeOut(float fDuration)
	{
		gameObject.GetComponent<UISprite>().width = Screen.width * 2;
		gameObject.GetComponent<UISprite>().height = Screen.height * 2;
		
		m_fDuration = fDuration;
		m_eDirection = EDirection.eD_FadeOut;
		m_fEndTime = Time.time + m_fDuration;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( 0f != m_fEndTime )
		{
			if( EDirection.eD_FadeIn == m_eDirection )
			{
				if( Time.time >= m_fEndTime )
				{
					m_fEndTime = 0f;	
					gameObject.GetComponent<UISprite>().alpha = 0f;
					SwEventManager.instance.FireEvent( false, "EVENT_NOTIFY_BLIND_FADEIN_END" );
				}
				else
				{
					// Alpha falls from 1 to 0; with a 2-second duration and 0.5 s left, alpha is
					// 0.25.
					gameObject.GetComponent<UISprite>().alpha = 1.0f * ( (m_fEndTime - Time.time) / m_fDuration );
				}
			}
			else if( EDirection.eD_FadeOut == m_eDirection )
			{
				if( Time.time >= m_fEndTime )
				{
					m_fEndTime = 0f;	
					gameObject.GetComponent<UISprite>().alpha = 1.0f;
					SwEventManager.instance.FireEvent( false, "EVENT_NOTIFY_BLIND_FADEOUT_END" );
				}
				else
				{
					// Mirror of the fade-in curve, rising from 0 to 1; 0.5 s left of 2 gives 0.75.
					gameObject.GetComponent<UISprite>().alpha = 1.0f - 1.0f * ( (m_fEndTime - Time.time) / m_fDuration );
				}
			}
		}
	}	
}
