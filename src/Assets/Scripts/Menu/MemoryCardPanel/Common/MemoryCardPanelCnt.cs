/*
 * Label showing how many cards are in the player's or a friend's list, out of a fixed 30.
 * Listeners are chosen once in Awake by m_eType. The count is also re-read on Start and on every
 * enable, so the label matches the list when shown.
 */
using UnityEngine;

public class MemoryCardPanelCnt : MonoBehaviour {
	public									UILabel										m_valueLbl;

	public									MemoryCardPanel.EType						m_eType				= MemoryCardPanel.EType.eT_MyInfo;

	//------------------------------------------------------
	private void	Awake()
	{
		if( m_eType == MemoryCardPanel.EType.eT_MyInfo )
		{
			SwEventManager.instance.AddListener( "EVENT_LOGIN_COMPLETED", OnUpdateMemoryCardList );
			SwEventManager.instance.AddListener( "EVENT_NEWMEMORYCARD", OnUpdateMemoryCardList );
			SwEventManager.instance.AddListener( "EVENT_UPDATE_MEMORYCARDLIST",	OnUpdateMemoryCardList );
		}
		else if( m_eType == MemoryCardPanel.EType.eT_FriendInfo )
		{
			SwEventManager.instance.AddListener( "EVENT_UPDATE_FRIENDMEMORYCARDLIST",	OnUpdateFriendMemoryCardList );
		}
	}

	//------------------------------------------------------
	private void	Start()
	{
		if( m_eType == MemoryCardPanel.EType.eT_MyInfo )
		{
			OnUpdateMemoryCardList();
		}
		else if( m_eType == MemoryCardPanel.EType.eT_FriendInfo )
		{
			OnUpdateFriendMemoryCardList();
		}
	}

	//------------------------------------------------------
	private void	OnEnable()
	{
		if( m_eType == MemoryCardPanel.EType.eT_MyInfo )
		{
			OnUpdateMemoryCardList();
		}
		else if( m_eType == MemoryCardPanel.EType.eT_FriendInfo )
		{
			OnUpdateFriendMemoryCardList();
		}
	}
	//------------------------------------------------------
	private void	OnUpdateMemoryCardList()
	{
		// The custom format prints the count followed by " / ", and 30 is appended: 12 cards give
		// "12 / 30", and 0 cards give "0 / 30" because the 0 placeholder always prints a digit.
		m_valueLbl.text		= GlobalObj.memoryCardList.Count.ToString("#0 / ") + 30.ToString();
	}
	//------------------------------------------------------
	private void	OnUpdateFriendMemoryCardList()
	{
		m_valueLbl.text		= GlobalObj.friendMemoryCardList.Count.ToString("#0 / ") + 30.ToString();
	}
}
