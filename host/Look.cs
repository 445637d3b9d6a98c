// The host's screen: `look` prints what a person would see -- the panels shown (Panel components whose GameObject is
// active), the texts of their active UILabels, their input fields and their active buttons -- and FindActive finds the object a `click`
// or `type` names.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Look
{
	public static void Print()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("-- look: scene " + Application.loadedLevelName + ", " + Time.time.ToString("0.0") + " s"
			+ (UICamera.AcceptsTouch ? "" : ", touch off"));
		Object[] panels = Object.FindObjectsOfType(typeof(Panel));
		if (panels.Length == 0) sb.AppendLine("(no panel shown)");
		foreach (Panel panel in panels)
		{
			UIPanel ui = panel.GetComponent<UIPanel>();
			sb.AppendLine("panel " + panel.name + " (" + panel.m_ePanelID + ")" + (ui != null && ui.alpha < 1f ? " alpha " + ui.alpha.ToString("0.00") : ""));
			foreach (UIPanel part in panel.GetComponentsInChildren<UIPanel>())
				if (part != ui) sb.AppendLine("  part " + part.name + (part.alpha < 1f ? " alpha " + part.alpha.ToString("0.00") : ""));
			foreach (UILabel label in panel.GetComponentsInChildren<UILabel>())
				if (!string.IsNullOrEmpty(label.text)) sb.AppendLine("  label " + label.name + ": " + label.text.Replace("\n", "\\n"));
			foreach (UIInput input in panel.GetComponentsInChildren<UIInput>())
				sb.AppendLine("  input " + input.name + ": \"" + input.value + "\"");
			List<string> buttons = new List<string>();
			foreach (Transform t in panel.GetComponentsInChildren<Transform>())
				if (IsButton(t.gameObject)) buttons.Add(t.name);
			for (int i = 0; i < buttons.Count; i++)
			{
				int n = buttons.FindAll(b => b == buttons[i]).Count;
				if (buttons.IndexOf(buttons[i]) == i) sb.AppendLine("  button " + buttons[i] + (n > 1 ? " x" + n : ""));
			}
		}
		foreach (ProgressPanel busy in Object.FindObjectsOfType(typeof(ProgressPanel)))
			sb.AppendLine("busy: " + busy.name + " (the progress spinner is shown)");
		Console.Write(sb.ToString());
	}

	// A button: an NGUI UIButtonMessage, or an enabled collider on an object whose scripts handle OnClick.
	static bool IsButton(GameObject go)
	{
		if (go.GetComponent<UIButtonMessage>() != null) return true;
		bool collider = false;
		foreach (Collider c in go.GetComponents<Collider>()) collider |= c.enabled;
		if (!collider) return false;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
		{
			if (mb.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) return true;
		}
		return false;
	}

	// The active object with that name (anywhere) or path ("/Root/Child", "Parent/Child"); "(Clone)" may be left out.
	public static GameObject FindActive(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		GameObject go = GameObject.Find(name);
		if (go != null) return go;
		string want = name.Trim('/');
		foreach (Transform t in Object.FindObjectsOfType(typeof(Transform)))
		{
			string path = PathOf(t).Replace("(Clone)", "");
			if (path == want || path.EndsWith("/" + want, StringComparison.Ordinal)) return t.gameObject;
		}
		return null;
	}

	public static string PathOf(Transform t)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
		return path;
	}
}
