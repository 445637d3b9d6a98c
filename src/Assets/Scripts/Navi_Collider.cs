/*
 * Holds waypoint positions; homing bullets steer toward m_vNextPos when they enter it.
 */
using UnityEngine;

public class NaviCollider : MonoBehaviour {
	public Vector3 m_vPrePos { get; set; }
	public Vector3 m_vNextPos { get; set; }
}
