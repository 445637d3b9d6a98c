/*
 * Shows the Kakao friends who can be invited, feeding GlobalObj.kakaoInviteFriendList into the
 * scroll view row by row. The view is built on the first enable after login is complete.
 * m_bRefresh is then false, and nothing in the class sets it back, so later enables keep the
 * existing rows.
 */
using UnityEngine;
using ClientCommon;

//카카오 게임 초대 친구 리스트를 보여준다.
public class FriendPanelKakaoInviteFriendList : MonoBehaviour
{
	public GameObject m_itemPfb;
	public GameObject m_gridObj;
	bool m_bRefresh = true;
	
    void Awake()
    {
	}

	void OnEnable()
    {
        if (!GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed))
            return;

		if(m_bRefresh)
		{
			Refresh();
		}
	}
		
    void Refresh()
    {
		gameObject.GetComponent<XF_UIScrollView>().Init(GlobalObj.kakaoInviteFriendList.m_list.Count , ChangeIndexDelegate);
		m_bRefresh = false;
	}
		
	void ChangeIndexDelegate(XF_UIListItem item , int index)
	{
		FriendPanelItem panelItem = item.Target.GetComponent<FriendPanelItem>();
		panelItem.Init(CommonDef.EFriendType.eFT_InviteKakao, GlobalObj.kakaoInviteFriendList.m_list[index]);
	}
}
