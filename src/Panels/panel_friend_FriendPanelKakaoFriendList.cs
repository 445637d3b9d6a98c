/*
 * Shows the player's Kakao friends in a scroll view and keeps each entry's game info current
 * through the network bridge. Refresh copies the global Kakao friend list into local pairs,
 * rebuilds the view and calls RequestGameInfo, which sends ids in batches of ten. Replies arrive
 * as EVENT_UPDATE_FRIENDGAMEINFO: each is either attached to its matching pair or causes a friend
 * already in the game friend list to be dropped. Once login is complete, Update runs any pending
 * rebuild or repeats the request every 60 seconds. The 60 seconds are timed from
 * m_fReqUnityTimeSecond, which both request methods reset.
 */
using UnityEngine;
using System.Collections.Generic;
using ClientCommon;

//카카오 게임 친구 리스트를 보여준다.
public class FriendPanelKakaoFriendList : MonoBehaviour
{
	public GameObject m_ItemPfb;
	public GameObject m_GridObj;
	float m_fReqUnityTimeSecond;
	bool m_bRefresh = true;

	/// <summary>
	/// One entry per Kakao friend, in the order of GlobalObj.kakaoFriendList at the last Refresh;
	/// the scroll view index is used directly as an index into this list.
	/// </summary>
	List<KakaoFriendPair> m_listKakaoFriend = new List<KakaoFriendPair>();
	
    void Awake()
    {
		SwEventManager.instance.AddListener("EVENT_UPDATE_FRIENDGAMEINFO", UpdateFriendGameInfo );
        SwEventManager.instance.AddListener("EVENT_NOTIFY_UPDATE_GAMEFRIENDLIST", UpdateGameFriendList);
        SwEventManager.instance.AddListener("EVENT_REQUEST_FRIENDGAMEINFO", OnRequestGameInfo);
	}
	
	void OnEnable()
    {
	}

	// Update is called once per frame
	void Update()
    {
        if (!GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed))
            return;

