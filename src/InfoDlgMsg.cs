// 정보 다이얼로그 메시지 (infoDlgMng 가 쌓아두고 InfoDlgPanel 이 보여준다)
public delegate void InfoDlgMsg_OnClick();
public delegate string InfoDlgMsg_GetDynamicString();

public class InfoDlgMsg
{
	/// <summary>
	/// Messages are plain text unless their type is set to something else.
	/// </summary>
	public CommonDef.EInfoDlgType m_eType = CommonDef.EInfoDlgType.eIDT_Text;
	public InfoDlgPanel.EBtnStyle m_eBtnStyle;
	public string m_sTitle;
	public string m_sMsg;
	public InfoDlgMsg_GetDynamicString m_getString;

	/// <summary>
	/// Button labels default to OK, Yes and No in Korean and can be replaced per message.
	/// </summary>
	public string m_sOkBtnName = "확인";
	public string m_sYesBtnName = "예";
	public string m_sNoBtnName = "아니오";
	public InfoDlgMsg_OnClick m_onOK;
	public InfoDlgMsg_OnClick m_onYes;
	public InfoDlgMsg_OnClick m_onNo;

	// 보상
	public CommonDef.EBuyType m_eRewardType;
	/// <summary>
	/// What this number means depends on m_eRewardType.
	/// </summary>
	public int nRewardParam;
	public MemoryCardInfo m_rewardCardInfo;
	public MemoryCardInfo m_upgradeCardInfo;
}
