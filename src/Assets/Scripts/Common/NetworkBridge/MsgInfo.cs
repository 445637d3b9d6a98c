/*
 * Stores mail messages in arrival order and finds or removes them by their long ID with a linear
 * scan; Find returns null when no message has that ID.
 */
using System;
using System.Collections.Generic;

// 메시지(우편) 정보 (CG_MEMO_LIST)
public class MsgInfo
{
	public long m_lID;
	public int m_nType;					// CommonDef.MEMO_TYPE
	public long m_lSendUserID;
	public string m_sSendUserName;
	public DateTime m_dSendDateTime;
	public int m_nParam;
	public string m_sTitle;
	public string m_sMemo;
}

// 메시지 목록
public class MsgList
{
	public List<MsgInfo> m_list = new List<MsgInfo>();

	public void Add(MsgInfo info)
	{
		m_list.Add(info);
	}

	public int Count()
	{
		return m_list.Count;
	}

	public MsgInfo GetInfo(int nIndex)
	{
		return m_list[nIndex];
	}

	public MsgInfo Find(long lID)
	{
		for (int i = 0; i < m_list.Count; i++)
		{
			if (lID == m_list[i].m_lID)
			{
				return m_list[i];
			}
		}
		return null;
	}

	public void DelInfo(long lID)
	{
		for (int i = 0; i < m_list.Count; i++)
		{
			if (lID == m_list[i].m_lID)
			{
				m_list.RemoveAt(i);
				// Only the first match is removed; break also stops the loop once RemoveAt has
				// shifted later entries down, and an unknown ID leaves the list unchanged.
				break;
			}
		}
	}
}
