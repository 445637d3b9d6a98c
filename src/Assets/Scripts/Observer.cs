/*
 * Defers change notices: data holders may call SetNotify any number of times, and the next Notify
 * fans out once to each registered listener through the subclass's Notify(T).
 */
using System.Collections.Generic;

// 옵저버 : 등록된 객체들에게 변경(SetNotify)이 있을때 한번씩 알려준다 (Notify : RockManUIMain.Update)
public abstract class Observer<T> where T : class
{
	private List<T> m_listNotifyObj = new List<T>();
	private bool m_bNotify = false;

	public void AddNotifyObj(T obj)
	{
		m_listNotifyObj.Add(obj);
	}

	public void SetNotify()
	{
		m_bNotify = true;
	}

	public void Notify()
	{
		if (false == m_bNotify)
		{
			return;
		}
		// The flag is cleared before the loop, so a SetNotify raised by a listener during the
		// fan-out is kept for the next Notify rather than lost.
		m_bNotify = false;

		for (int i = 0; i < m_listNotifyObj.Count; i++)
		{
			Notify(m_listNotifyObj[i]);
		}
	}

	protected abstract void Notify(T obj);
}

public delegate void observer_UpdateUserInfo(UserInfo info);
public delegate void observer_UpdateFriendGameInfoList(FriendGameInfoList list);
public delegate void observer_UpdateKakaoFriendList(KakaoFriendList list);
public delegate void observer_UpdateKakaoInviteFriendList(KakaoInviteFriendList list);
public delegate void observer_UpdateFindFriendList();
public delegate void observer_UpdateMissionResultList();