		if(m_bRefresh)
		{
			Refresh();
		}
		else
		{
			//1분에 한번 호출
			if(60 <= Time.time - m_fReqUnityTimeSecond)
			{
				RequestGameInfo();
			}
		}
	}


	
	void Refresh()
	{
		KakaoFriendPair kakaoFriendPair=null;

		m_listKakaoFriend.Clear();

		for(int i=0; i<GlobalObj.kakaoFriendList.m_list.Count; i++)
		{
			kakaoFriendPair = new KakaoFriendPair();
			kakaoFriendPair.kakaoInfo = GlobalObj.kakaoFriendList.m_list[i];
			m_listKakaoFriend.Add(kakaoFriendPair);
		}

		// ChangeIndexDelegate is passed as the per-row callback and reads m_listKakaoFriend by
		// index, so the list must be filled before this call.
		gameObject.GetComponent<XF_UIScrollView>().Init(m_listKakaoFriend.Count, ChangeIndexDelegate);

		m_bRefresh = false;
		// Every pair was just created with no game info, so this first request goes entirely
		// through send_CG_USER_MATCH.
		RequestGameInfo();
	}

	void ChangeIndexDelegate(XF_UIListItem item , int index)
	{
		FriendPanelItem panelItem = item.Target.GetComponent<FriendPanelItem>();
		panelItem.Init(CommonDef.EFriendType.eFT_Kakao, m_listKakaoFriend[index].kakaoInfo);

		// Game info is applied only when a reply has already been attached to this pair; otherwise
		// the row shows Kakao data alone.
		if(m_listKakaoFriend[index].gameInfo != null)
		{
			panelItem.SetGameInfo(m_listKakaoFriend[index].gameInfo);
		}
	}
	
	public void RequestGameInfo()
	{
		KakaoFriendPair kakaoFriendPair = null;
		// Friends already matched to a game user are refreshed by user id through
		// send_CG_USER_UPDATE, and the rest are matched by Kakao id through send_CG_USER_MATCH.
		// With 23 unmatched friends, sends happen at the 10th and 20th id, and the send after the
		// loop carries the last 3 ids in its first slots.
		long[] lRequestGameIndexArr = new long[10];
		int requestGameIndexCount = 0;

		long[] lRequestKakaoIndexArr = new long[10];
		int requestKakaoIndexCount = 0;

		for(int i=0; i<m_listKakaoFriend.Count; i++)
		{
			kakaoFriendPair = m_listKakaoFriend[i];

			//게임 정보가 있으면
			if(kakaoFriendPair.gameInfo != null)
			{
				lRequestGameIndexArr[requestGameIndexCount++] = kakaoFriendPair.gameInfo.m_lUserID;
				//최대 요청수에 다달았으면 호출
				if(10 <= requestGameIndexCount)
				{
					requestGameIndexCount = 0;
					GlobalObj.networkBridge.send_CG_USER_UPDATE(CommonDef.EUserIDType.eUT_Kakao, lRequestGameIndexArr);
				}
			}
			else if(kakaoFriendPair.kakaoInfo != null)
			{
				lRequestKakaoIndexArr[requestKakaoIndexCount++] = kakaoFriendPair.kakaoInfo.m_lKakaoID;
				if(10 <= requestKakaoIndexCount)
				{
					requestKakaoIndexCount = 0;
					GlobalObj.networkBridge.send_CG_USER_MATCH(lRequestKakaoIndexArr);
				}
			}
		}



		if(0 < requestGameIndexCount)
		{
			GlobalObj.networkBridge.send_CG_USER_UPDATE(CommonDef.EUserIDType.eUT_Kakao, lRequestGameIndexArr);
		}
		if(0< requestKakaoIndexCount)
		{
			GlobalObj.networkBridge.send_CG_USER_MATCH(lRequestKakaoIndexArr);
		}
		// Stamping the time here restarts the 60-second wait in Update.
		m_fReqUnityTimeSecond = Time.time;
	}

	void OnRequestGameInfo()
	{
		KakaoFriendInfo kakaoFriendInfo = null;
		long[] lRequestKakaoIndexArr = new long[10];
		int requestKakaoIndexCount = 0;

		// Works from the global Kakao list rather than the local pairs, so every friend is sent as
		// a match by Kakao id, including those already holding game info.
		for(int i=0; i<GlobalObj.kakaoFriendList.m_list.Count; i++)
		{
			kakaoFriendInfo = GlobalObj.kakaoFriendList.m_list[i];

			lRequestKakaoIndexArr[requestKakaoIndexCount++] = kakaoFriendInfo.m_lKakaoID;
			if(10 <= requestKakaoIndexCount)
			{
				requestKakaoIndexCount = 0;
				GlobalObj.networkBridge.send_CG_USER_MATCH(lRequestKakaoIndexArr);
			}
		}
		
		if(0< requestKakaoIndexCount)
		{
			GlobalObj.networkBridge.send_CG_USER_MATCH(lRequestKakaoIndexArr);
		}
		m_fReqUnityTimeSecond = Time.time;
	}

    public void UpdateFriendGameInfo(object obj)
    {
		FriendGameInfo[] gameInfoArr = (FriendGameInfo[])obj;
		KakaoFriendPair kakaoFriendPair=null;
		for(int i=0; i<gameInfoArr.Length; i++)
		{
			for(int j=0; j<m_listKakaoFriend.Count; j++)
			{
				kakaoFriendPair = m_listKakaoFriend[j];
				// Because of the break below, only the first pair with this Kakao id is updated.
				if(kakaoFriendPair.kakaoInfo.m_lKakaoID == gameInfoArr[i].m_lKakaoID)
				{
					//이미 게임친구 리스트에 존재하면 리스트에서 제거해준다.
					if(GlobalObj.gameFriendList.Contains(gameInfoArr[i].m_lUserID))
					{
						// Removing the pair shortens the list, so the view is rebuilt with the new
						// count; in the other branch the reply is kept so later requests refresh
						// it by user id.
						m_listKakaoFriend.RemoveAt(j);
						gameObject.GetComponent<XF_UIScrollView>().Init(m_listKakaoFriend.Count, ChangeIndexDelegate);
					}
					else
					{
						kakaoFriendPair.gameInfo = gameInfoArr[i];
					}
					break;
				}
			}
		}
	}

	//게임친구 리스트가 갱신되었을 경우
	public void UpdateGameFriendList()
	{
		// When the panel is inactive, the rebuild is deferred through m_bRefresh until Update runs
		// with the panel active and login complete.
		if(gameObject.activeSelf)
		{
			Refresh();
		}
		else
		{
			m_bRefresh = true;
		}
	}
}
