// Stand-in for NGUI 3 (UIToggle): a checkbox or tab. `value` holds its state, a click flips it (toggles of one
// `group` switch each other off; one of a group stays on unless optionCanBeNone), Start applies `startsActive`, and each
// change is sent as `functionName` (with the new value) to `eventReceiver` -- the way the prefabs wire OnToggle.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	// Enabled toggles of the scene, for groups.
	public static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group = 0;
	public bool startsActive = false;
	public bool optionCanBeNone = false;
	public UIWidget activeSprite;
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	bool mIsActive = true;
	bool mStarted = false;

	public bool value
	{
		get { return mIsActive; }
		set { if (group == 0 || value || optionCanBeNone || !mStarted) Set(value); }
	}

	public static UIToggle GetActiveToggle(int group)
	{
		foreach (UIToggle t in list) if (t != null && t.group == group && t.mIsActive) return t;
		return null;
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Start()
	{
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void OnClick() { if (enabled) value = !value; }

	void Set(bool state)
	{
		if (!mStarted)
		{
			mIsActive = state;
			startsActive = state;
			if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
			return;
		}
		if (mIsActive == state) return;

		if (group != 0 && state)
		{
			foreach (UIToggle t in list.ToArray())
				if (t != this && t != null && t.group == group) t.Set(false);
		}

		mIsActive = state;
		if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;

		if (current == null)
		{
			current = this;
			try
			{
				if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
					eventReceiver.SendMessage(functionName, mIsActive, SendMessageOptions.DontRequireReceiver);
			}
			finally { current = null; }
		}
	}
}
