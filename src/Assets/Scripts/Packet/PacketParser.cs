/*
 * Reads values back from a byte array in order, each Get moving a read cursor forward by the
 * value's size. SetData keeps the caller's array reference and starts again at offset 0.
 * Multi-byte values follow BitConverter's platform byte order, and reading past the end throws.
 */
using System;
using System.Text;


public class PacketParser
{
    private int m_nNextPos;
	private int m_nCurPos;
	private byte[] m_data;
	
	public PacketParser()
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
        
        // Any nonzero byte reads as true.
        return System.BitConverter.ToBoolean(m_data, m_nCurPos);
    }

	public System.Byte GetByte()
	{
		m_nCurPos = m_nNextPos;
		m_nNextPos += 1;
	
		return m_data[m_nCurPos];
	}
	
	/// <summary>
	/// size counts bytes of UTF-16, two per character; for example, "AB" in a 10-byte field decodes
	/// to five characters, "AB" followed by three NULs. A NUL first character yields an empty
	/// string even if later bytes are not zero.
	/// </summary>
	public string GetUnicodeString(int size)
	{
        m_nCurPos = m_nNextPos;
        m_nNextPos += size;

        char[] charArray = new Char[size];
        int charCount = Encoding.Unicode.GetDecoder().GetChars(m_data, m_nCurPos, size, charArray, 0);

        if (size == 0 || charArray[0] == 0)
            return string.Empty;

        return new System.String(charArray, 0, charCount);
        
	}

	public System.Int16 GetInt16()
	{
        m_nCurPos = m_nNextPos;
        m_nNextPos += 2;
        
        return System.BitConverter.ToInt16(m_data, m_nCurPos);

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
}
