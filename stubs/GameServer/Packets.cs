// Stand-in for the RockMan game server (TCP packets and its two web addresses): not the real server.
// Packet IO: the 12-byte little-endian header (u16 body length, u16 type, two i32 zeros) and the body
// reader/writer in the client's layouts (PacketWriter / PacketReader): strings are u16 byte count + UTF-8,
// client byte arrays carry a u16 length, server flag arrays are raw, times are i32 Unix seconds.
using System;
using System.IO;
using System.Text;

namespace GameServer
{
	public static class Framing
	{
		public const int HeaderSize = 12;
		public const int MaxBody = 8192;

		static void ReadExactly(Stream s, byte[] buf, int count)
		{
			int off = 0;
			while (off < count)
			{
				int n = s.Read(buf, off, count - off);
				if (n <= 0) throw new EndOfStreamException();
				off += n;
			}
		}

		// Reads one packet; returns false when the peer closed.
		public static bool Read(Stream s, out ushort type, out byte[] body)
		{
			type = 0; body = null;
			byte[] header = new byte[HeaderSize];
			try
			{
				ReadExactly(s, header, HeaderSize);
				int len = BitConverter.ToUInt16(header, 0);
				type = BitConverter.ToUInt16(header, 2);
				body = new byte[len];
				if (len > 0) ReadExactly(s, body, len);
				return true;
			}
			catch (EndOfStreamException) { return false; }
			catch (IOException) { return false; }
			catch (ObjectDisposedException) { return false; }
		}

		public static byte[] Frame(ushort type, byte[] body)
		{
			if (body.Length > MaxBody) throw new InvalidOperationException("body over " + MaxBody + " bytes for type " + type);
			byte[] frame = new byte[HeaderSize + body.Length];
			BitConverter.GetBytes((ushort)body.Length).CopyTo(frame, 0);
			BitConverter.GetBytes(type).CopyTo(frame, 2);
			Buffer.BlockCopy(body, 0, frame, HeaderSize, body.Length);
			return frame;
		}
	}

	public class PacketWriter
	{
		readonly MemoryStream m_ms = new MemoryStream();

		public PacketWriter Bool(bool v) { m_ms.WriteByte(v ? (byte)1 : (byte)0); return this; }
		public PacketWriter Byte(int v) { m_ms.WriteByte((byte)v); return this; }
		public PacketWriter Int16(int v) { m_ms.Write(BitConverter.GetBytes((ushort)v), 0, 2); return this; }
		public PacketWriter Int32(int v) { m_ms.Write(BitConverter.GetBytes(v), 0, 4); return this; }
		public PacketWriter Int64(long v) { m_ms.Write(BitConverter.GetBytes(v), 0, 8); return this; }
		public PacketWriter Time(int unixSeconds) { return Int32(unixSeconds); }
		public PacketWriter Raw(byte[] v) { m_ms.Write(v, 0, v.Length); return this; }
		public PacketWriter Str(string s)
		{
			byte[] b = Encoding.UTF8.GetBytes(s ?? "");
			Int16(b.Length);
			return Raw(b);
		}
		public PacketWriter Card(Card c)
		{
			if (c == null) return Int64(0).Int32(0).Int32(0).Int32(0);
			return Int64(c.Id).Int32(c.Type).Int32(c.Level).Int32(c.Exp);
		}
		public byte[] ToArray() { return m_ms.ToArray(); }
	}

	public class PacketReader
	{
		readonly byte[] m_data;
		int m_pos;

		public PacketReader(byte[] data) { m_data = data ?? new byte[0]; }

		public int Remaining { get { return m_data.Length - m_pos; } }
		public bool Bool() { return Byte() != 0; }
		public byte Byte() { return m_data[m_pos++]; }
		public int UInt16() { int v = BitConverter.ToUInt16(m_data, m_pos); m_pos += 2; return v; }
		public int Int32() { int v = BitConverter.ToInt32(m_data, m_pos); m_pos += 4; return v; }
		public long Int64() { long v = BitConverter.ToInt64(m_data, m_pos); m_pos += 8; return v; }
		public byte[] Blob()
		{
			int n = UInt16();
			byte[] b = new byte[n];
			Buffer.BlockCopy(m_data, m_pos, b, 0, n);
			m_pos += n;
			return b;
		}
		public string Str() { return Encoding.UTF8.GetString(Blob()); }
	}
}
