/*
 * Shows one shop entry: descriptions, a present badge, an item sprite and a price with its
 * currency icon. The price is recomputed at Init and whenever EVENT_NOTIFY_UPDATE_MYINFO fires,
 * and a memory-card ticket price replaces it when the player holds a matching ticket. A buy click
 * is checked by buy type, then either sends a buy or charge request, or reconnects to the billing
 * server and starts an in-app purchase once connected.
 */
using UnityEngine;

public class ShopPanelItem : MonoBehaviour
{
    public UILabel m_upDescLbl;
    public UILabel m_downDescLbl;
    public GameObject m_presentBtn;
    public UISprite m_itemSpr;

    public UISprite m_priceIconSpr;
    public UILabel m_priceLbl;

    public ShopPanelBuyBtn m_buyBtn;

    // 자신의 정보
    ScriptShopItemInfo m_priceInfo;

    /// <summary>
    /// Shop ID of the ticket chosen by SetPriceInfo, or 0 when the normal price applies; when it is
    /// non-zero, OnClickBuyBtn sends it instead of the item's own ID.
    /// </summary>
    int m_nTicketShopID;

    void Awake()
    {
        SwEventManager.instance.AddListener("EVENT_NOTIFY_UPDATE_MYINFO",OnUpdatePriceInfo);
    }

    public void Init(ScriptShopItemInfo priceInfo)
    {
        m_priceInfo = priceInfo;

        m_buyBtn.Init(OnClickBuyBtn);

        m_upDescLbl.text = m_priceInfo.m_sUpDesc;

        // '10 기가 무료' 라는 텍스트가 출력되는 부분인데
        // '무료' 를 기가 바로 옆에 출력하니 '' 이 잘려보여서
        // Presint 라는 이미지를 건네주고 출력하지 않도록 수정
        if(true == m_priceInfo.m_bPresent)
        {
            m_downDescLbl.text = string.Empty;            
            m_presentBtn.SetActive(true);
        }
        else
        {
            m_downDescLbl.text = m_priceInfo.m_sDownDesc;
            m_presentBtn.SetActive(false);
        }

        SetPriceInfo();

        m_itemSpr.gameObject.SetActive(true);
        m_itemSpr.spriteName = m_priceInfo.m_sSprName;

    }

    // 내 정보가 갱신될 때마다 갱신
    void OnUpdatePriceInfo()
    {
        SetPriceInfo();
    }

    void SetPriceInfo()
    {
        // Reset first, so a ticket that has run out since the last refresh no longer replaces the
        // price.
        m_nTicketShopID = 0;

        CommonDef.EPriceType priceType = (CommonDef.EPriceType)m_priceInfo.m_nPriceType;
        int price = m_priceInfo.m_nPrice;

        // 메모리카드 티켓이 존재 할 경우
        ScriptShopItemInfo shopInfo = null;
        // Ticket slots 0 to 4 map to shop IDs 1 to 5. The first slot with a positive count wins
        // when this item is on shop tab 1 and the slot's shop entry has the same shop position.
        // E.g. 2 tickets in slot 1 at a matching position show a price of 2 tickets under shop ID
        // 2.
        for(int i = 0; i < 5; ++i)
        {
            if(GlobalObj.myInfo.GetMemoryCardTicket(i)<=0)
            {
                continue;
            }

            shopInfo = GlobalObj.scriptMng.FindShopItem(i+1);
            if(shopInfo!=null &&
                m_priceInfo.m_nShopTab == 1 && 
                shopInfo.m_nShopPos == m_priceInfo.m_nShopPos )
            {
                m_nTicketShopID = i+1;           
                priceType = CommonDef.EPriceType.ePT_MemoryCardTicket;
                price = GlobalObj.myInfo.GetMemoryCardTicket(i);
                break;
            }
        }

        // Each currency type gets its own icon; any other type hides the icon and shows only the
        // number.
        switch(priceType)
        {
        case CommonDef.EPriceType.ePT_Cash:
            m_priceIconSpr.gameObject.SetActive(true);
            m_priceIconSpr.spriteName = "Icon01";
            m_priceLbl.text = price.ToString(",#");
            break;
        case CommonDef.EPriceType.ePT_Heart:
            m_priceIconSpr.gameObject.SetActive(true);
            m_priceIconSpr.spriteName = "Icon02_64";
            m_priceLbl.text = price.ToString(",#0");
            break;
        case CommonDef.EPriceType.ePT_LCell:
            m_priceIconSpr.gameObject.SetActive(true);
                m_priceIconSpr.spriteName = "Icon03_64";
            m_priceLbl.text = price.ToString(",#0");
            break;
        case CommonDef.EPriceType.ePT_RCoin:
            m_priceIconSpr.gameObject.SetActive(true);
            m_priceIconSpr.spriteName = "Icon04_64";
            m_priceLbl.text = price.ToString(",#0");
            break;
        case CommonDef.EPriceType.ePT_ECan:
            m_priceIconSpr.gameObject.SetActive(true);
            m_priceIconSpr.spriteName = "Icon05_64";
            m_priceLbl.text = price.ToString(",#0");
            break;
        case CommonDef.EPriceType.ePT_MemoryCardTicket:
            m_priceIconSpr.gameObject.SetActive(true);
            m_priceIconSpr.spriteName = "Icon09_64";
            // The literal "x " is printed before the ticket count.
            m_priceLbl.text = price.ToString("x ,#0");
            break;
        default:
            m_priceIconSpr.gameObject.SetActive(false);
            m_priceLbl.text = price.ToString(string.Empty);
            break;

        }
    }

