/*
 * Builds the compose panel, where up to four material memory cards are fed into one target card to
 * raise its experience. Awake creates the target card view and a 2x2 grid of material slots from
 * prefabs, and Init resets them. SetMemoryCardA fills the target and publishes its info to
 * GlobalObj.uiShareInfo. SetMemoryCardB toggles materials in and out of slots, then recomputes the
 * projected rate, coin cost and button state. UpgradeMemoryCard checks the cap and price, sends
 * the request, and empties the slots if the send succeeds. A slot counts as filled only while its
 * GameObject is active.
 */
using System;
using UnityEngine;

// 메모리 카드 강화 합성 판넬.
public class MemoryCardPanelComposePanel : MonoBehaviour
{
    /// <summary>
    /// Target card view, created in Awake from the middle-size prefab; HasMemoryCardA reports
    /// whether its GameObject is active.
    /// </summary>
    MemoryCardPanelMemoryCard m_memoryCardA;                    // 강화 되는 메모리카드.
    public UILabel m_titleLbl;                                  // 타이틀 문자열.
    public MemoryCardPanelBtn m_upgradeBtn;                     // [강화] 버튼.
    public MemoryCardPanelBtn m_closeBtn;                       // [닫기] 버튼.
    public UILabel m_costLbl;                                   // 메모리카드 강화 비용.
    /// <summary>
    /// Four material slots. An inactive slot is empty, and the slot order is the order of the ID
    /// array that UpgradeMemoryCard sends.
    /// </summary>
    MemoryCardPanelMemoryCard[] m_memoryCardB = new MemoryCardPanelMemoryCard[4];   // 강화 재료가 되는 메모리카드.
    MemoryCardPanel m_memoryCardPanel;                          // 메모리 카드 판넬.
    int m_nGradeA;

    [SerializeField]
    UILabel m_beforeExpLbl;
    [SerializeField]
    UILabel m_afterExpLbl;

    void Awake()
    {
        GameObject ResObj;

        // Both prefabs are loaded before anything is instantiated. If either is missing, Awake
        // logs and returns with no card views created and m_memoryCardA still null.
        ResObj = ResourceManager.instance.Load<GameObject>( "UI/Prefabs/MemoryCard_Middle" );
        if( null == ResObj )
        {
            Debug.LogError( "[UI] file not found UI/Prefabs/MemoryCard_Middle" );
            return;
        }

        GameObject CreateObj;
        GameObject SmallResObj = ResourceManager.instance.Load<GameObject>( "UI/Prefabs/MemoryCard_VerySmall" );
        if( null == SmallResObj )
        {
            Debug.LogError( "[UI] file not found UI/Prefabs/MemoryCard_VerySmall" );
            return;
        }

        CreateObj = Instantiate( ResObj ) as GameObject;
        CreateObj.transform.parent        = gameObject.transform;
        CreateObj.transform.localPosition = new Vector3( -120.0f, -20.0f, 0.0f );
        CreateObj.transform.localEulerAngles = Vector3.zero;
        CreateObj.transform.localScale    = new Vector3( 1f, 1f, 1f );
        m_memoryCardA = CreateObj.GetComponent<MemoryCardPanelMemoryCard>();

        for( int i = 0; i < 4; ++i )
        {
            CreateObj = Instantiate( SmallResObj ) as GameObject;
            CreateObj.transform.parent        = gameObject.transform;
            CreateObj.transform.localEulerAngles = Vector3.zero;
            CreateObj.transform.localScale    = new Vector3( 1f, 1f, 1f );
            // Lays the slots out two per row: i=0 at (5,20), i=1 at (65,20), i=2 at (5,-55), i=3
            // at (65,-55).
            CreateObj.transform.localPosition = new Vector3( 5f+((i%2)*60), 20f-((i/2)*75), 0.0f );
            m_memoryCardB[i] = CreateObj.GetComponent<MemoryCardPanelMemoryCard>();
        }
    }

