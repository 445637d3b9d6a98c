using UnityEngine;
using System.Collections.Generic;

// 구글 결제 정보 (영수증 검증 : CB_RECEIPT_GOOGLE, CG_USER_CHARGE)
public class GooglePurchaseInfo
{
	public int nShopItemID;
	public string sPurchaseInfo;
	public string sSignature;
}

// UI 사이에서 공유하는 정보 (GlobalObj.uiShareInfo)
public class UIShareInfo
{
	public GameObject m_kakaoBtn;								// 타이틀 카카오 로그인 버튼
	public GameObject m_googleBtn;								// 타이틀 구글 로그인 버튼
	public FriendGameInfo m_startFriend;						// 게임 시작시 선택한 친구
	public List<int> m_listInstantItem = new List<int>();		// 게임 시작시 선택한 아이템
	public StatePanelMemoryCard m_selectedStatePanelMemoryCard;	// 카드를 장착할 슬롯
	public MemoryCardInfo m_upgradeMemoryCardInfo;				// 강화할 카드
	public GooglePurchaseInfo m_googlePurchaseInfo = new GooglePurchaseInfo();
}
