/*
 * Reads values from a received byte array in order, each Get moving a read cursor forward. SetData
 * keeps the caller's array and rewinds to 0. Besides fixed-size numbers, it reads strings that
 * start with a 2-byte length counting bytes, not characters, in UTF-16, the platform default
 * encoding or UTF-8, and a 32-bit timestamp. PacketWriter writes the same prefixes, so fields must
 * be read in the order they were written. Multi-byte values use BitConverter's platform byte
 * order, and reading past the end throws.
 */
using System;
using System.Text;


public class PacketReader
{
	private int m_nNextPos;
	private int m_nCurPos;
	private byte[] m_data;
	
	public PacketReader()
	{
	}
	
	public void SetData(byte[] data)
	{
		m_data = data;
		m_nNextPos = 0;
		m_nCurPos = 0;
	}
	
    public bool GetBool()
    {
        m_nCurPos = m_nNextPos;
        m_nNextPos += 1;

        return System.BitConverter.ToBoolean(m_data, m_nCurPos);
    }

	public System.Byte GetByte()
	{
		m_nCurPos = m_nNextPos;
		m_nNextPos += 1;
	
		return m_data[m_nCurPos];
    }

    /// <summary>
    /// Copies size bytes into the caller's array starting at index 0, so data must hold at least
    /// size bytes.
    /// </summary>
    public void GetBytes(byte[] data, int size)
    {
        m_nCurPos = m_nNextPos;
        m_nNextPos += size;
        
        System.Buffer.BlockCopy(m_data, m_nCurPos, data , 0, size);
    }

	public System.Int16 GetInt16()
	{
        m_nCurPos = m_nNextPos;
        m_nNextPos += 2;
        
        return System.BitConverter.ToInt16(m_data, m_nCurPos);
    }

    public System.UInt16 GetUInt16()
    {
        m_nCurPos = m_nNextPos;
        m_nNextPos += 2;

        return System.BitConverter.ToUInt16(m_data, m_nCurPos);
    }
	
	public System.Int32 GetInt32()
	{
        m_nCurPos = m_nNextPos;
        m_nNextPos += 4;
        
        return System.BitConverter.ToInt32(m_data, m_nCurPos);
	}
	
	public System.Int64 GetInt64()
	{
        m_nCurPos = m_nNextPos;
        m_nNextPos += 8;
        
        return System.BitConverter.ToInt64(m_data, m_nCurPos);
	}

	/// <summary>
	/// The length prefix is a byte count; a prefix of 6 decodes three characters. A NUL first
	/// character gives an empty string.
	/// </summary>
	public string GetStringToUnicode()
	{
        int size = GetInt16();
        m_nCurPos = m_nNextPos;
        m_nNextPos += size;

        char[] charArray = new Char[size];
        int charCount = Encoding.Unicode.GetDecoder().GetChars(m_data , m_nCurPos , size , charArray , 0);

        if (size == 0 || charArray[0] == 0)
            return string.Empty;

        return new System.String(charArray, 0, charCount);
	}

    /// <summary>
    /// The result always has size characters; if decoding yields fewer, the remaining positions
    /// stay NUL.
    /// </summary>
    public string GetString()
    {
        int size = GetInt16();
        m_nCurPos = m_nNextPos;
        m_nNextPos += size;

        char[] charArray = new Char[size];

        Encoding.Default.GetDecoder().GetChars(m_data, m_nCurPos, size, charArray, 0);
        //byte로 chararray리턴용
        return new System.String(charArray);
    }

    /// <summary>
    /// Pairs with PacketWriter.SetStringToUTF8; for example, "hé" arrives as the prefix 3 followed
    /// by 68 C3 A9.
    /// </summary>
    public string GetStringToUTF8()
    {
        int size = GetInt16();
        m_nCurPos = m_nNextPos;
        m_nNextPos += size;

        byte[] tmpbyte =new byte[size];

        for (int i = 0; i < size; i++)
        {
            tmpbyte[i] = m_data[m_nCurPos + i];
        }

        return System.Text.Encoding.UTF8.GetString(tmpbyte);
    }

	/// <summary>
	/// The 32-bit value goes through GlobalObj.UnixTimeStampToDateTime, and the result passes
	/// through ToUniversalTime and then ToLocalTime, so it ends in local time.
	/// </summary>
	public DateTime GetDateTime()
	{
		return (GlobalObj.UnixTimeStampToDateTime(GetInt32())).ToUniversalTime().ToLocalTime();
	}
}