    /// <summary>
    /// Hides every slot and clears both experience labels, but clears the cost label only when no
    /// target card is active.
    /// </summary>
    public void Init( MemoryCardPanel memoryCardPanel , int style )
    {
        m_memoryCardPanel = memoryCardPanel;

        m_titleLbl.text = GlobalObj.GetLocalizeString( "#UI_MEMORYCARDUPGRADEPANEL_TITLE_COMPOSE" );

        m_upgradeBtn.Init( memoryCardPanel , MemoryCardPanelBtn.EBtnType.eBT_Compose );
        m_closeBtn.Init( memoryCardPanel , MemoryCardPanelBtn.EBtnType.eBT_Close );

        // 기본 상태로 세팅 한다.
        for( int i=0; i<m_memoryCardB.Length; i++ )
        {
            m_memoryCardB[i].gameObject.SetActive( false );
        }

        if( m_costLbl != null )
        {
            if( HasMemoryCardA() == false )
            {
                m_costLbl.text = String.Empty;
            }
        }

        m_beforeExpLbl.text = String.Empty;
        m_afterExpLbl.text = String.Empty;

        foreach( MemoryCardPanelMemoryCard _card in m_memoryCardB )
        {
            _card.gameObject.SetActive( false );
        }
    }

    public void SetMemoryCardA( ScriptMemoryCardInfo scriptInfo , MemoryCardInfo cardInfo )
    {
        m_memoryCardA.Init( scriptInfo , cardInfo );
        GlobalObj.uiShareInfo.m_upgradeMemoryCardInfo = cardInfo;

        // The upgrade button stays unclickable until a material is placed; UpdateBtn re-enables
        // it.
        m_upgradeBtn.GetComponent< BoxCollider >().enabled = false;

        m_costLbl.text = m_memoryCardA.GetUpgradeExpCost( 0 ).ToString( "#0" );
        m_nGradeA = scriptInfo.m_nGrade;

        // The '%' format multiplies by 100, so a rate of 0.45 shows as 45%.
        m_beforeExpLbl.text = scriptInfo.GetExpRate( cardInfo.nLevel , cardInfo.nExp ).ToString( "#0%" );
    }

    /// <summary>
    /// Toggles a material. If an active slot already holds cardInfo, that slot is emptied;
    /// otherwise the card goes into the first empty slot. Returns false only when the card was not
    /// present and all four slots are full. The button state is refreshed either way.
    /// </summary>
    public bool SetMemoryCardB( ScriptMemoryCardInfo scriptInfo , MemoryCardInfo cardInfo )
    {
        bool ret = false;
        foreach( MemoryCardPanelMemoryCard _card in m_memoryCardB )
        {
            if( _card.gameObject.activeSelf == true && _card.m_cardInfo == cardInfo )
            {
                // 선택 된 카드의 경우 선택 해제 시킨다.
                _card.gameObject.SetActive( false );
                ret = true;
                break;
            }
        }

        if( !ret )
        {
            foreach( MemoryCardPanelMemoryCard _card in m_memoryCardB )
            {
                if( _card.gameObject.activeSelf == false )
                {
                    // 비어 있는 슬롯을 활성화 시킨다.
                    _card.gameObject.SetActive( true );

                    // 카드 초기화
                    _card.Init( scriptInfo , cardInfo , m_memoryCardPanel.OnClickCard );
                    ret = true;
                    break;
                }
            }
        }

        if( ret )
        {
            int afterExp = (int)CalculateAfterExp();
            int needExp = m_memoryCardA.GetMaxExp() - m_memoryCardA.GetCurExp();

            // Caps the gain at what the target still needs. If the materials give 630 and the
            // target is 400 short of its maximum, gainExp is 400, so the rate and cost never pass
            // the cap.
            int gainExp = afterExp < needExp ? afterExp : needExp;
            
            m_afterExpLbl.text = m_memoryCardA.m_scriptCardInfo.GetExpRate( m_memoryCardA.m_cardInfo.nLevel, m_memoryCardA.GetCurExp() + gainExp ).ToString( "#0%" );
            m_costLbl.text = m_memoryCardA.GetUpgradeExpCost( gainExp ).ToString( "#0" );
        }

        UpdateBtn();
        return ret;

    }

    /// <summary>
    /// The button is clickable exactly while at least one slot is active. UpdateImage lets it
    /// redraw, and DontRequireReceiver avoids an error when no component handles it.
    /// </summary>
    void UpdateBtn()
    {
        bool bEnableUpgradeBtn = false;
        foreach( MemoryCardPanelMemoryCard _card in m_memoryCardB )
        {
            if( _card.gameObject.activeSelf == true )
            {
                bEnableUpgradeBtn = true;
                break;
            }
        }

        m_upgradeBtn.GetComponent< BoxCollider >().enabled = bEnableUpgradeBtn;
        m_upgradeBtn.SendMessage( "UpdateImage" , SendMessageOptions.DontRequireReceiver );
    }

