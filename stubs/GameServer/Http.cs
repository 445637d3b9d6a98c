// Stand-in for the RockMan game server (TCP packets and its two web addresses): not the real server.
// The two web addresses (MobileDef.sNoticeUrl ".../Notice/NoticeList" and MobileDef.sLoadBalanceUrl, path "/"): a small
// HTTP/1.1 responder for a GET that comes to the game port:
//   a path ending in "NoticeList"   -> the notice list: a JSON array of page URLs (LoginManager reads List<string>,
//                                      NoticePanel opens each URL in a web view)
//   "/Notice/<n>"                   -> that notice page (a little HTML)
//   any other path                  -> the load balancer: {"serverip":"127.0.0.1","port":<tcp port>}
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
	public class HttpResponder
	{
		readonly Server m_server;

		public static readonly string[] Notices =
		{
			"RockMan stand-in server: every request is answered from an in-memory record.",
			"Log in every day: the attendance event is running.",
		};

		public HttpResponder(Server server) { m_server = server; }

		internal void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					string path = ReadRequestPath(stream);
					if (path == null) return;
					string contentType;
					string body = Answer(path, out contentType);
					m_server.Log("http GET " + path + " -> " + body.Replace("\n", " "));
					byte[] bytes = Encoding.UTF8.GetBytes(body);
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: " + contentType + "\r\nContent-Length: "
						+ bytes.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head, 0, head.Length);
					stream.Write(bytes, 0, bytes.Length);
				}
				catch (IOException) { }
			}
		}

		// The path of "GET <path> HTTP/1.1", after the headers are read.
		static string ReadRequestPath(Stream stream)
		{
			StringBuilder sb = new StringBuilder();
			int b;
			while ((b = stream.ReadByte()) >= 0)
			{
				sb.Append((char)b);
				if (sb.Length >= 4 && sb.ToString(sb.Length - 4, 4) == "\r\n\r\n") break;
				if (sb.Length > 16384) break;
			}
			string[] first = sb.ToString().Split('\n')[0].Trim().Split(' ');
			if (first.Length < 2) return null;
			string path = first[1];
			int q = path.IndexOf('?');
			return q >= 0 ? path.Substring(0, q) : path;
		}

		string Answer(string path, out string contentType)
		{
			string baseUrl = "http://127.0.0.1:" + m_server.TcpPort;
			string p = path.TrimEnd('/');
			if (p.EndsWith("NoticeList", StringComparison.OrdinalIgnoreCase))
			{
				contentType = "application/json";
				StringBuilder sb = new StringBuilder("[");
				for (int i = 0; i < Notices.Length; i++) sb.Append(i > 0 ? "," : "").Append("\"" + baseUrl + "/Notice/" + (i + 1) + "\"");
				return sb.Append("]").ToString();
			}
			int slash = p.LastIndexOf('/');
			int n;
			if (slash > 0 && p.Substring(0, slash).EndsWith("/Notice", StringComparison.OrdinalIgnoreCase)
				&& int.TryParse(p.Substring(slash + 1), out n) && n >= 1 && n <= Notices.Length)
			{
				contentType = "text/html; charset=utf-8";
				return "<html><body><h1>Notice " + n + "</h1><p>" + WebUtility.HtmlEncode(Notices[n - 1]) + "</p></body></html>";
			}
			contentType = "application/json";
			return "{\"serverip\":\"127.0.0.1\",\"port\":" + m_server.TcpPort + "}";
		}
	}
}
