/*
 * Registers itself as the global direction panel on Start and forwards fade-in and fade-out
 * requests to its blind component.
 */
using UnityEngine;

public class DirectionPanel : MonoBehaviour
{
	public DirectionPanelBlind	m_DirectionPanelBlind;
	
	// Use this for initialization
	void Start () 
	{
		GlobalObj.directionPanel = this;
	}
	
	public void FadeIn(float fDuration)
	{
		m_DirectionPanelBlind.FadeIn(fDuration);
	}
	
	public void FadeOut(float fDuration)
	{
		m_DirectionPanelBlind.FadeOut(fDuration);
	}
}
