// Stand-in for NGUI 3 (UIInput): a text field; typed text (the host's `type` command) goes to `value`, which
// shows in its `label`.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	public int characterLimit = 0;
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			mValue = v;
			if (label == null) label = GetComponentInChildren<UILabel>();
			if (label != null) label.text = v;
		}
	}

	void Awake() { if (label == null) label = GetComponentInChildren<UILabel>(); }
}
