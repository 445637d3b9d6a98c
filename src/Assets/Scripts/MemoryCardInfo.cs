using System.Collections.Generic;

// 보유 메모리카드 정보 (CG_CARD_LIST 등)
public class MemoryCardInfo
{
	public long lID;			// 카드_idx
	public int nType;			// 타입(바코드)
	public int nLevel;			// 레벨
	public int nExp;			// 경험치
	public bool bNew;			// 새로 얻은 카드
}

// 메모리카드 목록
public class MemoryCardList
{
	private List<MemoryCardInfo> m_list = new List<MemoryCardInfo>();

	public int Count
	{
		get { return m_list.Count; }
	}

	// 같은 카드(ID)는 한 번만 (합성 결과는 recv_CG_COMBINE_CARD 와 보상창 확인에서 두 번 들어온다)
	public void Add(MemoryCardInfo info)
	{
		if (null != Find(info.lID))
		{
			return;
		}
		m_list.Add(info);
	}

	public void Clear()
	{
		m_list.Clear();
	}

	public void Del(long lID)
	{
		for (int i = 0; i < m_list.Count; i++)
		{
			if (lID == m_list[i].lID)
			{
				m_list.RemoveAt(i);
				break;
			}
		}
	}

	public MemoryCardInfo Find(long lID)
	{
		for (int i = 0; i < m_list.Count; i++)
		{
			if (lID == m_list[i].lID)
			{
				return m_list[i];
			}
		}
		return null;
	}

	public MemoryCardInfo GetInfo(int nIndex)
	{
		return m_list[nIndex];
	}

	// 가장 최근에 얻은 카드의 ID
	public long GetLastID()
	{
		long lLastID = 0;
		for (int i = 0; i < m_list.Count; i++)
		{
			if (lLastID < m_list[i].lID)
			{
				lLastID = m_list[i].lID;
			}
		}
		return lLastID;
	}

	// nType 카드를 nLevel 이상으로 가지고 있는가
	public bool Has(int nType, int nLevel)
	{
		for (int i = 0; i < m_list.Count; i++)
		{
			if (nType == m_list[i].nType && nLevel <= m_list[i].nLevel)
			{
				return true;
			}
		}
		return false;
	}
}
