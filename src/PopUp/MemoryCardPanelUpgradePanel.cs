/*
 * Two-slot memory card panel for upgrade, combine or compose, where card A is the target and card
 * B the material. Awake creates both card views from one prefab. Init sets the title and action
 * button for the style, hides B and blanks the labels. Selecting A records its cost and disables
 * the action button, which selecting B re-enables along with a success ratio. Upgrade and combine
 * validate the cards, send the request, and after a successful send announce which cards are
 * consumed.
 */
using UnityEngine;

public class MemoryCardPanelUpgradePanel : MonoBehaviour
{
    public enum EStyle
    {
        /// <summary>
        /// Starts at 1, so the int style given to Init maps 1, 2 and 3 to upgrade, combine and
        /// compose.
        /// </summary>
        eS_Upgrade = 1,
        eS_Combine ,
        eS_Compose,
    }

    private EStyle m_eStyle = EStyle.eS_Upgrade;
    private MemoryCardPanelMemoryCard m_memoryCardA;
    private MemoryCardPanelMemoryCard m_memoryCardB;

    public UILabel m_titleLbl;
    public MemoryCardPanelBtn m_upgradeBtn;
    public MemoryCardPanelBtn m_closeBtn;
    public UILabel m_costLbl;
    public UILabel m_ratioLbl;

    private int m_nGradeA = 0;

    void Awake()
    {
        SwEventManager.instance.AddListener("EVENT_NEWMEMORYCARD", OnUpdateMemoryCard);

        //UpgradePanel
        GameObject pfbMemoryCard = ResourceManager.instance.Load<GameObject>("UI/Prefabs/MemoryCard_Middle");
        // Returns before creating either card view, leaving both card fields null.
        if (null == pfbMemoryCard)
        {
            Debug.LogError("[UI] file not found UI/Prefabs/MemoryCard_Middle");
            return;
        }

        // Both views come from the same prefab and differ only in local position: A at x -120, B
        // at x 30.
        GameObject obj = Object.Instantiate(pfbMemoryCard) as GameObject;
        obj.transform.parent = gameObject.transform;
        obj.transform.localPosition = new Vector3(-120f, -20f, 0f);
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        m_memoryCardA = obj.GetComponent<MemoryCardPanelMemoryCard>();

        obj = Object.Instantiate(pfbMemoryCard) as GameObject;
        obj.transform.parent = gameObject.transform;
        obj.transform.localPosition = new Vector3(30f, -20f, 0f);
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localScale = new Vector3(1f, 1f, 1f);

        m_memoryCardB = obj.GetComponent<MemoryCardPanelMemoryCard>();
    }

    public void Init(MemoryCardPanel memoryCardPanel, int style)
	{
        m_eStyle = (EStyle)style;

        // Any other style value leaves the title and action button as they were, while the close
        // button is set up in every case.
        if(m_eStyle == EStyle.eS_Upgrade)
        {
            m_titleLbl.text = GlobalObj.GetLocalizeString("#UI_MEMORYCARDUPGRADEPANEL_TITLE_UPGRADE");
            m_upgradeBtn.Init(memoryCardPanel, MemoryCardPanelBtn.EBtnType.eBT_Upgrade);
        }
        else if(m_eStyle == EStyle.eS_Combine)
        {
            m_titleLbl.text = GlobalObj.GetLocalizeString("#UI_MEMORYCARDUPGRADEPANEL_TITLE_COMBINE");
            m_upgradeBtn.Init(memoryCardPanel, MemoryCardPanelBtn.EBtnType.eBT_Combine);
        }
        else if (m_eStyle == EStyle.eS_Compose)
        {
            m_titleLbl.text = GlobalObj.GetLocalizeString("#UI_MEMORYCARDUPGRADEPANEL_TITLE_COMPOSE");
            m_upgradeBtn.Init(memoryCardPanel, MemoryCardPanelBtn.EBtnType.eBT_Compose);
        }

        m_closeBtn.Init(memoryCardPanel, MemoryCardPanelBtn.EBtnType.eBT_Close);

        // B starts hidden until a material is picked. The cost label keeps its text only if A is
        // already shown.
        m_memoryCardB.gameObject.SetActive(false);
        if (null != m_costLbl && !HasMemoryCardA())
        {
            m_costLbl.text = " ";
        }

        if (null != m_ratioLbl)
        {
            m_ratioLbl.text = " ";
        }
	}

    public void SetMemoryCardA(ScriptMemoryCardInfo scriptInfo, MemoryCardInfo cardInfo)
    {
        m_memoryCardA.Init(scriptInfo, cardInfo);
        // The card is also stored in the shared UI info, where code outside this panel can read
        // it.
        GlobalObj.uiShareInfo.m_upgradeMemoryCardInfo = cardInfo;

        // The action button stays disabled until SetMemoryCardB enables it.
        m_upgradeBtn.GetComponent<BoxCollider>().enabled = false;

        if (null != m_costLbl)
        {
            // Shows the cost for A's current level as a whole number.
            m_costLbl.text = scriptInfo.GetUpgradeLevelCost(cardInfo.nLevel).ToString("#0");
        }

        m_nGradeA = scriptInfo.m_nGrade;
    }

