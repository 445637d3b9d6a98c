/*
 * Shows one received message and acts on it. Init builds a remaining-time label from a deadline
 * three days after the send time. It shows the sender's profile picture if it is cached, or starts
 * loading it, and sets the emblem, text and attached item by message type. When a profile load
 * finishes, OnProfileTex only sets a flag, and Update then swaps in the texture. OnClick drops
 * expired messages, asks about friend requests through a Yes/No dialog, and sends the receive
 * request for the listed gift and reward types.
 */
using UnityEngine;
using System;

public class MsgDepositoryPanelMsgItem : MonoBehaviour
{
	public UITexture m_profileTex = null;
	public UISprite m_msgEmblemSpr = null;
	public UILabel m_memoLbl = null;
	public UISprite m_attachedItemSpr = null;
	public UILabel m_attachedItemLbl = null;
	public UILabel m_timeLbl = null;

	public MsgInfo m_msgInfo = new MsgInfo();
	/// <summary>
	/// Send time plus three days; OnClick compares it with the local time to decide whether the
	/// message has expired.
	/// </summary>
	private DateTime m_deleteDateTime;
	private TimeSpan m_timeSpan;

	/// <summary>
	/// Set by the load callback and read in Update, which clears it once the texture is shown.
	/// </summary>
	bool m_bProfileImage = false;//프로필 이미지가 세팅되었는가
	long m_lKakaoID = 0;

