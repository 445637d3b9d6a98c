// Stand-in for NGUI 3 (UIButtonMessage): a button wired in the editor; on OnClick it sends `functionName` to `target`
// (its own object when none), with the button's GameObject as the argument.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick() { if (enabled) Send(); }

	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
