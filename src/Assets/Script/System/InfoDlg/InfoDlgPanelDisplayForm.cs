/*
 * Fills one info-dialog entry from an InfoDlgMsg and animates it. Init stores the owning
 * InfoDlgPanel and the message. It then switches on the dialog type, and for rewards on the reward
 * type, to pick one of the m_formObj layouts and fill it: 0 plain text, 1 icon or card with a
 * value, 2 three-card spin, 3 big-card upgrade. Upgrade results animate from OnEnable, so Init has
 * to run before the object is enabled. The random-card reward is driven by a timer in Update
 * together with callbacks handed to each spin card, and the middle card at index 1 carries the
 * result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfoDlgPanelDisplayForm : MonoBehaviour
{
    public UILabel m_textMsgLbl;

    public UISprite m_iconSpr = null;
    public UILabel m_valueLbl = null;
    public UILabel m_iconMsgLbl;
    public MemoryCardPanelMemoryCard m_memoryCard;

    public GameObject m_memoryCardPfb = null;
    public GameObject m_spinObj = null;
    public UILabel m_spinMsgLbl = null;

    public GameObject[] m_formObj;

    /// <summary>
    /// Message being shown; it stays null until Init, which is why OnEnable and Update check it
    /// before use.
    /// </summary>
    InfoDlgMsg m_msgInfo = null;

    /// <summary>
    /// Countdown in seconds for the spin sequence in Update. It is set to 1.0 when a spin starts
    /// and back to 0 once the cards are stopped, and Update only counts it down while it is above
    /// zero.
    /// </summary>
    float m_fDeleySecond = 0.0f;

    InfoDlgPanel m_infoDlgPanel = null;

    /// <summary>
    /// The three spin card objects built by InitSpinIconText, in creation order; index 1 is the
    /// middle card that ends on the reward.
    /// </summary>
    List<GameObject> m_listMemoryCard = new List<GameObject>();

    /// <summary>
    /// Spin phase flag for Update: false while the cards spin freely, true after they were told to
    /// slow down and Update is waiting for the middle card to pass x = 0.
    /// </summary>
    bool m_bStop = false;

    public GameObject m_effectNewCard;

    [SerializeField]
    UISprite m_gageForeSpr;
    [SerializeField]
    UISprite m_gageBackSpr;

    [SerializeField]
    UISprite m_backSpr;
    [SerializeField]
    UISprite m_backSmallSpr;

    [SerializeField]
    UISprite m_arrowSpr;

    [SerializeField]
    GameObject m_expSprPanel;

    [SerializeField]
    GameObject m_expSprPrefab;

    [SerializeField]
    GameObject m_expUpEffect;

    [SerializeField]
    GameObject m_successEffect;

    [SerializeField]
    GameObject m_okBtn;

    [SerializeField]
    UILabel m_expMsgLbl;

    /// <summary>
    /// Large card view created in Awake under m_expSprPanel and reused by both upgrade layouts.
    /// </summary>
    MemoryCardPanelMemoryCard m_memoryCardBig;

    private void Awake()
    {
        m_effectNewCard.SetActive(false);

        // Builds the big card once per component; resetting its transform centres it inside the
        // panel at unit scale.
        GameObject obj = Instantiate(m_expSprPrefab) as GameObject;
        obj.transform.parent = m_expSprPanel.transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localEulerAngles = Vector3.zero;
        obj.transform.localScale = new Vector3(1, 1, 1);

        m_memoryCardBig = obj.GetComponent<MemoryCardPanelMemoryCard>();
    }

    /// <summary>
    /// Shows only the layout at index and hides the others; an index outside the array hides every
    /// layout.
    /// </summary>
    void SetActiveForm(int index)
    {
        for (int i = 0; i < m_formObj.Length; ++i)
        {
            if (index == i)
            {
                m_formObj[i].SetActive(true);
            }
            else
            {
                m_formObj[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides the new-card effect that OnSpinStop turns on, so a reused form does not start with it
    /// visible.
    /// </summary>
    public void Reset()
    {
        m_effectNewCard.gameObject.SetActive(false);
    }

    public void Init(InfoDlgPanel infoDlgPanel, InfoDlgMsg msg)
    {
        m_infoDlgPanel = infoDlgPanel;

        m_msgInfo = msg;

        // Each case hides or shows the shared backgrounds, picks a layout and fills it. Text and
        // upgrade types play no sound here; the upgrade types get theirs from the coroutines
        // started in OnEnable.
        switch (msg.m_eType)
        {
            case CommonDef.EInfoDlgType.eIDT_Text:
                InitText();
                break;

            case CommonDef.EInfoDlgType.eIDT_IconText:
                InitIconText();
                break;

            case CommonDef.EInfoDlgType.eIDT_SpinIconText:
                InitSpinIconText();
                GlobalObj.rockManUIMain.PlaySoundSpin();
                break;

            case CommonDef.EInfoDlgType.eIDT_Reward:
                // Reward dialogs branch on the reward kind: a random memory card plays the
                // three-card spin, experience gets the card-with-percentage layout, and anything
                // else gets the icon layout.
                if (m_msgInfo.m_eRewardType == CommonDef.EBuyType.eBT_MemoryCardRandom)
                {
                    InitSpinIconText();
                    GlobalObj.rockManUIMain.PlaySoundSpin();
                }
                else if (m_msgInfo.m_eRewardType == CommonDef.EBuyType.eBT_Exp)
                {
                    InitExpUp();
                    GlobalObj.rockManUIMain.PlaySoundShow();
                }
                else
                {
                    InitIconText();
                    GlobalObj.rockManUIMain.PlaySoundShow();
                }
                break;

            case CommonDef.EInfoDlgType.eIDT_UpgradeSuccess:
            case CommonDef.EInfoDlgType.eIDT_UpgradeFailure:
                InitUpgradeLevel();
                break;

            case CommonDef.EInfoDlgType.eIDT_DynamicText:
                InitDynamicText();
                break;

            case CommonDef.EInfoDlgType.eIDT_UpgradeExp:
                InitUpgradeExp();
                break;
        }
    }

    /// <summary>
    /// Only the upgrade types animate, and they start here rather than in Init, so the gauge runs
    /// each time the form is enabled; before Init the message is null and nothing starts.
    /// </summary>
    void OnEnable()
    {
        if (m_msgInfo == null)
        {
            return;
        }

        switch (m_msgInfo.m_eType)
        {
            case CommonDef.EInfoDlgType.eIDT_UpgradeSuccess:
                StartCoroutine(OnUpgradeLevelResult(true));
                break;

            case CommonDef.EInfoDlgType.eIDT_UpgradeFailure:
                StartCoroutine(OnUpgradeLevelResult(false));
                break;

            case CommonDef.EInfoDlgType.eIDT_UpgradeExp:
                StartCoroutine(OnUpgradeExpResult());
                break;
        }
    }

    /// <summary>
    /// Shows a full gauge, waits 0.5 s, then drains it at 0.35 per second while the panel animation
    /// plays, which takes about 1 / 0.35 ≈ 2.9 s. The result, message and OK button appear only
    /// after that, so the OK button stays hidden during the animation.
    /// </summary>
    IEnumerator OnUpgradeLevelResult(bool bSuccess)
    {
        m_gageForeSpr.fillAmount = 1.0f;
        m_gageForeSpr.gameObject.SetActive(true);
        m_gageBackSpr.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        m_expUpEffect.SetActive(true);
        m_expSprPanel.GetComponent<Animation>().enabled = true;
        GlobalObj.rockManUIMain.PlaySoundUpgrade();

        // The last step can push fillAmount to or below zero, which ends the loop.
        while (0.0f < m_gageForeSpr.fillAmount)
        {
            m_gageForeSpr.fillAmount -= 0.35f * Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        m_expSprPanel.GetComponent<Animation>().Stop();
        m_expSprPanel.GetComponent<Animation>().enabled = false;

        if (bSuccess)
        {            
            // The coin total is replaced by the value carried in the message, not added to.
            GlobalObj.myInfo.nRCoin = m_msgInfo.nRewardParam;

            // The big card switches to the upgraded card data only on success; on failure it keeps
            // the card set up in InitUpgradeLevel.
            m_memoryCardBig.UpdateCardInfo(m_msgInfo.m_upgradeCardInfo);
            
            m_successEffect.SetActive(true);
            GlobalObj.rockManUIMain.PlaySoundShow();
        }
        else
        {
            GlobalObj.rockManUIMain.PlaySoundFailure();

            m_successEffect.SetActive(false);
        }

        m_okBtn.SetActive(true);
        // Replaces the upgrading text set in InitUpgradeLevel with the result message.
        m_expMsgLbl.text = m_msgInfo.m_sMsg;

        m_gageForeSpr.gameObject.SetActive(false);
        m_gageBackSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Uses the same gauge timing as OnUpgradeLevelResult but always shows the success effect. The
    /// message label, filled and hidden in InitUpgradeExp, is revealed here instead of rewritten.
    /// </summary>
    IEnumerator OnUpgradeExpResult()
    {
        m_gageForeSpr.fillAmount = 1.0f;
        m_gageForeSpr.gameObject.SetActive(true);
        m_gageBackSpr.gameObject.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        m_expUpEffect.SetActive(true);
        m_gageForeSpr.gameObject.SetActive(true);
        m_gageBackSpr.gameObject.SetActive(true);
        m_expSprPanel.GetComponent<Animation>().enabled = true;
        GlobalObj.rockManUIMain.PlaySoundUpgrade();

        m_gageForeSpr.fillAmount = 1.0f;
        while (0.0f < m_gageForeSpr.fillAmount)
        {
            m_gageForeSpr.fillAmount -= 0.35f * Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        m_expSprPanel.GetComponent<Animation>().Stop();
        m_expSprPanel.GetComponent<Animation>().enabled = false;

        m_memoryCardBig.UpdateCardInfo(m_msgInfo.m_upgradeCardInfo);
        
        m_successEffect.SetActive(true);
        GlobalObj.rockManUIMain.PlaySoundShow();

        m_okBtn.SetActive(true);

        m_expMsgLbl.gameObject.SetActive(true);
        m_gageForeSpr.gameObject.SetActive(false);
        m_gageBackSpr.gameObject.SetActive(false);
    }

    /// <summary>
    /// Layout 3 for level upgrades. The big card shows the card before the upgrade and the label
    /// shows a localized upgrading text. The OK button and both effects start hidden until
    /// OnUpgradeLevelResult reveals them.
    /// </summary>
    void InitUpgradeLevel()
    {
        m_backSpr.gameObject.SetActive(false);
        m_backSmallSpr.gameObject.SetActive(false);

        ScriptMemoryCardInfo scriptCardInfo
             = GlobalObj.scriptMng.GetMemoryCardInfo(m_msgInfo.m_rewardCardInfo.nType);
        m_memoryCardBig.Init(scriptCardInfo, m_msgInfo.m_rewardCardInfo);
        
        m_expMsgLbl.text = GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_UPGRADING");

        m_okBtn.SetActive(false);
        m_expUpEffect.SetActive(false);
        m_successEffect.SetActive(false);
        SetActiveForm(3);
    }

    /// <summary>
    /// Like InitUpgradeLevel, but the final message is written now and its label stays hidden until
    /// OnUpgradeExpResult finishes.
    /// </summary>
    void InitUpgradeExp()
    {
        m_backSpr.gameObject.SetActive(false);
        m_backSmallSpr.gameObject.SetActive(false);

        ScriptMemoryCardInfo scriptCardInfo
             = GlobalObj.scriptMng.GetMemoryCardInfo(m_msgInfo.m_rewardCardInfo.nType);
        m_memoryCardBig.Init(scriptCardInfo, m_msgInfo.m_rewardCardInfo);

        m_expMsgLbl.text = m_msgInfo.m_sMsg;
        m_expMsgLbl.gameObject.SetActive(false);

        m_okBtn.SetActive(false);
        m_expUpEffect.SetActive(false);
        m_successEffect.SetActive(false);
        SetActiveForm(3);
    }

    /// <summary>
    /// Layout 1 for an experience reward. The card sits left at x -40, the arrow is shown, and the
    /// value label at (85, -50) shows the rate from GetExpRate for the card's level and
    /// nRewardParam.
    /// </summary>
    void InitExpUp()
    {
        m_backSpr.gameObject.SetActive(true);
        m_backSmallSpr.gameObject.SetActive(false);

        SetActiveForm(1);

        m_iconSpr.gameObject.SetActive(false);
        m_gageForeSpr.gameObject.SetActive(false);
        m_gageBackSpr.gameObject.SetActive(false);
        m_arrowSpr.gameObject.SetActive(true);

        m_memoryCard.gameObject.SetActive(true);
        m_memoryCard.transform.localPosition = new Vector3(-40, 0, 0);

        m_valueLbl.gameObject.SetActive(true);
        m_valueLbl.transform.localPosition = new Vector3(85, -50, 0);

        ScriptMemoryCardInfo scriptCardInfo
             = GlobalObj.scriptMng.GetMemoryCardInfo(m_msgInfo.m_rewardCardInfo.nType);        
        m_memoryCard.Init(scriptCardInfo, m_msgInfo.m_rewardCardInfo);

        // The percent format multiplies by 100 and rounds to a whole number, so a rate of 0.25
        // reads 25%.
        m_valueLbl.text = scriptCardInfo.GetExpRate(m_msgInfo.m_rewardCardInfo.nLevel,
                                                m_msgInfo.nRewardParam).ToString("#0%");

        m_iconMsgLbl.text = m_msgInfo.m_sMsg;
    }

    void InitText()
    {
        // Dialogs with the time button style use the small background; all others use the full
        // one.
        if (m_msgInfo.m_eBtnStyle == InfoDlgPanel.EBtnStyle.eST_Time)
        {
            m_backSpr.gameObject.SetActive(false);
            m_backSmallSpr.gameObject.SetActive(true);
        }
        else
        {
            m_backSpr.gameObject.SetActive(true);
            m_backSmallSpr.gameObject.SetActive(false);
        }

        SetActiveForm(0);
        m_textMsgLbl.text = m_msgInfo.m_sMsg;
    }

    void InitDynamicText()
    {
        m_backSpr.gameObject.SetActive(true);
        m_backSmallSpr.gameObject.SetActive(false);

        SetActiveForm(0);
        // The text comes from a delegate, and Update refreshes it every frame while the type stays
        // dynamic.
        m_textMsgLbl.text = m_msgInfo.m_getString();
    }

    /// <summary>
    /// Layout 1 for direct rewards. Every optional part is hidden first, then the reward-type
    /// switch shows only what that reward needs; types without a case leave just the message label.
    /// </summary>
    void InitIconText()
    {
        m_backSpr.gameObject.SetActive(true);
        m_backSmallSpr.gameObject.SetActive(false);

        SetActiveForm(1);

        m_iconSpr.gameObject.SetActive(false);
        m_valueLbl.gameObject.SetActive(false);
        m_memoryCard.gameObject.SetActive(false);        

        m_gageForeSpr.gameObject.SetActive(false);
        m_gageBackSpr.gameObject.SetActive(false);
        m_arrowSpr.gameObject.SetActive(false);

        switch (m_msgInfo.m_eRewardType)
        {
            case CommonDef.EBuyType.eBT_ECan:
                m_iconSpr.spriteName = "Icon05_64";
                // Resizes the sprite to the native size of the newly chosen image.
                m_iconSpr.MakePixelPerfect();
                // #0 prints a plain integer with no grouping, so 1500 shows as 1500.
                m_valueLbl.text = m_msgInfo.nRewardParam.ToString("#0");
                m_iconSpr.gameObject.SetActive(true);
                m_valueLbl.gameObject.SetActive(true);
                m_valueLbl.transform.localPosition = new Vector3(0, -50, 0);
                break;

            case CommonDef.EBuyType.eBT_RCoin:
                m_iconSpr.spriteName = "Icon04_64";
                m_iconSpr.MakePixelPerfect();
                m_valueLbl.text = m_msgInfo.nRewardParam.ToString("#0");
                m_iconSpr.gameObject.SetActive(true);
                m_valueLbl.gameObject.SetActive(true);
                m_valueLbl.transform.localPosition = new Vector3(0, -50, 0);
                break;

            case CommonDef.EBuyType.eBT_LCell:
                m_iconSpr.spriteName = "Icon03_64";
                m_iconSpr.MakePixelPerfect();
                m_valueLbl.text = m_msgInfo.nRewardParam.ToString("#0");
                m_iconSpr.gameObject.SetActive(true);
                m_valueLbl.gameObject.SetActive(true);
                m_valueLbl.transform.localPosition = new Vector3(0, -50, 0);
                break;

            case CommonDef.EBuyType.eBT_MemoryCardFixed:
                ScriptMemoryCardInfo scriptCardInfo
                     = GlobalObj.scriptMng.GetMemoryCardInfo(m_msgInfo.m_rewardCardInfo.nType);        
                m_memoryCard.Init(scriptCardInfo, m_msgInfo.m_rewardCardInfo);
                m_memoryCard.gameObject.SetActive(true);
                // The fixed card takes the centre, with no value label.
                m_memoryCard.transform.localPosition = Vector3.zero;
                break;

            case CommonDef.EBuyType.eBT_Heart:
                m_iconSpr.spriteName = "Icon02_64";
                m_iconSpr.MakePixelPerfect();
                m_valueLbl.text = m_msgInfo.nRewardParam.ToString("#0");
                m_iconSpr.gameObject.SetActive(true);
                m_valueLbl.gameObject.SetActive(true);
                m_valueLbl.transform.localPosition = new Vector3(0, -50, 0);
                break;

            case CommonDef.EBuyType.eBT_MemoryCardTicket:
                m_iconSpr.spriteName = "Icon09";
                m_iconSpr.MakePixelPerfect();
                // Prefixes the count, so 3 reads as x 3.
                m_valueLbl.text = m_msgInfo.nRewardParam.ToString("x #0");
                m_iconSpr.gameObject.SetActive(true);
                m_valueLbl.gameObject.SetActive(true);
                m_valueLbl.transform.localPosition = new Vector3(0, -50, 0);
                break;
        }

        m_iconMsgLbl.text = m_msgInfo.m_sMsg;
    }

    /// <summary>
    /// Layout 2: builds three spinning cards under m_spinObj and starts the timer that Update uses
    /// to slow and stop them. The owning panel's buttons stay disabled until the middle card stops
    /// in OnSpinStop.
    /// </summary>
    void InitSpinIconText()
    {
        m_backSpr.gameObject.SetActive(true);
        m_backSmallSpr.gameObject.SetActive(false);

        SetActiveForm(2);

        m_spinMsgLbl.text = GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_BUY_SPIN");        
        m_infoDlgPanel.SetEnableBtn(false);

        // Destroys cards left from an earlier spin, so the list holds exactly the three built
        // below.
        for (int i = 0; i < m_listMemoryCard.Count; ++i)
        {
            Destroy(m_listMemoryCard[i]);
        }

        m_listMemoryCard.Clear();
        m_fDeleySecond = 1.0f;

        GameObject obj = null;
        ScriptMemoryCardInfo scriptCardInfo = null;

        for (int i = 0; i < 3; ++i)
        {
            // Starting faces come from consecutive script ids beginning at 2001.
            scriptCardInfo = GlobalObj.scriptMng.GetMemoryCardInfo(2001 + i);

            obj = (GameObject)Instantiate(m_memoryCardPfb);
            obj.transform.parent = m_spinObj.transform;

            // Only the middle card gets the decide callback, so only it can be switched to the
            // real reward.
            if (i == 1)
            {
                obj.GetComponent<MemoryCardPanelMemoryCard>().InitSpin(scriptCardInfo, null, i
                    , OnSpinStop, OnSpinChangeCard, OnSpinDecideCard);    
            }
            else
            {
                obj.GetComponent<MemoryCardPanelMemoryCard>().InitSpin(scriptCardInfo, null, i
                    , OnSpinStop, OnSpinChangeCard, null);
            }

            obj.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_listMemoryCard.Add(obj);
        }			
    }

    /// <summary>
    /// Runs two independent tasks each frame: refreshing dynamic text, and the spin stop sequence.
    /// </summary>
    void Update()
    {
        if (m_msgInfo != null)
        {
            switch (m_msgInfo.m_eType)
            {
                case CommonDef.EInfoDlgType.eIDT_DynamicText:
                    m_textMsgLbl.text = m_msgInfo.m_getString();
                    break;
            }
        }

        // After the first 1 s, every card is told to decelerate and m_bStop is set. From 0.1 s
        // later, the middle card's x is checked at most 0.01 s apart, which at normal frame rates
        // means every frame. Once the card is left of zero, all cards are stopped and the timer is
        // cleared to 0, which ends the sequence.
        if (m_msgInfo != null && m_msgInfo.m_eRewardType == CommonDef.EBuyType.eBT_MemoryCardRandom)
        {
            if (0.0f < m_fDeleySecond)
            {
                m_fDeleySecond -= Time.deltaTime;

                if (m_fDeleySecond <= 0.0f)
                {
                    if (m_bStop == false)
                    {
                        m_bStop = true;
                        m_fDeleySecond = 0.1f;

                        for (int i = 0; i < m_listMemoryCard.Count; ++i)
                        {
                            m_listMemoryCard[i].GetComponent<MemoryCardPanelMemoryCard>().SetStateSpinDecrement();
                        }
                    }
                    else
                    {
                        m_fDeleySecond = 0.01f;

                        // Reads index 1 directly, so this relies on InitSpinIconText having built
                        // all three cards.
                        if (m_listMemoryCard[1].gameObject.transform.localPosition.x < 0.0f)
                        {
                            m_bStop = false;
                            m_fDeleySecond = 0.0f;

                            for (int i = 0; i < m_listMemoryCard.Count; ++i)
                            {
                                m_listMemoryCard[i].GetComponent<MemoryCardPanelMemoryCard>().SetStateSpinStop();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stop callback handed to each spin card. Only the middle card's stop reveals the result
    /// message, re-enables the panel buttons, plays the show sound and turns on the new-card
    /// effect.
    /// </summary>
    void OnSpinStop(MemoryCardPanelMemoryCard card)
    {
        if (card == m_listMemoryCard[1].GetComponent<MemoryCardPanelMemoryCard>())
        {           
            m_spinMsgLbl.text = m_msgInfo.m_sMsg;
            m_infoDlgPanel.SetEnableBtn(true);

            GlobalObj.rockManUIMain.PlaySoundShow();

            m_effectNewCard.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Gives a spinning card a random face from the script card list, with no instance data.
    /// </summary>
    void OnSpinChangeCard(MemoryCardPanelMemoryCard card)
    {
        int nRandom = UnityEngine.Random.Range(0, GlobalObj.scriptMng.m_listScriptMemoryCardInfo.Count - 1);

        ScriptMemoryCardInfo scriptInfo = GlobalObj.scriptMng.m_listScriptMemoryCardInfo[nRandom];
        card.Init(scriptInfo, (MemoryCardInfo)null);
    }

    /// <summary>
    /// Decide callback, given only to the middle card in InitSpinIconText; it sets that card to the
    /// message's reward card type and instance data.
    /// </summary>
    void OnSpinDecideCard(MemoryCardPanelMemoryCard card)
    {
        if (card == m_listMemoryCard[1].GetComponent<MemoryCardPanelMemoryCard>())
        {
            ScriptMemoryCardInfo scriptCardInfo
                 = GlobalObj.scriptMng.GetMemoryCardInfo(m_msgInfo.m_rewardCardInfo.nType);

            m_listMemoryCard[1].GetComponent<MemoryCardPanelMemoryCard>().Init(scriptCardInfo
                                                    , m_msgInfo.m_rewardCardInfo);
        }
    }
}
