// The start (host): does the Unity player's part for RockMan and no more. It takes the settings from its command line,
// installs the phone's native plug-in stand-in, registers the two scenes, loads RockManLobby and runs frames in real
// time (60 a second). Standard input stands in for the touch screen and the keys, one command a line, applied on the
// main thread between frames:
//   click <object name or path>   a touch through UICamera      type <object> <text>   an NGUI input field
//   (<name or path>#<n> is the n-th active object of that name, in the order `look` lists them)
//   swipe <dx> <dy> [<object>]    a touch on the object (or the screen) lifted dx, dy pixels away 0.05 s later
//   key <KeyCode>                 down this frame, up the next  wait <seconds>         game time before the next command
//   look                          the panels shown: labels, input fields, buttons       quit   Application.Quit
// With no input it runs until `quit` or Application.Quit. Exceptions thrown by game code inside a frame are printed by
// the engine ([Error] ...) and the frames go on, as in Unity.
// Settings: --server <ip>:<port> (default 127.0.0.1:10001) points MobileDef's game server and its two web addresses
// (load balancer, notice list) at it; --data <folder> is persistentDataPath (default ./rockman-data); --device <id> is
// deviceUniqueIdentifier (default host-device).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
	const string kUsage = "usage: host [--server <ip>:<port>] [--data <folder>] [--device <id>]";

	static int s_waitUntilFrame;
	static readonly List<KeyCode> s_keysDown = new List<KeyCode>();

	static int Main(string[] args)
	{
		string server = "127.0.0.1:10001", data = "rockman-data";
		Engine.DeviceUniqueIdentifier = "host-device";
		for (int i = 0; i < args.Length; i += 2)
		{
			string value = i + 1 < args.Length ? args[i + 1] : null;
			if (value == null) { Console.Error.WriteLine(kUsage); return 2; }
			switch (args[i])
			{
				case "--server": server = value; break;
				case "--data": data = value; break;
				case "--device": Engine.DeviceUniqueIdentifier = value; break;
				default: Console.Error.WriteLine(kUsage); return 2;
			}
		}
		Engine.PersistentDataPath = Path.GetFullPath(data);
		Directory.CreateDirectory(Engine.PersistentDataPath);
		UseServer(server);

		AndroidNativePlugin.Install();
		Engine.RegisterScene("RockManLobby", Scenes.BuildLobby);
		Engine.RegisterScene("RockMan", RockManScene.Build);
		Engine.LoadScene("RockManLobby");

		ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
		Thread reader = new Thread(() => { string line; while ((line = Console.In.ReadLine()) != null) commands.Enqueue(line); });
		reader.IsBackground = true;
		reader.Start();

		Stopwatch clock = Stopwatch.StartNew();
		for (long frames = 1; !Engine.QuitRequested; frames++)
		{
			while (!Engine.QuitRequested && Engine.FrameCount >= s_waitUntilFrame && commands.TryDequeue(out string line))
			{
				try { if (Apply(line.Trim())) Application.Quit(); }
				catch (Exception e) { Console.WriteLine("[Error] " + line + ": " + e.Message); }
			}
			if (Engine.QuitRequested) break;

			KeyCode[] released = s_keysDown.ToArray();
			s_keysDown.Clear();
			try { Engine.RunFrame(); }
			catch (Exception e) { Console.WriteLine("[Error] " + e); }   // the engine reports the game's own exceptions itself
			foreach (KeyCode k in released) Engine.KeyUp(k);

			long sleep = frames * 1000 / 60 - clock.ElapsedMilliseconds;
			if (sleep > 0) Thread.Sleep((int)sleep);
		}
		return 0;
	}

	// The game server <ip>:<port>, and its web addresses (load balancer, notice list): the server answers HTTP on the
	// same port.
	public static void UseServer(string server)
	{
		int colon = server.LastIndexOf(':');
		MobileDef.sGameServerIP = server.Substring(0, colon);
		MobileDef.nGameServerPort = int.Parse(server.Substring(colon + 1));
		MobileDef.sLoadBalanceUrl = "http://" + server;
		MobileDef.sNoticeUrl = MobileDef.sLoadBalanceUrl + "/Notice/NoticeList";
	}

	// One command line; true for quit.
	static bool Apply(string line)
	{
		if (line.Length == 0 || line.StartsWith("#")) return false;
		string[] parts = line.Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = parts.Length > 1 ? parts[1].Trim() : "";
		switch (parts[0])
		{
			case "quit":
				return true;
			case "wait":
				s_waitUntilFrame = Engine.FrameCount + (int)Math.Ceiling(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) * 60f - 1e-3);
				break;
			case "key":
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
				Engine.KeyDown(key);
				s_keysDown.Add(key);
				Console.WriteLine("key " + key + ": down");
				break;
			case "click":
				Click("click " + arg, arg, 0, 0);
				break;
			case "swipe":
				string[] a = arg.Split(new[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
				Click("swipe " + arg, a.Length > 2 ? a[2] : null, float.Parse(a[0], System.Globalization.CultureInfo.InvariantCulture),
					float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "type":
				TypeText(arg);
				break;
			case "look":
				Look.Print();
				break;
			default:
				Console.WriteLine("unknown command: " + line + "  (click, swipe, type, key, wait, look, quit)");
				break;
		}
		return false;
	}

	// A touch on the named object (null: on the screen), lifted dx, dy away; line is the command, for the report.
	static void Click(string line, string name, float dx, float dy)
	{
		GameObject go = name == null ? null : Look.FindActive(name);
		if (go == null && name != null) { Console.WriteLine(line + ": no active object of that name or path"); return; }
		Look.Touch(go, reached => Console.WriteLine(line + (go == null ? ": touched the screen" : reached ? ": touched " + Look.PathOf(go.transform)
			: ": the touch does not reach " + Look.PathOf(go.transform) + (UICamera.AcceptsTouch ? " (its collider is off)" : " (touch is off: no UICamera takes touches)"))), dx, dy);
	}

	static void TypeText(string arg)
	{
		int space = arg.IndexOfAny(new[] { ' ', '\t' });
		string name = space < 0 ? arg : arg.Substring(0, space);
		string text = space < 0 ? "" : arg.Substring(space + 1);
		GameObject go = Look.FindActive(name);
		UIInput input = go != null ? go.GetComponent<UIInput>() ?? go.GetComponentInChildren<UIInput>() : null;
		if (input == null) { Console.WriteLine("type " + name + ": no active input field (UIInput) of that name or path"); return; }
		input.value = text;
		Console.WriteLine("type " + name + ": \"" + text + "\" into " + Look.PathOf(go.transform));
	}
}
