/*
 * Holds an event receiver reference and a click handler with an empty body.
 */
using UnityEngine;

public class DownMenuPanelToggleBtn : MonoBehaviour {

	public GameObject m_EventReceiver;

	private void OnClickMenuButton () 
	{
	}
}
