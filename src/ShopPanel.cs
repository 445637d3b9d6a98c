/*
 * Builds the tab list when asset bundle content is applied and, when opened with a parameter,
 * selects the tab for that parameter. After selecting, it looks for a stored purchase receipt; if
 * both purchase info and a signature are stored, it shows a receipt dialog and reconnects to the
 * billing server, sending the receipt once connected. On enable it may queue the shop tutorial.
 */
using UnityEngine;

public class ShopPanel : Panel
{
    public ShopPanelTabList m_tabList;

    protected override void Awake()
    {
        base.Awake();

        SwEventManager.instance.AddListener("EVENT_APPLYASSETBUNDLE", InitShop);                
    }

	public override void SendMessageEx(object obj1, object obj2)
	{
        // ShowSeq 는 패널이 켜지기 전에 보낸다: 켜진 뒤에 다시 받는다
        if(false==gameObject.activeSelf)
        {
            AddCmd(CommonDef.EPanelCmdType.ePCT_Param, (int)obj1);
            return;
        }
		OnPanelParam((int)obj1);

        // Any empty stored value returns here, so a receipt is sent only when both the purchase
        // info and the signature exist.
        if(string.Empty==ResourceManager.instance.LoadString("BILL_PURCHASEINFO_KEY"))
        {
            return;
        }

        GlobalObj.uiShareInfo.m_googlePurchaseInfo.sPurchaseInfo = ResourceManager.instance.LoadString("BILL_PURCHASEINFO_KEY");
        if(string.Empty==GlobalObj.uiShareInfo.m_googlePurchaseInfo.sPurchaseInfo)
        {
            return;
        }

        GlobalObj.uiShareInfo.m_googlePurchaseInfo.sSignature = ResourceManager.instance.LoadString("BILL_SIGNATURE_KEY");
        if(string.Empty==GlobalObj.uiShareInfo.m_googlePurchaseInfo.sSignature)
        {
            return;
        }

        // 영수증 정보 등록
        GlobalObj.infoDlgMng.ShowDialog("#UI_INFODLG_MSG_BILL_RECEIPT", InfoDlgPanel.EBtnStyle.eST_Time);
        GlobalObj.networkBridgeBilling.Disconnect();
        // CbSendReceipt is the connect callback, so the receipt is sent only after the billing
        // connection is made.
        GlobalObj.networkBridgeBilling.Connect(MobileDef.sBillingServerIP, MobileDef.nBillingServerPort, CbSendReceipt, false);                	
	}

    // 영수증 정보 등록
    void CbSendReceipt()
    {
        GlobalObj.networkBridgeBilling.send_CB_RECEIPT_GOOGLE(GlobalObj.uiShareInfo.m_googlePurchaseInfo.sPurchaseInfo,GlobalObj.uiShareInfo.m_googlePurchaseInfo.sSignature);
    }

    /// <summary>
    /// Parameters 0 and 1 both select tab index 0; a parameter n above 0 selects index n-1, e.g. 3
    /// selects index 2.
    /// </summary>
    void OnPanelParam(int param)
    {
        // 0 - None
        // 1 - Memory Card
        // 2 - R
        // 3 - E
        // 4 - L
        if(0!=param)
        {
            m_tabList.ClickTab(param-1);
        }
        else
        {
            m_tabList.ClickTab(0);
        }
    }
    
 	void InitShop()
    {
        m_tabList.Init();
    }

    protected override void OnPanelEnable ()
    {
        base.OnPanelEnable();

        // 튜토리얼 상태 변수가 켜져 있고, 상점 튜토리얼을 아직 보지 않았을 경우 튜토리얼 창 출력
        if(true==MobileDef.bTutorial && 
            0==ResourceManager.instance.LoadInt("TUTORIAL_SHOPPANEL_KEY"))
        {
            GlobalObj.panelMng.ShowSeq(CommonDef.EPanelID.ePID_Tutorial, "TUTORIAL_SHOPPANEL_KEY", null);
        }
    }
}