    /// <summary>
    /// Each active material adds grade times 200 to a base, and its own exp plus GetExpForLevel of
    /// its level to a pool. A fifth of the pool is then added to the base. One grade 3 card with
    /// nExp 50 and 100 from GetExpForLevel gives 600 + 150*0.2 = 630. With no active slot the
    /// result is 0.
    /// </summary>
    float CalculateAfterExp()
    {
        float _base = 0.0f;
        float _prev = 0.0f;

        foreach( MemoryCardPanelMemoryCard _card in m_memoryCardB )
        {
            if( _card.gameObject.activeSelf == true )
            {
                _base += _card.m_scriptCardInfo.m_nGrade * 200f;
                _prev += _card.m_cardInfo.nExp + _card.m_scriptCardInfo.GetExpForLevel( _card.m_cardInfo.nLevel );
            }
        }

        if( _base == 0.0f && _prev == 0.0f )
            return 0.0f;

        return _base + ( _prev * 0.2f );
    }

    public bool HasMemoryCardA()
    {
        return m_memoryCardA.gameObject.activeSelf;
    }

    /// <summary>
    /// The target matches by its card info alone. Materials count only in active slots, because
    /// SetActive(false) leaves an emptied slot's m_cardInfo in place.
    /// </summary>
    public bool IsSelectedMemoryCard( Int64 memoryID )
    {
        if( m_memoryCardA.m_cardInfo != null )
        {
            if( m_memoryCardA.m_cardInfo.lID == memoryID )
            {
                return true;
            }
        }
        
        foreach( MemoryCardPanelMemoryCard _card in m_memoryCardB )
        {
            if( _card.gameObject.activeSelf == true )
            {
                if( _card.m_cardInfo != null )
                {
                    if( _card.m_cardInfo.lID == memoryID )
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void UpgradeMemoryCard()
    {
        // Stops with a dialog when the target's stored exp has already reached its maximum, before
        // the price check or any request.
        if( m_memoryCardA.GetMaxExp() <= m_memoryCardA.m_cardInfo.nExp )
        {
            // 예외 : 카드 Exp 최대이면 종료.
            string errStr = GlobalObj.GetLocalizeString( "#UI_INFODLG_MSG_UPGRADE_EXP_FULL" );
            GlobalObj.infoDlgMng.ShowDialog( errStr , InfoDlgPanel.EBtnStyle.eST_Ok );
            return;
        }

        int afterExp    = (int)CalculateAfterExp();
        int needExp     = m_memoryCardA.GetMaxExp() - m_memoryCardA.GetCurExp();
        int gainExp     = afterExp < needExp ? afterExp : needExp;

        // If CheckPrice returns false for the RCoin cost of the capped gain, nothing is sent and
        // the slots stay as they are.
        if( GlobalObj.CheckPrice( CommonDef.EPriceType.ePT_RCoin , m_memoryCardA.GetUpgradeExpCost( gainExp ) ) == false )
        {
            return;
        }

        int index = 0;
        // One entry per slot in slot order, with 0 for an empty slot, so the array always holds
        // four IDs.
        Int64[] uiCardID = new Int64[4];
        foreach( MemoryCardPanelMemoryCard _card in m_memoryCardB )
        {
            uiCardID[index] = 0;
            if( _card.gameObject.activeSelf == true )
            {
                uiCardID[index] = _card.m_cardInfo.lID;
            }

            ++index;
        }

        // The request carries the uncapped total from CalculateAfterExp, not gainExp. Slots are
        // emptied only when the send returns true. Each consumed card is then announced with
        // EVENT_DELETE_MEMORYCARD, which MemoryCardPanelList handles by removing the item and
        // deleting the card from GlobalObj.memoryCardList.
        if ( GlobalObj.networkBridge.send_CG_EXP_CARD( m_memoryCardA.m_cardInfo.lID , uiCardID , (int)CalculateAfterExp() ) )
        {
            foreach( MemoryCardPanelMemoryCard _card in m_memoryCardB )
            {
                if( _card.gameObject.activeSelf == true )
                {
                    _card.gameObject.SetActive( false );
                    SwEventManager.instance.FireEvent( false , "EVENT_DELETE_MEMORYCARD" , _card.m_cardInfo.lID );
                }
            }
        }
    }
}
