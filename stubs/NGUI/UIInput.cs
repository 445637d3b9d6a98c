// Stand-in for NGUI 3 (UIInput): a text field; typed text (the host's `type` command) goes to `value`, which
// shows in its `label`.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label == null) label = GetComponentInChildren<UILabel>();
			if (label != null) label.text = mValue;
		}
	}

	void Awake() { if (label == null) label = GetComponentInChildren<UILabel>(); }
}