	public void Init(MsgInfo info)
	{
		m_msgInfo = info;

		m_deleteDateTime = m_msgInfo.m_dSendDateTime.AddDays(3);
		// The span is measured once in Init, so the label does not count down while it is on
		// screen.
		m_timeSpan = m_deleteDateTime.Subtract(GlobalObj.GetLocalTime());

		//시간 문자열 만들기
		m_timeLbl.text = string.Empty;

		// Days and hours are added only when positive. With 1 day 5 hours 20 minutes left, the
		// label shows the day text, then the hour text, then the delete suffix. With under an hour
		// left, only the suffix shows.
		if(0 < m_timeSpan.Days)
		{
			m_timeLbl.text = m_timeSpan.Days.ToString("#") + GlobalObj.GetLocalizeString("#UI_DAY");
		}
		if(0 < m_timeSpan.Hours)
		{
			m_timeLbl.text += m_timeSpan.Hours.ToString("#") + GlobalObj.GetLocalizeString("#UI_HOUR_2");
		}
		m_timeLbl.text += GlobalObj.GetLocalizeString("#UI_MSGDEPO_DELETE_OLD_MSG");


		// Default display: the emblem is shown, and the profile picture and attached item are
		// hidden; later branches turn them on.
		m_msgEmblemSpr.gameObject.SetActive(true);
		m_profileTex.gameObject.SetActive(false);
		m_attachedItemSpr.gameObject.SetActive(false);
		m_attachedItemLbl.gameObject.SetActive(false);

		KakaoFriendInfo kakaoFriendInfo = null;
		//게임 친구 찾기
		FriendGameInfo gameFriendInfo = GlobalObj.friendGameInfoList.Find(info.m_lSendUserID);
		if(null != gameFriendInfo)
		{
			//카카오 친구찾기
			kakaoFriendInfo = GlobalObj.kakaoFriendList.Find(gameFriendInfo.m_lKakaoID);
			if(null != kakaoFriendInfo)
			{
				//보낸 사람 프로필 이미지를 세팅
				//캐쉬 되어있는지 본다. //텍스쳐가 null 아니면 그대로 사용 
				m_profileTex.mainTexture = GlobalObj.profileMng.Get(kakaoFriendInfo.m_lKakaoID);
				if(null != m_profileTex.mainTexture)
				{
					m_msgEmblemSpr.gameObject.SetActive(false);
					m_profileTex.gameObject.SetActive(true);
				}
				else
				{
					//널이면 로드함
					m_bProfileImage = false;
					// The ID is kept so Update can fetch the texture from the profile cache after
					// the loader calls back.
					m_lKakaoID = kakaoFriendInfo.m_lKakaoID;
					GlobalObj.profileLoader.LoadImage(kakaoFriendInfo.m_lKakaoID, kakaoFriendInfo.m_sProfileUrl, OnProfileTex);
				}
			}
		}

		//메시지 내용
		switch((CommonDef.MEMO_TYPE)m_msgInfo.m_nType)
		{
			// Each type sets the emblem sprite and the text. Currency types show m_nParam as the
			// amount, while the card type and the MT_SCR_ types pass m_nParam to
			// SetAttachedShopItem as a shop item ID. Unlisted types keep the defaults.
			case CommonDef.MEMO_TYPE.MT_MEMO://운영자 메시지
			case CommonDef.MEMO_TYPE.MT_NOTICE://공지			//기획팀 추가
			case CommonDef.MEMO_TYPE.MT_EVENT:
				m_msgEmblemSpr.spriteName = "Icon16";
				m_memoLbl.text = info.m_sTitle;
				break;
			case CommonDef.MEMO_TYPE.MT_SEND_POINT:				//라이프 보내기
				m_msgEmblemSpr.spriteName = "Icon15";
				m_memoLbl.text = string.Format(GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_SEND_HEART"), m_msgInfo.m_sSendUserName);//라이프를 보냈습니다.
				m_attachedItemSpr.gameObject.SetActive(true);
				m_attachedItemLbl.gameObject.SetActive(true);
				m_attachedItemSpr.spriteName = "Icon02_64";//라이프
				m_attachedItemLbl.text = m_msgInfo.m_nParam.ToString("#0");
				break;
			case CommonDef.MEMO_TYPE.MT_PRESENT:				//엘셀 보내기
				m_msgEmblemSpr.spriteName = "Icon15";
				m_memoLbl.text = string.Format(GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_SEND_PRESENT_LCELL"), m_msgInfo.m_sSendUserName);//엘셀를 보냈습니다.
				m_attachedItemSpr.gameObject.SetActive(true);
				m_attachedItemLbl.gameObject.SetActive(true);
				m_attachedItemSpr.spriteName = "Icon03_64";//엘셀
				m_attachedItemLbl.text = m_msgInfo.m_nParam.ToString("#0");
				break;
			case CommonDef.MEMO_TYPE.MT_REQ_FRIEND://게임친구 요청 받음
				m_msgEmblemSpr.spriteName = "Icon15";
				m_memoLbl.text = string.Format(GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_INVITE_GAMEFRIEND"), m_msgInfo.m_sSendUserName);//OOO님이 게임친구 초대 메시지를 보냈습니다.
				break;

			case CommonDef.MEMO_TYPE.MT_EVENT_CARD:
				m_msgEmblemSpr.spriteName = "Icon16";
				m_memoLbl.text = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_EVENT_CARD");
				SetAttachedShopItem(m_msgInfo.m_nParam);
				break;
			case CommonDef.MEMO_TYPE.MT_EVENT_CASH://과금
				m_msgEmblemSpr.spriteName = "Icon16";
				m_memoLbl.text = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_EVENT_LCELL");
				m_attachedItemSpr.gameObject.SetActive(true);
				m_attachedItemLbl.gameObject.SetActive(true);
				m_attachedItemSpr.spriteName = "Icon03_64";//엘셀
				m_attachedItemLbl.text = m_msgInfo.m_nParam.ToString("#0");
				break;
			case CommonDef.MEMO_TYPE.MT_EVENT_MONEY:
				m_msgEmblemSpr.spriteName = "Icon16";
				m_memoLbl.text = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_EVENT_RCOIN");
				m_attachedItemSpr.gameObject.SetActive(true);
				m_attachedItemLbl.gameObject.SetActive(true);
				m_attachedItemSpr.spriteName = "Icon04_64";//레드코인
				m_attachedItemLbl.text = m_msgInfo.m_nParam.ToString("#0");
				break;
			case CommonDef.MEMO_TYPE.MT_EVENT_POINT:
				m_msgEmblemSpr.spriteName = "Icon16";
				m_memoLbl.text = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_EVENT_HEART");
				m_attachedItemSpr.gameObject.SetActive(true);
				m_attachedItemLbl.gameObject.SetActive(true);
				m_attachedItemSpr.spriteName = "Icon02_64";//라이프
				m_attachedItemLbl.text = m_msgInfo.m_nParam.ToString("#0");
				break;
			case CommonDef.MEMO_TYPE.MT_EVENT_COIN:
				m_msgEmblemSpr.spriteName = "Icon16";
				m_memoLbl.text = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_EVENT_ECAN");
				m_attachedItemSpr.gameObject.SetActive(true);
				m_attachedItemLbl.gameObject.SetActive(true);
				m_attachedItemSpr.spriteName = "Icon05_64";//느낌표 코인
				m_attachedItemLbl.text = m_msgInfo.m_nParam.ToString("#0");
				break;
				
			case CommonDef.MEMO_TYPE.MT_SCR_CARD:
				m_msgEmblemSpr.spriteName = "Icon16";
				m_memoLbl.text = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_EVENT_CARD");
				SetAttachedShopItem(m_msgInfo.m_nParam);
				break;
			case CommonDef.MEMO_TYPE.MT_SCR_CASH://과금
				m_msgEmblemSpr.spriteName = "Icon16";
				m_memoLbl.text = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_EVENT_LCELL");
				SetAttachedShopItem(m_msgInfo.m_nParam);
				break;
			case CommonDef.MEMO_TYPE.MT_SCR_MONEY:
				m_msgEmblemSpr.spriteName = "Icon16";
				m_memoLbl.text = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_EVENT_RCOIN");
				SetAttachedShopItem(m_msgInfo.m_nParam);
				break;
			case CommonDef.MEMO_TYPE.MT_SCR_POINT:
				m_msgEmblemSpr.spriteName = "Icon16";
				m_memoLbl.text = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_EVENT_HEART");
				SetAttachedShopItem(m_msgInfo.m_nParam);
				break;

		}//end of switch

		// A non-empty title replaces the text chosen above, whatever the type.
		if(string.Empty != info.m_sTitle)
		{
			m_memoLbl.text = info.m_sTitle;
		}

	}//end of init

	/// <summary>
	/// Shows what a shop entry grants, choosing the icon and text by its buy type. An unknown shop
	/// ID returns and leaves the attached item as it was, and an unhandled buy type hides it.
	/// </summary>
	private void SetAttachedShopItem(int shopItemID)
	{
		ScriptShopItemInfo infoShopItem = GlobalObj.scriptMng.FindShopItem(shopItemID);
		if(null == infoShopItem)
		{
			return;
		}

		m_attachedItemSpr.gameObject.SetActive(true);
		m_attachedItemLbl.gameObject.SetActive(true);

		switch((CommonDef.EBuyType)infoShopItem.m_nBuyType)
		{
		case CommonDef.EBuyType.eBT_ECan:
			m_attachedItemSpr.spriteName = "Icon05_64";//느낌표 코인
			m_attachedItemLbl.text = infoShopItem.m_nBuyParam1.ToString("#0");
			break;
		case CommonDef.EBuyType.eBT_RCoin:
			m_attachedItemSpr.spriteName = "Icon04_64";//레드코인
			m_attachedItemLbl.text = infoShopItem.m_nBuyParam1.ToString("#0");
			break;
		case CommonDef.EBuyType.eBT_LCell:
			m_attachedItemSpr.spriteName = "Icon03_64";//엘셀
			m_attachedItemLbl.text = infoShopItem.m_nBuyParam1.ToString("#0");
			break;
		case CommonDef.EBuyType.eBT_MemoryCardRandom:
			m_attachedItemSpr.spriteName = "Icon09_64";//카드 등급 문장으로
			m_attachedItemLbl.text = infoShopItem.m_nBuyParam1 + " ~ " + infoShopItem.m_nBuyParam1 + GlobalObj.GetLocalizeString("#UI_GRADE");
			break;
		case CommonDef.EBuyType.eBT_MemoryCardFixed:
			m_attachedItemSpr.spriteName = "Icon09_64";//카드 등급 문장으로
			// A fixed card shows only the icon, with no text.
			m_attachedItemLbl.text = string.Empty;
			break;
		case CommonDef.EBuyType.eBT_MemoryCardTicket:
			m_attachedItemSpr.spriteName = "Icon09_64";//카드 등급 문장으로
			// Tickets show a count; for example, a param of 3 shows "x 3".
			m_attachedItemLbl.text = "x " + infoShopItem.m_nBuyParam1.ToString("#0");
			break;
		default:
			m_attachedItemSpr.gameObject.SetActive(false);
			m_attachedItemLbl.gameObject.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Only raises a flag; the texture is applied in the next Update.
	/// </summary>
	void OnProfileTex()
	{
		m_bProfileImage = true;
	}
	
	void Update()
	{
		// The texture is read from the profile cache by the ID kept in Init.
		if(m_bProfileImage)
		{
			m_bProfileImage = false;
			m_msgEmblemSpr.gameObject.SetActive(false);
			m_profileTex.gameObject.SetActive(true);
			m_profileTex.mainTexture = GlobalObj.profileMng.Get(m_lKakaoID);
		}
	}

	/// <summary>
	/// A negative CompareTo means the deadline is already past. The expired message is then removed
	/// locally and the list refresh event fired, with no server request.
	/// </summary>
	private void OnClick()
	{
		//기간이 지났다면 
		if(m_deleteDateTime.CompareTo(GlobalObj.GetLocalTime()) < 0)
		{
			string sText = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_EXPIRE");//처리 할 수 있는 기간이 지난 메시지입니다.
			GlobalObj.infoDlgMng.ShowDialog(sText, InfoDlgPanel.EBtnStyle.eST_Ok);
			
			GlobalObj.msgList.DelInfo(m_msgInfo.m_lID);
			SwEventManager.instance.FireEvent(false, "EVENT_UPDATE_MSGLIST");
			return;
		}
		
		// MT_MEMO, MT_NOTICE, MT_EVENT and unlisted types do nothing on click. Every other listed
		// type except friend requests sends the receive request with the message ID.
		switch((CommonDef.MEMO_TYPE)m_msgInfo.m_nType)
		{
			case CommonDef.MEMO_TYPE.MT_SEND_POINT:				//라이프 받기
				GlobalObj.networkBridge.send_CG_RECV_MEMO(m_msgInfo.m_lID);
				break;

			case CommonDef.MEMO_TYPE.MT_REQ_FRIEND://게임친구 요청 받음
				string sText = string.Format(GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_ASK_GAMEFRIEND"), m_msgInfo.m_sSendUserName);//OOO님이 게임 친구가 되기를 원하십니다. 수락하시겠습니까?
				// The answer comes through OnYes or OnNo, which only act for friend requests.
				GlobalObj.infoDlgMng.ShowDialog(sText,
					InfoDlgPanel.EBtnStyle.eST_YesNo,
					null,
					new InfoDlgMsg_OnClick(OnYes),
					new InfoDlgMsg_OnClick(OnNo));
				break;

			case CommonDef.MEMO_TYPE.MT_PRESENT:				//엘셀 받기

			case CommonDef.MEMO_TYPE.MT_EVENT_CARD:
			case CommonDef.MEMO_TYPE.MT_EVENT_CASH:
			case CommonDef.MEMO_TYPE.MT_EVENT_MONEY:
			case CommonDef.MEMO_TYPE.MT_EVENT_POINT:
			case CommonDef.MEMO_TYPE.MT_EVENT_COIN:

			case CommonDef.MEMO_TYPE.MT_SCR_CARD:
			case CommonDef.MEMO_TYPE.MT_SCR_CASH:
			case CommonDef.MEMO_TYPE.MT_SCR_MONEY:
			case CommonDef.MEMO_TYPE.MT_SCR_POINT:
				GlobalObj.networkBridge.send_CG_RECV_MEMO(m_msgInfo.m_lID);
				break;

		}//end of switch
	}//end of OnClick;

	void OnYes()
	{
		switch((CommonDef.MEMO_TYPE)m_msgInfo.m_nType)
		{
			case CommonDef.MEMO_TYPE.MT_REQ_FRIEND://게임친구 요청 받음
				// Accepting sends the add-friend request by sender user ID and removes the message
				// locally, with no delete request.
				GlobalObj.networkBridge.send_CG_ADD_FRIEND(CommonDef.EUserIDType.eUT_Game, m_msgInfo.m_lSendUserID);
				
				GlobalObj.msgList.DelInfo(m_msgInfo.m_lID);
				SwEventManager.instance.FireEvent(false, "EVENT_UPDATE_MSGLIST");
				break;
		}//end of switch
	}

	void OnNo()
	{
		switch((CommonDef.MEMO_TYPE)m_msgInfo.m_nType)
		{
			case CommonDef.MEMO_TYPE.MT_REQ_FRIEND://게임친구 요청 받음
				// Declining a friend request also sends a delete to the server. For any type, the
				// message is then removed locally and the list refreshed.
				GlobalObj.networkBridge.send_CG_DEL_MEMO(m_msgInfo.m_lID);
				break;
		}//end of switch
		GlobalObj.msgList.DelInfo(m_msgInfo.m_lID);
		SwEventManager.instance.FireEvent(false, "EVENT_UPDATE_MSGLIST");
	}
}
