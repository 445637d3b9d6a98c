// Stand-in for NGUI (UIToggle): a checkbox or tab. It starts as `startsActive` says, a click turns it over, and each
// change is sent as `functionName` to `eventReceiver` (the prefabs' OnToggle). Of the enabled toggles of one `group`
// (not 0) one is on: turning one on turns the others off, and a click can't turn it off.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public int group = 0;
	public bool startsActive = false;
	public GameObject eventReceiver;
	public string functionName;

	bool m_bValue;
	bool m_bStarted = false;

	public bool value
	{
		get { return m_bStarted ? m_bValue : startsActive; }
		set
		{
			if (!m_bStarted) startsActive = value;
			else if (value || group == 0) Set(value);
		}
	}

	void Start()
	{
		m_bStarted = true;
		m_bValue = !startsActive;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (m_bValue == state) return;
		m_bValue = state;
		if (state && group != 0)
		{
			foreach (UIToggle other in FindObjectsOfType(typeof(UIToggle)))
			{
				if (other == this || other.group != group || !other.enabled) continue;
				if (other.m_bStarted) other.Set(false); else other.startsActive = false;
			}
		}
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			eventReceiver.SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}
