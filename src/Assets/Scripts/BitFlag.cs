// 비트 플래그 : 서버에서 내려오는 바이트 배열 (m_flag) 의 n 번째 비트 (바이트 n/8, 하위 비트부터)
public class BitFlag
{
	public byte[] m_flag;

	public BitFlag(int nSize)
	{
		m_flag = new byte[nSize];
	}

	public bool Get(int nIndex)
	{
		return 0 != (m_flag[nIndex / 8] & (1 << (nIndex % 8)));
	}

	public void Set(int nIndex, bool bValue)
	{
		if (bValue)
		{
			m_flag[nIndex / 8] |= (byte)(1 << (nIndex % 8));
		}
		else
		{
			m_flag[nIndex / 8] &= (byte)~(1 << (nIndex % 8));
		}
	}

	// 켜져있는 비트의 갯수
	public int Sum()
	{
		int nSum = 0;
		for (int i = 0; i < m_flag.Length * 8; i++)
		{
			if (Get(i))
			{
				nSum++;
			}
		}
		return nSum;
	}
}
