/*
 * Keeps recommended friends in arrival order for index access; Notify calls each registered
 * callback with no arguments, so a listener must read the list itself.
 */
using System.Collections.Generic;

// 친구 찾기 목록 (CG_RECOMMEND_LIST)
public class FindFriendList : Observer<observer_UpdateFindFriendList>
{
	private List<FindFriendInfo> m_list = new List<FindFriendInfo>();

	public void Add(FindFriendInfo info)
	{
		m_list.Add(info);
	}

	public void Clear()
	{
		m_list.Clear();
	}

	public int Count()
	{
		return m_list.Count;
	}

	public FindFriendInfo GetInfo(int nIndex)
	{
		return m_list[nIndex];
	}

	protected override void Notify(observer_UpdateFindFriendList obj)
	{
		obj.Invoke();
	}
}
