// Stand-in for the RockMan game server (TCP packets and its two web addresses): not the real server.
// dotnet run --project stubs/GameServer -- [--port 10001] [--data <Info folder>] [--start-money <lcell>,<rcoin>]
// A line "notice <text>" on standard input sends the operator's notice to every logged-in player; any other line (an
// empty one too) or Ctrl+C stops it, the end of the input does not.
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			int port = 10001;
			string data = null;
			Server server = new Server();
			for (int i = 0; i < args.Length; i++)
			{
				string next = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
					case "--port": port = int.Parse(next); i++; break;
					case "--data": data = next; i++; break;
					case "--start-money":		// a new player's L-cells and R-coins
						string[] money = next.Split(',');
						server.StartLCell = int.Parse(money[0]);
						server.StartRCoin = int.Parse(money[1]);
						i++;
						break;
					default:
						Console.Error.WriteLine("usage: GameServer [--port 10001] [--data <Info folder>] [--start-money <lcell>,<rcoin>]");
						return 2;
				}
			}

			server.Start(port, data);
			ManualResetEvent quit = new ManualResetEvent(false);
			Console.CancelKeyPress += (s, e) => { e.Cancel = true; quit.Set(); };
			new Thread(() =>
			{
				string line;
				while ((line = Console.In.ReadLine()) != null && line.StartsWith("notice "))
					Console.WriteLine("[GameServer] notice to " + server.Notice(line.Substring(7)) + " players");
				if (line != null) quit.Set();
			}) { IsBackground = true }.Start();
			quit.WaitOne();
			server.Stop();
			return 0;
		}
	}
}
