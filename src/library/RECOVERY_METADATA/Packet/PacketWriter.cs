/*
 * Builds outgoing packets in an 8193-byte buffer made once in the constructor, each Set moving a
 * write cursor forward by the value's size. Reset only rewinds the cursor, so bytes from an
 * earlier packet stay past GetSize, and GetData returns the whole buffer. Byte arrays and UTF-8
 * strings are written after a 2-byte length from SetInt16, matching the prefixes PacketReader
 * reads. Multi-byte values use BitConverter's platform byte order.
 */
using System;
using System.Text;


public class PacketWriter
{
	private int m_nNextPos;
	private int m_nCurPos;
	private byte[] m_data;
	
	public PacketWriter()
	{
        m_data = new byte[8192 + 1];
        m_nCurPos = 0;
        m_nNextPos = 0;
	}

	public void Reset()
    {
		m_nCurPos = 0;
		m_nNextPos = 0;
    }

	public byte[] GetData()
	{
		return m_data;
	}	

	public int GetSize()
	{
		return m_nNextPos;
	}

    public void SetBool(System.Boolean boolean)
    {
        m_nCurPos = m_nNextPos;
        m_nNextPos++;
        
        System.Buffer.BlockCopy(System.BitConverter.GetBytes(boolean), 0, m_data, m_nCurPos, 1);
    }

	public void SetByte(System.Byte _byte)
	{
		m_nCurPos = m_nNextPos;
		m_nNextPos++;
        m_data[m_nCurPos] = _byte;
	}

	/// <summary>
	/// Takes an unsigned value, so lengths up to 65535 can be written.
	/// </summary>
	public void SetInt16(System.UInt16 int16)
	{
        m_nCurPos = m_nNextPos;
        m_nNextPos += 2;

        System.Buffer.BlockCopy(System.BitConverter.GetBytes(int16), 0, m_data, m_nCurPos , 2);
	}

	public void SetInt32(System.Int32 int32)
	{
		m_nCurPos = m_nNextPos;
		m_nNextPos += 4;

		System.Buffer.BlockCopy(System.BitConverter.GetBytes(int32), 0, m_data, m_nCurPos, 4);
	}

	public void SetInt64(System.Int64 int64)
	{
		m_nCurPos = m_nNextPos;
		m_nNextPos += 8;

		System.Buffer.BlockCopy(System.BitConverter.GetBytes(int64), 0, m_data, m_nCurPos, 8);
	}

    /// <summary>
    /// Writes the 2-byte length and then the bytes; for 5 bytes the cursor moves by 7.
    /// </summary>
    public void SetBytes(byte[] bytes)
    {
        SetInt16((ushort)bytes.Length);
        m_nCurPos = m_nNextPos;
        m_nNextPos += bytes.Length;

        System.Buffer.BlockCopy(bytes, 0, m_data, m_nCurPos, bytes.Length);
    }

    /// <summary>
    /// The prefix counts UTF-8 bytes, not characters; for example, "héllo" has five characters but
    /// is written as prefix 6 followed by six bytes.
    /// </summary>
    public void SetStringToUTF8(string str)
    {
         byte[] data = System.Text.Encoding.UTF8.GetBytes(str);


        SetInt16((ushort)data.Length);
      
        m_nCurPos = m_nNextPos;
        m_nNextPos += data.Length;
        System.Buffer.BlockCopy(data, 0, m_data, m_nCurPos, data.Length);
    }
}