    public void SetMemoryCardB(ScriptMemoryCardInfo scriptInfo, MemoryCardInfo cardInfo)
    {
        m_memoryCardB.gameObject.SetActive(true);
        m_memoryCardB.Init(scriptInfo, cardInfo);
        m_upgradeBtn.GetComponent<BoxCollider>().enabled = true;
        // The button is sent UpdateImage so its look follows the re-enabled collider.
        m_upgradeBtn.SendMessage("UpdateImage", SendMessageOptions.DontRequireReceiver);

        if (null != m_ratioLbl)
        {
            // The grade gap is A's grade minus B's, floored at 0, and each step halves the ratio
            // by integer division. A gap of 0 gives 100%, 1 gives 50%, 2 gives 25% and 3 gives
            // 12%.
            int nGradeDelta = m_nGradeA - scriptInfo.m_nGrade < 0 ? 0 : m_nGradeA - scriptInfo.m_nGrade;
            m_ratioLbl.text = (100 / (1 << nGradeDelta)).ToString() + "%";
        }
    }

    public bool HasMemoryCardA()
    {
        // Reads the view's active flag, not whether a card info is set.
        return m_memoryCardA.gameObject.activeSelf;
    }

    public bool HasMemoryCardB()
    {
        return m_memoryCardB.gameObject.activeSelf;
    }

    public bool IsSelectedMemoryCardA(long memoryID)
    {
        if (m_memoryCardA.m_cardInfo != null)
        {
            if (m_memoryCardA.m_cardInfo.lID == memoryID)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsSelectedMemoryCard(long memoryID)
    {
        // Unlike IsSelectedMemoryCardA, this also matches card B.
        if(m_memoryCardA.m_cardInfo != null)
        {
            if(m_memoryCardA.m_cardInfo.lID == memoryID)
            {
                return true;
            }
        }

        if(m_memoryCardB.m_cardInfo != null)
        {
            if(m_memoryCardB.m_cardInfo.lID == memoryID)
            {
                return true;
            }
        }

        return false;
    }

    void OnUpdateMemoryCard()
    {
        // Runs on the new-card event and does nothing while no card A is set.
        if(null == m_memoryCardA.m_cardInfo)
        {
            return;
        }

        MemoryCardInfo info = GlobalObj.memoryCardList.Find(m_memoryCardA.m_cardInfo.lID);
        // Card A is no longer in the player's card list, so the panel is closed.
        if(null == info)
        {
            SwEventManager.instance.FireEvent(false, "EVENT_SHOW_UPGRADEPANEL", false);
            return;
        }

        m_memoryCardA.UpdateCardInfo(info);
        m_memoryCardB.gameObject.SetActive(false);

        // At max level, or with exp still below the requirement, the panel closes. Otherwise it
        // stays open with A refreshed and B cleared for another material.
        if(m_memoryCardA.m_scriptCardInfo.m_nMaxLevel <= info.nLevel)
        {
            SwEventManager.instance.FireEvent(false, "EVENT_SHOW_UPGRADEPANEL", false);
            return;
        }

        if(info.nExp < m_memoryCardA.GetMaxExp())
        {
            SwEventManager.instance.FireEvent(false, "EVENT_SHOW_UPGRADEPANEL", false);
            return;
        }
    }

    public void UpgradeMemoryCard()
    {
        // Checks run in order: max level, enough exp, then enough RCoin for the cost. Any failure
        // stops before a request is sent.
        if(m_memoryCardA.m_scriptCardInfo.m_nMaxLevel <= m_memoryCardA.m_cardInfo.nLevel)
        {
            string msg = GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_UPGRADE_5OVER");
            GlobalObj.infoDlgMng.ShowDialog(msg, InfoDlgPanel.EBtnStyle.eST_Ok);
            return;
        }

        if(m_memoryCardA.m_cardInfo.nExp < m_memoryCardA.GetMaxExp())
        {
            string msg = GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_UPGRADE_EXPSHORT");
            GlobalObj.infoDlgMng.ShowDialog(msg, InfoDlgPanel.EBtnStyle.eST_Ok);
            return;
        }

        if (false == GlobalObj.CheckPrice(CommonDef.EPriceType.ePT_RCoin, m_memoryCardA.GetUpgradeLevelCost()))
        {
            // No dialog is shown here when the price check fails.
            return;
        }

        if(GlobalObj.networkBridge.send_CG_UPGRADE_CARD(m_memoryCardA.m_cardInfo, m_memoryCardB.m_cardInfo))
        {
            // Only B is announced as deleted after a successful send; A is kept.
            SwEventManager.instance.FireEvent(false, "EVENT_DELETE_MEMORYCARD", m_memoryCardB.m_cardInfo.lID);
        }
    }

    public void CombineMemoryCard()
    {
        // Both cards must be at level 5 or above, and either one falling short shows the same
        // message.
        if (m_memoryCardA.m_cardInfo.nLevel < 5)
        {
            string msg = GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_UPGRADE_5UNDER");
            GlobalObj.infoDlgMng.ShowDialog(msg, InfoDlgPanel.EBtnStyle.eST_Ok);
            return;
        }
        if (m_memoryCardB.m_cardInfo.nLevel < 5)
        {
            string msg = GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_UPGRADE_5UNDER");
            GlobalObj.infoDlgMng.ShowDialog(msg, InfoDlgPanel.EBtnStyle.eST_Ok);
            return;
        }

        if (GlobalObj.networkBridge.send_CG_COMBINE_CARD(m_memoryCardA.m_cardInfo, m_memoryCardB.m_cardInfo))
        {
            // Combining consumes both cards, so both IDs are announced as deleted.
            SwEventManager.instance.FireEvent(false, "EVENT_DELETE_MEMORYCARD", m_memoryCardA.m_cardInfo.lID);
            SwEventManager.instance.FireEvent(false, "EVENT_DELETE_MEMORYCARD", m_memoryCardB.m_cardInfo.lID);
        }
    }
}
