/*
 * A friend-info menu button that sends either a friend invitation or a heart to the currently
 * viewed friend, and shows or hides itself from that friend's state. OnClick sends the memo
 * through the network bridge; UpdateState, called by FriendInfoMenuPanel when the menu is enabled,
 * decides visibility.
 */
using UnityEngine;

public class FriendInfoMenuPanelBtn : MonoBehaviour {


	public enum EType
	{
		eT_InviteFriend					= 1,
		eT_SendHeart	,
	};

	public EType	m_eType = EType.eT_InviteFriend;

	private void OnClick()
	{
		switch( m_eType )
		{
		case EType.eT_InviteFriend:
			GlobalObj.networkBridge.send_CG_SEND_MEMO( CommonDef.MEMO_TYPE.MT_REQ_FRIEND,
			                                           CommonDef.EUserIDType.eUT_Kakao,
			                                           GlobalObj.friendInfo.lUserID,
			                                           string.Empty,
			                                           string.Empty );
			break;
		case EType.eT_SendHeart:
			// Game friends are addressed by the eUT_Game ID type and others by eUT_Kakao; in both
			// cases the heart time is stamped only when the send call returns true, so a failed
			// send leaves the button eligible.
			if( GlobalObj.gameFriendList.Contains( GlobalObj.friendInfo.lUserID ) )
			{
				if( GlobalObj.networkBridge.send_CG_SEND_MEMO( CommonDef.MEMO_TYPE.MT_SEND_POINT,
				                                               CommonDef.EUserIDType.eUT_Game,
				                                               GlobalObj.friendInfo.lUserID,
				                                               string.Empty,
				                                               string.Empty ) )
				{
					GameFriendInfo gameFriendInfo = GlobalObj.gameFriendList.Find( GlobalObj.friendInfo.lUserID );
					if( null != gameFriendInfo )
					{
						// Stamping the local time starts the 24-hour wait that UpdateState checks.
						gameFriendInfo.m_dtHeartTime = GlobalObj.GetLocalTime();
					}
				}
			}
			else
			{
				if( GlobalObj.networkBridge.send_CG_SEND_MEMO( CommonDef.MEMO_TYPE.MT_SEND_POINT,
				                                               CommonDef.EUserIDType.eUT_Kakao,
				                                               GlobalObj.friendInfo.lUserID,
				                                               string.Empty,
				                                               string.Empty ) )
				{
					FriendGameInfo friendGameInfo = GlobalObj.friendGameInfoList.Find( GlobalObj.friendInfo.lUserID );
					if( null != friendGameInfo )
					{
						friendGameInfo.m_dtHeartTime = GlobalObj.GetLocalTime();
					}
				}
			}
			break;
		}
		
	}

	public void UpdateState()
	{
		switch( m_eType )
		{
		// The invite button is hidden for anyone already in the game friend list.
		case EType.eT_InviteFriend:
			// (변경사항) 초대 중복도 버튼 비활성화(20130304)
			if( GlobalObj.gameFriendList.Contains( GlobalObj.friendInfo.lUserID ) )
            {
				gameObject.SetActive( false );
            }
			else
            {
				gameObject.SetActive( true );
            }
			break;
		case EType.eT_SendHeart:
			GameFriendInfo gameFriendInfo = GlobalObj.gameFriendList.ContainsWithInfo( GlobalObj.friendInfo.lUserID );
			if( null != gameFriendInfo )
			{
				System.TimeSpan timeSpan = GlobalObj.GetLocalTime().Subtract( gameFriendInfo.m_dtHeartTime );
				// The heart button shows only for game friends whose last heart is at least 24
				// hours old, e.g. 23.9 hours keeps it hidden; anyone not in the game friend list
				// falls through to hidden.
				if( 24.0d <= timeSpan.TotalHours )
				{
					gameObject.SetActive( true );
					return;
				}
			}
			
			gameObject.SetActive( false );
			break;
		}
	}
}
