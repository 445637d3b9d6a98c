// Stand-in for the RockMan game server (TCP packets and its two web addresses): not the real server.
// The server: one TCP listener on 127.0.0.1 (game and billing packets, and an HTTP GET for the two web addresses, on
// the same port), one thread per connection, the record store and tables shared under one lock. Usable in-process:
//   var server = new GameServer.Server(); int port = server.Start(0, null); ... server.Stop();
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
	public class Session
	{
		public TcpClient Client;
		public NetworkStream Stream;
		public UserRecord User;
		public string Peer;
		public readonly object SendLock = new object();
	}

	public partial class Server
	{
		public RecordStore Store { get; private set; }
		public Tables Tables { get; private set; }
		public int TcpPort { get; private set; }
		public TextWriter Output = Console.Out;		// one line per request and per answer; null = quiet
		public int StartLCell = 10, StartRCoin = 1000;	// what a new player starts with (--start-money)

		TcpListener m_listener;
		HttpResponder m_http;
		readonly List<Session> m_sessions = new List<Session>();
		volatile bool m_running;

		// Binds 127.0.0.1:<tcpPort> (0 = a free port) and loads the tables from <dataDir> (null = src/Assets/Resources/Info
		// found upward). Returns the bound port.
		public int Start(int tcpPort, string dataDir)
		{
			Tables = Tables.Load(dataDir);
			Store = new RecordStore { StartLCell = StartLCell, StartRCoin = StartRCoin };
			Log("tables from " + (Tables.Folder ?? "(none found)") + ": " + Tables.Robots.Count + " robots, " + Tables.Cards.Count
				+ " cards, " + Tables.Shop.Count + " shop items, " + Tables.Missions.Count + " missions, "
				+ (Tables.Quests.Count + Tables.DailyQuests.Count + Tables.WeekQuests.Count) + " quests, " + Tables.AttendRewards.Count + " attendance days");

			m_listener = new TcpListener(IPAddress.Loopback, tcpPort);
			m_listener.Start();
			TcpPort = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			m_http = new HttpResponder(this);
			m_running = true;
			new Thread(AcceptLoop) { IsBackground = true, Name = "GameServer accept" }.Start();
			Log("listening: 127.0.0.1:" + TcpPort);
			return TcpPort;
		}

		public void Stop()
		{
			m_running = false;
			try { m_listener?.Stop(); } catch (SocketException) { }
			lock (m_sessions)
			{
				foreach (Session s in m_sessions) s.Client.Close();
				m_sessions.Clear();
			}
			Log("stopped");
		}

		void AcceptLoop()
		{
			while (m_running)
			{
				TcpClient client;
				try { client = m_listener.AcceptTcpClient(); }
				catch (SocketException) { return; }
				catch (ObjectDisposedException) { return; }
				client.NoDelay = true;
				Session s = new Session { Client = client, Stream = client.GetStream(), Peer = client.Client.RemoteEndPoint.ToString() };
				lock (m_sessions) m_sessions.Add(s);
				Log("connect " + s.Peer);
				new Thread(() => Serve(s)) { IsBackground = true, Name = "GameServer " + s.Peer }.Start();
			}
		}

		// The server never closes a connection first: the client does.
		void Serve(Session s)
		{
			ushort type;
			byte[] body;
			if (StartsWithGet(s.Client))
			{
				// the web addresses answer on this port, so one address serves all three
				lock (m_sessions) m_sessions.Remove(s);
				m_http.Serve(s.Client);
				return;
			}
			while (m_running && Framing.Read(s.Stream, out type, out body))
			{
				Log("recv " + PacketType.Name(type) + " (" + body.Length + " bytes) from " + Who(s));
				try
				{
					lock (Store.Lock) Handle(s, type, body);
				}
				catch (Exception e)
				{
					// a short or malformed body: no answer, the connection stays
					Log("bad " + PacketType.Name(type) + " (" + e.GetType().Name + ": " + e.Message + ")");
				}
			}
			lock (m_sessions) m_sessions.Remove(s);
			s.Client.Close();
			Log("disconnect " + Who(s));
		}

		// Peeks at the first four bytes: "GET " is an HTTP request (as a packet header it would be nonsense).
		static bool StartsWithGet(TcpClient client)
		{
			byte[] peek = new byte[4];
			try
			{
				int got;
				while ((got = client.Client.Receive(peek, 0, 4, SocketFlags.Peek)) > 0 && got < 4) Thread.Sleep(5);
				return got == 4 && peek[0] == 'G' && peek[1] == 'E' && peek[2] == 'T' && peek[3] == ' ';
			}
			catch (SocketException) { return false; }
			catch (ObjectDisposedException) { return false; }
		}

		void Send(Session s, ushort type, PacketWriter w)
		{
			byte[] body = w.ToArray();
			byte[] frame = Framing.Frame(type, body);
			string result = type == PacketType.CG_BROADCASTING || body.Length < 4 ? "" : " result " + BitConverter.ToInt32(body, 0);
			try
			{
				lock (s.SendLock) s.Stream.Write(frame, 0, frame.Length);
				Log("send " + PacketType.Name(type) + result + " (" + body.Length + " bytes) to " + Who(s));
			}
			catch (IOException) { Log("send " + PacketType.Name(type) + " failed: " + Who(s) + " is gone"); }
			catch (ObjectDisposedException) { }
		}

		Session FindSession(UserRecord u)
		{
			lock (m_sessions) return m_sessions.FindLast(x => x.User == u);
		}

		// An operator's notice (CG_ADMIN_NOTICE) to every logged-in player; how many got it.
		public int Notice(string text)
		{
			List<Session> all;
			lock (m_sessions) all = m_sessions.FindAll(x => x.User != null);
			foreach (Session x in all) Send(x, PacketType.CG_ADMIN_NOTICE, new PacketWriter().Int32(0).Str(text));
			return all.Count;
		}

		static string Who(Session s) { return s.User != null ? "user " + s.User.UserId : s.Peer; }

		internal void Log(string line)
		{
			TextWriter o = Output;
			if (o == null) return;
			lock (this) o.WriteLine("[GameServer] " + line);
		}
	}
}
