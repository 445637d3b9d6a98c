/*
 * Queues dialog requests and hands them one at a time to the InfoDlgPanel given in Init. Each Show
 * method builds an InfoDlgMsg, localizes its text as needed and appends it. Run, called
 * repeatedly, shows the oldest message only when the queue is unlocked and the panel is not
 * already showing, so dialogs appear in request order, one after another. Init must be called
 * before Run meets a non-empty queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class infoDlgMng
{
	//! メンバ変数
	private InfoDlgPanel m_infoDlgPanel;
	/// <summary>
	/// While true, requests keep queuing but none is shown until SetLock(false).
	/// </summary>
	private bool m_bLock = false;
	/// <summary>
	/// First-in, first-out queue; index 0 is the next dialog shown.
	/// </summary>
	private List< InfoDlgMsg > m_listMsg = new List<InfoDlgMsg>();

	//! 報酬表示
	public void ShowRewardDialog(string msg, InfoDlgPanel.EBtnStyle eBtnStyle, CommonDef.EBuyType eRewardType, int nRewardParam, MemoryCardInfo cardInfo)
	{
		InfoDlgMsg dlgMsg				= new InfoDlgMsg();
		dlgMsg.m_eType					= CommonDef.EInfoDlgType.eIDT_Reward;
		dlgMsg.m_sMsg					= GlobalObj.GetLocalizeString(msg);
		dlgMsg.m_eBtnStyle				= eBtnStyle;
		dlgMsg.m_eRewardType			= eRewardType;
		dlgMsg.nRewardParam				= nRewardParam;
		dlgMsg.m_rewardCardInfo			= cardInfo;
		m_listMsg.Add( dlgMsg );
	}

	//! 強化・強化失敗表示
	public void ShowUpgradeDialog(string msg, CommonDef.EInfoDlgType eInfoDlgType, InfoDlgPanel.EBtnStyle eBtnStyle, CommonDef.EBuyType eRewardType, int nRewardParam, MemoryCardInfo cardInfo, MemoryCardInfo beforeCardInfo)
	{
		InfoDlgMsg dlgMsg				= new InfoDlgMsg();
		dlgMsg.m_eType					= eInfoDlgType;
		dlgMsg.m_sMsg					= GlobalObj.GetLocalizeString(msg);
		dlgMsg.m_eBtnStyle				= eBtnStyle;
		dlgMsg.m_eRewardType			= eRewardType;
		dlgMsg.nRewardParam				= nRewardParam;

		// For upgrades the pre-upgrade card goes into the reward slot and the upgraded card into
		// its own field, so the panel holds both states.
		dlgMsg.m_rewardCardInfo			= beforeCardInfo;
		dlgMsg.m_upgradeCardInfo		= cardInfo;
		m_listMsg.Add( dlgMsg );
	}

	//! ダイアログメッセージ表示
	public void ShowDialog(string msg, InfoDlgPanel.EBtnStyle eBtnStyle)
	{
		InfoDlgMsg dlgMsg = new InfoDlgMsg();
		dlgMsg.m_sMsg = GlobalObj.GetLocalizeString(msg);
		dlgMsg.m_eBtnStyle = eBtnStyle;
		m_listMsg.Add( dlgMsg );
	}
	
	//! ダイアログメッセージ表示
	public void ShowDialog(CommonDef.EInfoDlgType eType, string title, string msg, InfoDlgPanel.EBtnStyle eBtnStyle)
	{
		InfoDlgMsg dlgMsg	= new InfoDlgMsg();
		dlgMsg.m_eType		= eType;
		dlgMsg.m_sTitle		= GlobalObj.GetLocalizeString( title );
		dlgMsg.m_sMsg		= GlobalObj.GetLocalizeString(msg);
		dlgMsg.m_eBtnStyle	= eBtnStyle;
		m_listMsg.Add( dlgMsg );
	}
	
	//! ダイアログメッセージ表示
	public void ShowDialog(InfoDlgMsg_GetDynamicString getString, InfoDlgPanel.EBtnStyle eBtnStyle, InfoDlgMsg_OnClick onOK, InfoDlgMsg_OnClick onYes, InfoDlgMsg_OnClick onNo)
	{
		InfoDlgMsg dlgMsg		= new InfoDlgMsg();
		// No message string is stored; the text comes from the getString delegate.
		dlgMsg.m_eType			= CommonDef.EInfoDlgType.eIDT_DynamicText;
		dlgMsg.m_eBtnStyle		= eBtnStyle;
		dlgMsg.m_onOK			= onOK;
		dlgMsg.m_onYes			= onYes;
		dlgMsg.m_onNo			= onNo;
		dlgMsg.m_getString		= getString;
		m_listMsg.Add( dlgMsg );
	}
	
	//! ダイアログメッセージ表示
	public void ShowDialog(string msg, InfoDlgPanel.EBtnStyle eBtnStyle, InfoDlgMsg_OnClick onOK, InfoDlgMsg_OnClick onYes = null, InfoDlgMsg_OnClick onNo = null)
	{
		InfoDlgMsg dlgMsg	= new InfoDlgMsg();
		// Only messages containing "#" are localized; any other string, such as an already built
		// sentence, is shown unchanged.
		if ( msg.Contains( "#" ) )
		{
			dlgMsg.m_sMsg	= GlobalObj.GetLocalizeString( msg );
		}
		else
		{
			dlgMsg.m_sMsg	= msg;
		}
		dlgMsg.m_eBtnStyle	= eBtnStyle;
		dlgMsg.m_onOK		= onOK;
		dlgMsg.m_onYes		= onYes;
		dlgMsg.m_onNo		= onNo;
		m_listMsg.Add( dlgMsg );
	}
	
	//! 初期化
	public void Init(InfoDlgPanel panel)
	{
		m_infoDlgPanel = panel;
	}
	
	//! 実行
	public void Run()
	{
		if ( m_bLock )	return;
		
		if ( 0 < m_listMsg.Count && !m_infoDlgPanel.IsShow() )
		{
			// The panel is filled before it is shown, and the message is removed only afterwards,
			// so one Run call shows at most one dialog.
			m_infoDlgPanel.Init( m_listMsg[0] );
			GlobalObj.panelMng.Show( CommonDef.EPanelID.ePID_InfoDlg );
			m_listMsg.RemoveAt( 0 );
		}
	}
	
	//! ロック
	public void SetLock(bool value)
	{
		m_bLock = value;
	}
}
