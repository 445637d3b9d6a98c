/*
 * Runs the start button, and what it does depends on which panel is shown. On the ready panel it
 * checks the energy cost and the coin cost of the chosen instant items, then sends the game start.
 * On the mission panel it checks the memory card count first. Otherwise it opens the mission
 * panel.
 */
using UnityEngine;

public class MissionPanelStartBtn : MonoBehaviour {
	void OnClick()
	{
		if(GlobalObj.progressPanel.IsShow())
		{
			return;
		}

		if(GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_Ready))
		{
			//에너지 소모
			if(false == GlobalObj.CheckPrice(CommonDef.EPriceType.ePT_ECan, 1))
			{
				return;
			}

			//라이프 소모
			int nPrice = 0;
			// Adds up the prices of the selected instant items found in the script table; an ID
			// with no match adds nothing.
			foreach(int InstantItemID in GlobalObj.uiShareInfo.m_listInstantItem)//과금 인스턴스 아이템 검색
			{
				foreach(ScriptInstantItemInfo instantInfo in GlobalObj.scriptMng.m_listInstantItemInfo)
				{
					if(instantInfo.m_nID == InstantItemID)
					{
						nPrice += instantInfo.m_nPrice;
						break;
					}
				}
			}

			if(false == GlobalObj.CheckPrice(CommonDef.EPriceType.ePT_RCoin, nPrice))
			{
				return;
			}

			long lUserID = 0;
			CommonDef.EUserIDType type = CommonDef.EUserIDType.eUT_Kakao;

			// With no start friend, lUserID stays 0 with the default type. A friend whose external
			// ID is 0, or who is found in the game friend list, is sent with the game ID type.
			if(null != GlobalObj.uiShareInfo.m_startFriend)
			{
				lUserID = GlobalObj.uiShareInfo.m_startFriend.m_lUserID;

				if(0 != GlobalObj.uiShareInfo.m_startFriend.m_lKakaoID)
				{
					for(int i = 0; i < GlobalObj.gameFriendList.m_list.Count; i++)
					{
						if(GlobalObj.gameFriendList.m_list[i].m_lUserID == lUserID)
						{
							type = CommonDef.EUserIDType.eUT_Game;
							break;
						}
					}
				}
				else
				{
					type = CommonDef.EUserIDType.eUT_Game;
				}
			}

			GlobalObj.networkBridge.send_CG_GAME_START(GlobalObj.myInfo.nCurMission, type, lUserID, GlobalObj.uiShareInfo.m_listInstantItem);
		}
		else if(GlobalObj.panelMng.IsShow(CommonDef.EPanelID.ePID_Mission))
		{
			if(30 <= GlobalObj.memoryCardList.Count)//메모리 카드 30개이상이면 
			{
				// Choosing No goes on to the same mission check as the path for under 30 cards.
				GlobalObj.infoDlgMng.ShowDialog(
					"#UI_INFODLG_MSG_MEMORYCARD_INVEN_OVER_FOR_GAMESTART",
					InfoDlgPanel.EBtnStyle.eST_YesNo,
					null,
					new InfoDlgMsg_OnClick(OnYes),
					new InfoDlgMsg_OnClick(OnNo));
			}
			else
			{
				SwEventManager.instance.FireEvent(false, "EVENT_CHECKMISSION");
			}
		}
		else
		{
			GlobalObj.panelMng.ShowInHomeState(CommonDef.EPanelID.ePID_Mission);
		}
	}

	void OnYes()
	{
		GlobalObj.panelMng.ShowInHomeState(CommonDef.EPanelID.ePID_MemoryShop);
	}

	void OnNo()
	{
		SwEventManager.instance.FireEvent(false, "EVENT_CHECKMISSION");
	}
}
