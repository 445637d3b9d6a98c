// The host's screen: `look` prints what a person would see -- the panels shown (Panel components whose GameObject is
// active), the texts of their active UILabels, their input fields and their active buttons, but for those in a part
// faded out to alpha 0 -- and FindActive finds the object a `click` or `type` names.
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
			List<Transform> seen = Seen(panel);
			foreach (Transform t in seen)
				foreach (UILabel label in t.GetComponents<UILabel>())
					if (!string.IsNullOrEmpty(label.text)) sb.AppendLine("  label " + label.name + ": " + label.text.Replace("\n", "\\n"));
			foreach (Transform t in seen)
				foreach (UIInput input in t.GetComponents<UIInput>())
					sb.AppendLine("  input " + input.name + ": \"" + input.value + "\"");
			List<Transform> buttons = seen.FindAll(t => IsButton(t.gameObject));
			foreach (Transform b in buttons)
			{
				List<Transform> same = buttons.FindAll(o => o.name == b.name);
				if (same[0] != b) continue;
				// an XF_Button shows its pressed sprite for the choice that is on (the option rows)
				List<string> on = new List<string>();
				for (int n = 0; n < same.Count; n++)
					if (same[n].GetComponent<XF_Button>() is XF_Button xf && xf.m_pressedSpr != null && xf.m_pressedSpr.gameObject.activeSelf) on.Add("#" + (n + 1));
				sb.AppendLine("  button " + b.name + (same.Count > 1 ? " x" + same.Count : "") + (on.Count > 0 ? " (pressed: " + string.Join(" ", on) + ")" : ""));
			}
		}
		foreach (ProgressPanel busy in Object.FindObjectsOfType(typeof(ProgressPanel)))
			sb.AppendLine("busy: " + busy.name + " (the progress spinner is shown)");
		Console.Write(sb.ToString());
	}

	// The panel's active objects that a person sees: not those inside a part (a UIPanel below it) faded out to alpha 0.
	static List<Transform> Seen(Panel panel)
	{
		return new List<Transform>(panel.GetComponentsInChildren<Transform>()).FindAll(t =>
		{
			for (Transform p = t; p != panel.transform; p = p.parent)
				if (p.GetComponent<UIPanel>() is UIPanel part && part.alpha <= 0f) return false;
			return true;
		});
	}

	// A button: an NGUI UIButtonMessage, or an enabled collider on an object whose scripts handle OnClick.
	static bool IsButton(GameObject go)
	{
		if (go.GetComponent<UIButtonMessage>() != null) return true;
		bool collider = false;
		foreach (Collider c in go.GetComponents<Collider>()) collider |= c.enabled;
		if (!collider) return false;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			if (mb.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) return true;
		return false;
	}

	// The active object with that name (anywhere) or path ("/Root/Child", "Parent/Child"), "(Clone)" left out or not.
	// "name#n" is the n-th of them (from 1), in the order `look` lists them: what the shown panels show first, then the rest.
	public static GameObject FindActive(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		int hash = name.LastIndexOf('#'), n;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
		else n = 1;
		string want = name.Trim('/').Replace("(Clone)", "");
		List<Transform> order = new List<Transform>();
		foreach (Panel panel in Object.FindObjectsOfType(typeof(Panel))) order.AddRange(Seen(panel));
		foreach (Transform t in Object.FindObjectsOfType(typeof(Transform))) order.Add(t);
		HashSet<Transform> seen = new HashSet<Transform>();
		foreach (Transform t in order)
		{
			string path = PathOf(t).Replace("(Clone)", "");
			if (seen.Add(t) && (path == want || name[0] != '/' && path.EndsWith("/" + want, StringComparison.Ordinal)) && --n == 0)
				return t.gameObject;
		}
		return null;
	}

	// A touch as Unity and NGUI deliver it, inside the next frame (a LoadLevel it leads to waits for the frame's end):
	// the finger holds mouse button 0 from the screen's centre (Input.anyKey, GetMouseButton*, mousePosition, as Unity
	// turns a touch into the mouse) and presses go (OnPress(true); null: the screen, no object). It lifts dx, dy pixels
	// away, a frame later (so what reads a held button, the HUD's OnPress keys, sees it) or three for a swipe (0.05 s):
	// OnPress(false), and OnClick where it did not move. reached says whether the touch gets to go (UICamera takes
	// touches and its collider is on).
	public static void Touch(GameObject go, Action<bool> reached, float dx = 0, float dy = 0)
	{
		Vector3 at = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		bool moved = dx != 0 || dy != 0;
		Engine.MouseDown(at);
		Engine.Post(() =>
		{
			bool ok = go == null || UICamera.SimulatePress(go, true);
			reached(ok);
			Lift(moved ? 3 : 1, at + new Vector3(dx, dy, 0), () =>
			{
				if (!ok || go == null || !go.activeInHierarchy) return;
				go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
				if (!moved) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			});
		});
	}

	// The finger up at that point, frames frames from this one.
	static void Lift(int frames, Vector3 at, Action release)
	{
		if (frames > 1) { Engine.Post(() => Lift(frames - 1, at, release)); return; }
		Engine.MouseUp(at);
		Engine.Post(release);
	}

	public static string PathOf(Transform t)
	{
		string path = t.name;
		for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
		return path;
	}
}
