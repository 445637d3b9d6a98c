/*
 * Daily attendance panel. Start builds a fixed grid of 30 day slots. Each time the panel is
 * enabled, OnPanelEnable fills the slots from the script manager's reward table and the player's
 * attendance count, highlights today's slot and starts the ShowReward coroutine. That coroutine
 * opens dialogs for today's first two rewards and only then reveals the close button, whose click
 * hides the panel through the panel manager.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AttendancePanel : Panel
{
	[SerializeField]
	private	GameObject											m_dayListObj;
    [SerializeField]
	private	GameObject											m_dayGridObj;
	[SerializeField]
	private GameObject											m_dayItemPfb;
	[SerializeField]
	private GameObject											m_closeBtn;

	private XF_ListControl										m_listCtrl						= new XF_ListControl();

	private MemoryCardInfo										m_cardInfo						= null;
	private List< AttendanceRewardInfo >						m_listRewardInfo				= null;

	// mono messages functions.
	protected override void Start()
	{
		base.Start();

		m_listCtrl.Init(m_dayListObj, m_dayGridObj);		

		GameObject newItem = null;
		// Thirty slots are created up front. Slots beyond the reward table's length are hidden on
		// enable rather than destroyed.
		for(int i = 0; i < 30; ++i)
		{
			newItem = (GameObject)GameObject.Instantiate(m_dayItemPfb);
			m_listCtrl.AddItem(newItem);
		}

		m_listCtrl.Reposition();
		// The close button stays hidden until ShowReward has shown today's dialogs.
		m_closeBtn.SetActive(false);
	}

	// inherite functions.
	protected override void OnPanelEnable()
	{
        base.OnPanelEnable();

		GameObject listInfo = null;
		AttendanceRewardInfo rewardInfo = null;
        
		m_listRewardInfo = GlobalObj.scriptMng.m_listAttendanceRewardInfo;
		for(int i = 0; i < m_listCtrl.m_listItems.Count; ++i)
		{
			listInfo = m_listCtrl.GetInfo(i);

			// Slot i shows reward i, which is day i + 1. If the table has fewer entries than
			// slots, the extra slots are hidden and skipped.
			if( i < m_listRewardInfo.Count)
			{
				rewardInfo = m_listRewardInfo[i];
			}
			else
			{
				rewardInfo = null;
				m_listCtrl.Hide(listInfo);
				continue;
			}

			// Days up to the attendance count are checked. For example, with nAttendance 3, days 1
			// to 3 show a check and days 4 onward do not.
			if( i < GlobalObj.myInfo.nAttendance )
				listInfo.GetComponent<AttendancePanelDayItem>().Init(i + 1, true, rewardInfo);
			else
				listInfo.GetComponent<AttendancePanelDayItem>().Init(i + 1, false, rewardInfo);
		}

		// Today's slot is index nAttendance - 1, so slot 2 for an attendance count of 3. It is
		// only highlighted when GetInfo returns a slot.
		GameObject todayInfo = m_listCtrl.GetInfo(GlobalObj.myInfo.nAttendance - 1);
		if(null != todayInfo)
		{
            todayInfo.GetComponent<AttendancePanelDayItem>().ShowAnimation();
		}

		StartCoroutine(ShowReward());
    }

    IEnumerator ShowReward()
    {
        // Dialogs appear only after half a second and the end of the following frame.
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForEndOfFrame();

        AttendanceRewardInfo curRewardInfo = m_listRewardInfo[GlobalObj.myInfo.nAttendance - 1];

        // Shows one dialog for each of the first two entries of today's reward, in order, so that
        // entry list must hold at least two items.
        ShowRewardDialog(curRewardInfo.m_rewardInfo[0].m_nType, 
            curRewardInfo.m_rewardInfo[0].m_nValue,
            m_cardInfo);

        ShowRewardDialog(curRewardInfo.m_rewardInfo[1].m_nType, 
            curRewardInfo.m_rewardInfo[1].m_nValue,
            m_cardInfo);

        m_closeBtn.SetActive(true);
    }

    // button events.
    void OnClick_Close()
    {
		GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Attendance);
    }

	public override void SendMessageEx (object obj1, object obj2)
	{
	}

	/// <summary>
	/// Maps a reward type to a localized message and a reward dialog. Currency types pass their
	/// amount, while card types pass 0 plus the card info. Any other type, such as a heart reward,
	/// shows nothing.
	/// </summary>
	private void ShowRewardDialog(int buyType, int _value, MemoryCardInfo cardInfo)
	{
		string msg = string.Empty;

		switch((CommonDef.EBuyType)buyType)
		{
		case CommonDef.EBuyType.eBT_ECan:
            {
                msg = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_RECV_ECAN");
                GlobalObj.infoDlgMng.ShowRewardDialog(msg, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_ECan, _value, null);
			}
			break;

		case CommonDef.EBuyType.eBT_RCoin:
            {
                msg = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_RECV_RCOIN");
                GlobalObj.infoDlgMng.ShowRewardDialog(msg, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_RCoin, _value, null);
			}
			break;

		case CommonDef.EBuyType.eBT_LCell:
            {
                msg = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_RECV_LCELL");
                GlobalObj.infoDlgMng.ShowRewardDialog(msg, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_LCell, _value, null);
			}
			break;

		case CommonDef.EBuyType.eBT_MemoryCardRandom:
			{
				msg = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_RECV_CARD");
				GlobalObj.infoDlgMng.ShowRewardDialog(msg, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_MemoryCardRandom, 0, cardInfo);
			}
			break;

		case CommonDef.EBuyType.eBT_MemoryCardFixed:
			{
				msg = GlobalObj.GetLocalizeString("#UI_MSGDEPO_MSG_RECV_CARD");
				GlobalObj.infoDlgMng.ShowRewardDialog(msg, InfoDlgPanel.EBtnStyle.eST_Ok, CommonDef.EBuyType.eBT_MemoryCardFixed, 0, cardInfo);
			}
			break;
		default:
			break;
		}
	}
}
