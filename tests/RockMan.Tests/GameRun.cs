using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Test helper: the program as host/Program.cs starts it (a fresh data folder and device id, the game server stand-in
// in-process on free ports, the native plug-in stand-in, both scenes, MobileDef's addresses pointed at the server,
// RockManLobby loaded), with the game's statics back at their process-start values; and a person's touches.
sealed class GameRun : IDisposable
{
	public readonly GameServer.Server Server = new GameServer.Server();
	/// <summary>
	/// The first 12 hex digits of a fresh Guid: a device the server has never seen, and never one
	/// of Player's "seed-" devices.
	/// </summary>
	public readonly string Device = "test-" + Guid.NewGuid().ToString("N").Substring(0, 12);
	readonly string m_data = Path.Combine(Path.GetTempPath(), "RockManRun_" + Guid.NewGuid().ToString("N"));
	readonly string m_dataBefore = Engine.PersistentDataPath, m_deviceBefore = Engine.DeviceUniqueIdentifier;

	public GameRun(Action<GameServer.RecordStore, string> seed = null)
	{
		Server.Output = null;
		// Port 0 lets the system choose a free port; Restart reads the one chosen from
		// Server.TcpPort.
		Server.Start(0, null);
		// The seed runs before the first Restart, so the first login already finds the seeded
		// records.
		seed?.Invoke(Server.Store, Device);
		Directory.CreateDirectory(m_data);
		Engine.PersistentDataPath = m_data;
		Engine.DeviceUniqueIdentifier = Device;
		AndroidNativePlugin.Install();
		Engine.RegisterScene("RockManLobby", Scenes.BuildLobby);
		Engine.RegisterScene("RockMan", RockManScene.Build);
		Restart();
	}

	// The program's start, again after an Application.Quit: the same device and data folder, the server still running.
	public void Restart()
	{
		// Order matters: UseServer comes after FreshStatics because the reset puts MobileDef's
		// fields back to their start values and would undo the addresses.
		Engine.Reset();
		FreshStatics();
		Program.UseServer("127.0.0.1:" + Server.TcpPort);
		Engine.LoadScene("RockManLobby");
	}

	// The game's statics as the process started (taken before any test runs), and their reset: values and strings as
	// they were, each object built anew (in field order, so the managers register with a new SwEventManager in the
	// order they did), objects without a parameterless constructor (MobileDef's versions) copied from the start.
	static readonly Type[] s_staticTypes = { typeof(SwEventManager), typeof(GlobalObj), typeof(MobileDef), typeof(GameManager), typeof(ScriptManager) };
	static readonly List<(FieldInfo field, object value)> s_start = new List<(FieldInfo, object)>();

	/// <summary>
	/// Runs once when the test assembly loads, before any test touches the game's statics.
	/// </summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void TakeStartStatics()
	{
		foreach (Type t in s_staticTypes)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) s_start.Add((f, Copy(f.GetValue(null))));
	}

	static object Copy(object o)
	{
		// Strings and value types are returned as they are. A UnityEngine.Object becomes null, so
		// no run starts by holding an object from an earlier scene.
		if (o == null || o is string || o.GetType().IsValueType || o is UnityEngine.Object) return o is UnityEngine.Object ? null : o;
		// A parameterless constructor, private ones included, gives a new object in its initial
		// state.
		if (o.GetType().GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, System.Type.EmptyTypes, null) != null)
			return Activator.CreateInstance(o.GetType(), true);
		// Otherwise a shallow copy: the copy's reference fields still share their targets with the
		// original.
		return typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, null);
	}

	static void FreshStatics()
	{
		try { GlobalObj.Uninit(); } catch (NullReferenceException) { }   // the last run's SQLite file, if it opened one
		// The old bridge is disconnected before its field is replaced, since nothing could reach
		// that connection afterwards.
		GlobalObj.networkBridge.Disconnect();
		// Copy runs again on each reset, so the captured start values are never handed out and
		// changed.
		foreach ((FieldInfo field, object value) in s_start) field.SetValue(null, Copy(value));
	}

	public static T Private<T>(object o, string field)
	{
		// Only fields declared on the runtime type are found: a private field of a base class, or
		// a wrong name, gives a NullReferenceException.
		return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
	}

	public void RunUntil(Func<bool> done, float seconds, string what)
	{
		// The message carries the UI and login states and the shown panels, so a timeout says
		// where the game stopped.
		Assert.True(Engine.RunUntil(done, seconds), what + " (not within " + seconds + " s of game time; ui "
			+ GlobalObj.panelMng.GetCurState() + ", login " + GlobalObj.loginMng.GetCurState() + ", shown: "
			+ string.Join(" ", Shown()) + ")");
	}

	// A touch on the active object of that name or path (name#n: the n-th), as the host's `click`.
	public void Click(string name)
	{
		GameObject go = null;
		RunUntil(() => (go = Look.FindActive(name)) != null, 5f, "an active " + name);
		Click(go);
	}

	// (a person taps once the screen takes touches again: the code turns them off for a while after some taps)
	public void Click(GameObject go)
	{
		// The result is ignored: if touches stay off, the assert below reports it along with the
		// cause.
		Engine.RunUntil(() => UICamera.CanTouch(go), 5f);
		// The path is taken before the touch. It names what blocks: with touches accepted, only
		// the collider can.
		string path = Look.PathOf(go.transform) + (UICamera.AcceptsTouch ? " (collider off)" : " (touch off)");
		bool reached = false;
		Look.Touch(go, ok => reached = ok);                       // the host's touch: pressed a frame, then released
		// Two frames: one pressed, one released.
		Engine.RunFrame();
		Engine.RunFrame();
		Assert.True(reached, "the touch does not reach " + path);
	}

	public void Type(string name, string text)
	{
		Look.FindActive(name).GetComponent<UIInput>().value = text;
	}

	public static List<CommonDef.EPanelID> Shown()
	{
		List<CommonDef.EPanelID> shown = new List<CommonDef.EPanelID>();
		for (int i = 0; i < (int)CommonDef.EPanelID.ePID_ePanelIDCount; i++)
		{
			Panel p = GlobalObj.panelMng.FindPanel((CommonDef.EPanelID)i);
			if (p != null && p.IsShow()) shown.Add((CommonDef.EPanelID)i);
		}
		return shown;
	}

	public static bool IsShown(CommonDef.EPanelID id) { return Shown().Contains(id); }

	// The text of the dialog (InfoDlgPanel) once it is shown, faded in and touchable.
	public string Dialog(string what)
	{
		UILabel msg = null;
		RunUntil(() => (msg = Look.FindActive("InfoDlgPanel/Form/Text/MsgLbl")?.GetComponent<UILabel>()) != null, 10f, what);
		// Lets the dialog fade in before its text is used.
		Engine.RunSeconds(0.5f);
		return msg.text;
	}

	public void CloseDialog(string button)
	{
		Click(button);
		RunUntil(() => !IsShown(CommonDef.EPanelID.ePID_InfoDlg), 5f, "the dialog closes");
	}

	// What shows by itself (notices, attendance, first-time tutorials, reward dialogs), closed the way a person closes
	// it, until none has come for 2 s (the run itself, to go on with).
	public GameRun DismissPopups()
	{
		var closers = new (CommonDef.EPanelID panel, string button)[] { (CommonDef.EPanelID.ePID_InfoDlg, "OkBtn"),
			(CommonDef.EPanelID.ePID_Notice, "NoticeCloseBtn"), (CommonDef.EPanelID.ePID_Attendance, "AttendanceCloseBtn"),
			(CommonDef.EPanelID.ePID_Tutorial, "TutorialNextBtn") };
		// quiet counts game time only over frames with nothing to close, and each click sets it
		// back to 0.
		for (float quiet = 0f; quiet < 2f; )
		{
			// An InfoDlg counts only while an OkBtn is active, so a Yes/No question is left to the
			// test.
			var shown = Array.Find(closers, c => IsShown(c.panel) && (c.panel != CommonDef.EPanelID.ePID_InfoDlg || Look.FindActive(c.button) != null));
			// Array.Find returns the default tuple when nothing matches, and its button is null.
			if (shown.button == null) { Engine.RunFrame(); quiet += Time.deltaTime; continue; }
			// The wait before the click lets the popup fade in; the wait after lets it close
			// before the next check.
			Engine.RunSeconds(0.5f);
			Click(shown.button);
			Engine.RunSeconds(0.5f);
			quiet = 0f;
		}
		return this;
	}

	// The title after the logo: the native stand-in has answered and the code waits for a touch.
	public void ToTitle()
	{
		RunUntil(() => GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_WaitTouch)
			&& GlobalObj.panelMng.IsCurState(CommonDef.EUIState.eUIS_Title), 30f, "the title waits for a touch");
		Engine.RunSeconds(1f);                                     // Show(ePID_Title, 0.5 s) and its fade-in
	}

	public static bool AtHome()
	{
		return GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed) && GlobalObj.panelMng.IsCurState(CommonDef.EUIState.eUIS_Home)
			&& IsShown(CommonDef.EPanelID.ePID_MainFrame) && IsShown(CommonDef.EPanelID.ePID_Mission)
			&& IsShown(CommonDef.EPanelID.ePID_State) && IsShown(CommonDef.EPanelID.ePID_DownMenu);
	}

	// The title's touch of a device the server knows, to Home.
	public void Login()
	{
		ToTitle();
		Click("TitleSpr");
		RunUntil(AtHome, 15f, "Home");
	}

	// A returning player "RockFan" (attended today, unless the seed says otherwise) at Home, with what shows by itself
	// closed (popups false: left for the test).
	public static GameRun Home(Action<GameServer.RecordStore, GameServer.UserRecord> seed = null, bool popups = true)
	{
		// The test's seed runs last, so it can override the name and the attendance set here.
		GameRun run = new GameRun((store, device) => { GameServer.UserRecord u = store.GetOrCreate(device); u.Name = "RockFan";
			u.Attendance = 1; u.AttendanceTime = GameServer.RecordStore.Now(); seed?.Invoke(store, u); });
		run.Login();
		if (popups) run.DismissPopups();
		return run;
	}

	// Home -> the mission card of that label -> Ready (a helper friend's JoinBtn when joinFriend) -> the RockMan scene
	// (what shows by itself closed), running.
	public static GameRun StartMission(string label, Action<GameServer.RecordStore, GameServer.UserRecord> seed = null, bool joinFriend = false)
	{
		GameRun run = Home(seed);
		// FindObjectsOfType returns only active objects, so the Mission panel's card has to be
		// showing.
		MissionPanelMissionItem mission = Array.Find(UnityEngine.Object.FindObjectsOfType<MissionPanelMissionItem>(), m => m.m_missionLbl.text == label);
		Assert.True(mission != null, "the mission card " + label + " is listed");
		run.Click(mission.gameObject);
		run.Click(mission.m_startBtnObj);
		run.RunUntil(() => IsShown(CommonDef.EPanelID.ePID_Ready), 5f, "Ready");
		if (joinFriend) run.Click("JoinBtn");
		run.Click("StatePanel/StartBtn");
		run.RunUntil(() => Application.loadedLevelName == "RockMan", 20f, "the RockMan scene");
		run.DismissPopups();
		run.RunUntil(() => GameManager.IsMode(PlayerMode.RUNNING), 10f, "running");
		return run;
	}

	/// <summary>
	/// The server's own threads use the store, so it is read under the store's lock.
	/// </summary>
	public GameServer.UserRecord Record { get { lock (Server.Store.Lock) return Server.Store.Find(Device); } }

	// Another player, as if the device "seed-<name>" had logged in before; a friend of <friend> when one is given.
	public static GameServer.UserRecord Player(GameServer.RecordStore store, string name, GameServer.UserRecord friend = null)
	{
		GameServer.UserRecord p = store.GetOrCreate("seed-" + name);
		p.Name = name;
		if (friend == null) return p;
		// The link is added to both records, so each lists the other as a friend.
		p.Friends.Add(new GameServer.FriendLink { UserId = friend.UserId });
		friend.Friends.Add(new GameServer.FriendLink { UserId = p.UserId });
		return p;
	}

	public void Dispose()
	{
		Engine.Reset();
		// FreshStatics closes the SQLite file before the data folder is deleted below.
		FreshStatics();                                            // the next test starts from the process's start too
		Server.Stop();
		Engine.PersistentDataPath = m_dataBefore;
		Engine.DeviceUniqueIdentifier = m_deviceBefore;
		// A file still held open keeps the folder; this run ends anyway.
		try { Directory.Delete(m_data, true); } catch (IOException) { }
	}
}