    void OnClickBuyBtn()
    {
        GlobalObj.TouchDelay();

        // Buy types not listed here do nothing.
        switch((CommonDef.EBuyType)m_priceInfo.m_nBuyType)
        {
        case CommonDef.EBuyType.eBT_MemoryCardRandom:
            // With 30 or more memory cards held, a yes/no dialog offers the memory shop instead of
            // buying.
            if(30 <= GlobalObj.memoryCardList.Count)
            {
                GlobalObj.infoDlgMng.ShowDialog("#UI_INFODLG_MSG_MEMORYCARD_INVEN_OVER", InfoDlgPanel.EBtnStyle.eST_YesNo, null, OnYes, null);
                return;
            }


            // A matching ticket skips the currency check and buys with the ticket's shop ID;
            // otherwise CheckPrice must pass before the item's own ID is sent.
            if(0!=m_nTicketShopID)
            {
                GlobalObj.networkBridge.send_CG_BUY_CARD(m_nTicketShopID);
            }
            else if(false==GlobalObj.CheckPrice((CommonDef.EPriceType)m_priceInfo.m_nPriceType, 
                m_priceInfo.m_nPrice))
            {
                    return;
            }
            else
            {
                GlobalObj.networkBridge.send_CG_BUY_CARD(m_priceInfo.m_nID);
            }
            break;
        case CommonDef.EBuyType.eBT_LCell:
            GlobalObj.progressPanel.Show();
            GlobalObj.networkBridgeBilling.Disconnect();
            // The progress panel stays up while CbReqIAP waits for the billing connection; once
            // connected, it starts the platform purchase for this item's ID.
            GlobalObj.networkBridgeBilling.Connect(MobileDef.sBillingServerIP, MobileDef.nBillingServerPort, CbReqIAP, false);
            break;
        case CommonDef.EBuyType.eBT_RCoin:
            if(false==GlobalObj.CheckPrice((CommonDef.EPriceType)m_priceInfo.m_nPriceType, 
                m_priceInfo.m_nPrice))
            {
                    return;
            }
            GlobalObj.networkBridge.send_CG_USER_CHARGE(m_priceInfo.m_nID, 0L);
            break;
        case CommonDef.EBuyType.eBT_ECan:
            if(false==GlobalObj.CheckPrice((CommonDef.EPriceType)m_priceInfo.m_nPriceType, 
                m_priceInfo.m_nPrice))
            {
                return;
            }
            GlobalObj.networkBridge.send_CG_USER_CHARGE(m_priceInfo.m_nID, 0L);
            break;
        }

    }

    void OnYes ()
    {
        GlobalObj.panelMng.ShowInHomeState(CommonDef.EPanelID.ePID_MemoryShop);
        GlobalObj.TouchDelay();
    }

    void CbReqIAP()
    {
        GlobalObj.platformBridge.ReqIAP(m_priceInfo.m_nID);
    }
}
