// Stand-in for NGUI 3 (UICamera): the UI's event system. NGUI raycasts a touch to an object's collider; here the
// start names the object: UICamera.SimulatePress(go, true) delivers OnPress(true) to it by SendMessage, only while a
// UICamera of the scene has useMouse or useTouch on, the object is active in the hierarchy, and its collider (when it
// has one) is enabled.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public bool useMouse = true;
	public bool useTouch = true;
	public bool useKeyboard = true;
	public bool useController = true;

	// True when some active, enabled UICamera of the scene takes touches (useMouse or useTouch).
	public static bool AcceptsTouch
	{
		get
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(UICamera)))
			{
				UICamera cam = o as UICamera;
				if (cam != null && cam.enabled && cam.gameObject.activeInHierarchy && (cam.useMouse || cam.useTouch)) return true;
			}
			return false;
		}
	}

	// Whether a touch could reach go now (see the class comment).
	public static bool CanTouch(GameObject go)
	{
		if (go == null || !go.activeInHierarchy || !AcceptsTouch) return false;
		Collider[] colliders = go.GetComponents<Collider>();
		if (colliders.Length == 0) return true;
		foreach (Collider c in colliders) if (c.enabled) return true;
		return false;
	}

	// Half a tap (press or release), for holds and swipes together with Engine.MouseDown/MouseUp.
	public static bool SimulatePress(GameObject go, bool pressed)
	{
		if (!CanTouch(go)) return false;
		go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
		return true;
	}
}
