/*
 * Checks the packet layer in two tests. The first writes one value of each kind with PacketWriter
 * and reads them back in the same order with PacketReader, checking the byte total. The second
 * connects a NetworkManager to a loopback TcpListener, feeds it a header split across writes plus
 * a body-less packet, checks that each reaches the listener whole with its header, and then sends
 * one packet back to the peer.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// The packet layer: PacketWriter/PacketReader byte layout, and NetworkManager's framing (a 12-byte header whose first
// two bytes, little-endian, give the body length).
public class NetworkTests
{
	[Fact]
	public void WriterAndReaderRoundTripEveryPrimitive()
	{
		DateTime when = new DateTime(2026, 12, 10, 9, 30, 0, DateTimeKind.Utc);
		PacketWriter w = new PacketWriter();
		w.SetBool(true);
		w.SetByte(200);
		w.SetInt16(65000);
		w.SetInt32(-123456);
		w.SetInt64(1234567890123L);
		w.SetBytes(new byte[] { 7, 8, 9 });
		w.SetStringToUTF8("록맨 Rock");
		w.SetInt32(GlobalObj.DateTimeToUnixTimeStamp(when));
		// Bytes and strings each carry a 2-byte length before their data. The string is 11 UTF-8
		// bytes: 3 for each of the two Hangul letters, plus 5 for the space and the Latin word.
		// That makes the total 38.
		Assert.Equal(1 + 1 + 2 + 4 + 8 + (2 + 3) + (2 + 11) + 4, w.GetSize());

		PacketReader r = new PacketReader();
		r.SetData(w.GetData());
		Assert.True(r.GetBool());
		Assert.Equal(200, r.GetByte());
		// 65000 does not fit a signed 16-bit value, so it is read back unsigned.
		Assert.Equal(65000, r.GetUInt16());
		Assert.Equal(-123456, r.GetInt32());
		Assert.Equal(1234567890123L, r.GetInt64());
		// The length prefix written by SetBytes comes before the bytes, so it is read first.
		Assert.Equal(3, r.GetInt16());
		byte[] bytes = new byte[3];
		r.GetBytes(bytes, 3);
		Assert.Equal(new byte[] { 7, 8, 9 }, bytes);
		Assert.Equal("록맨 Rock", r.GetStringToUTF8());
		Assert.Equal(when, r.GetDateTime().ToUniversalTime());
	}

	class Listener : INetworkEventListener
	{
		public bool bConnected;
		public List<byte[]> packets = new List<byte[]>();
		public override void OnConnect() { bConnected = true; }
		public override void OnRecvPacket(byte[] data) { packets.Add(data); }
	}

	/// <summary>
	/// Builds a 12-byte header with the body length in bytes 0-1 and the type in bytes 2-3, both
	/// little-endian, and zeros elsewhere.
	/// </summary>
	static byte[] Header(int bodyLen, ushort type)
	{
		byte[] h = new byte[12];
		h[0] = (byte)bodyLen; h[1] = (byte)(bodyLen >> 8);
		h[2] = (byte)type; h[3] = (byte)(type >> 8);
		return h;
	}

	/// <summary>
	/// Calls Update every 5 ms until done holds or five seconds pass; the assertions that follow
	/// check whether it was reached.
	/// </summary>
	static void Pump(NetworkManager net, Func<bool> done)
	{
		DateTime end = DateTime.Now.AddSeconds(5);
		while (!done() && DateTime.Now < end) { net.Update(); Thread.Sleep(5); }
	}

	[Fact]
	public void SplitHeaderAndBodyAndHeaderOnlyPacketsArriveWhole()
	{
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		// Port 0 lets the system pick a free port, which is read back from the bound endpoint.
		int port = ((IPEndPoint)server.LocalEndpoint).Port;
		NetworkManager net = new NetworkManager();
		Listener listener = new Listener();
		net.SetEventListener(listener);
		Assert.True(net.Connect("127.0.0.1", port));
		using (TcpClient peer = server.AcceptTcpClient())
		{
			Pump(net, () => listener.bConnected);
			Assert.True(listener.bConnected);
			NetworkStream s = peer.GetStream();

			byte[] header = Header(5, 10002);
			// Seven header bytes go first, then the rest with part of the body, so the reader must
			// keep a partial header and body across reads; the sleeps let each write arrive on its
			// own.
			s.Write(header, 0, 7); s.Flush(); Thread.Sleep(50);
			s.Write(header, 7, 5); s.Write(new byte[] { 1, 2 }, 0, 2); s.Flush(); Thread.Sleep(50);
			s.Write(new byte[] { 3, 4, 5 }, 0, 3);
			s.Write(Header(0, 10003), 0, 12); s.Flush();
			Pump(net, () => listener.packets.Count == 2);

			Assert.Equal(2, listener.packets.Count);
			// Packets are delivered with their header, so 12 + 5 = 17 bytes.
			Assert.Equal(17, listener.packets[0].Length);
			Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, listener.packets[0][12..]);
			Assert.Equal(10002, BitConverter.ToUInt16(listener.packets[0], 2));
			Assert.Equal(12, listener.packets[1].Length);
			Assert.Equal(10003, BitConverter.ToUInt16(listener.packets[1], 2));

			// Header and body are passed separately with their lengths, and the peer loops until
			// all 14 bytes arrive.
			Assert.True(net.sendPacket(Header(2, 10004), 12, new byte[] { 9, 8 }, 2));
			byte[] got = new byte[14];
			int n = 0;
			peer.ReceiveTimeout = 5000;
			while (n < 14) n += s.Read(got, n, 14 - n);
			Assert.Equal(new byte[] { 9, 8 }, got[12..]);
		}
		net.shutdown();
		server.Stop();
	}
}
