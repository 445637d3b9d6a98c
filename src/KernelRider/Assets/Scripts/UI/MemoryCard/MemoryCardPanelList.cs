/*
 * Keeps the list of owned memory cards in an XF_ListControl and filters or orders it for the
 * panel's modes. Init builds one item per card that has script data and marks cards newer than the
 * stored last-seen ID. Listeners registered in Awake keep the list in step when cards are equipped
 * or deleted, or when the memory shop panel is disabled. The player's equipped card and then the
 * partner's card are kept at the front, and the level and grade sorts start after them. The Show
 * methods hide or show items by current selection, equip state, level and grade, then reposition
 * the grid.
 */
using UnityEngine;
using System;


// 메모리 카드리스트.
public class MemoryCardPanelList : MonoBehaviour
{
    public GameObject m_GridObj;
    public GameObject m_ItemPfb;

    MemoryCardPanel m_memoryCardPanel;                     // 메모리 카드 판넬.
    /// <summary>
    /// Click callback handed to every item built by Init and UpdateMemoryCardList.
    /// </summary>
    MemoryCardPanelMemoryCard_OnClick m_onClick;           // 클릭 콜백.

    XF_ListControl m_listCtrl = new XF_ListControl();

    /// <summary>
    /// Each flag holds the direction of the next sort. While it is false, the next SortLevel or
    /// SortGrade call sorts descending and sets it to true.
    /// </summary>
    bool m_bLevelAscend = false;
    bool m_bGradeAscend = false;

    /// <summary>
    /// Registers the three event handlers and binds the list control to the grid before Init adds
    /// any items.
    /// </summary>
    void Awake()
    {
        SwEventManager.instance.AddListener( "EVENT_PANELDISABLE",                 OnUpdateNewMemoryCard );
        SwEventManager.instance.AddListener( "EVENT_NOTIFY_UPDATE_EQUIPMEMORYCARD",OnSelMemoryCard       );        
        SwEventManager.instance.AddListener( "EVENT_DELETE_MEMORYCARD",            OnDelMemoryCard         );

        m_listCtrl.Init( gameObject , m_GridObj );
    }

    //======================================================================
    //- Public 함수.
    //======================================================================
    public void Init( MemoryCardPanel memoryCardPanel , MemoryCardPanelMemoryCard_OnClick function , MemoryCardList memoryCardList )
    {
        m_memoryCardPanel = memoryCardPanel;
        m_onClick         = function;

        m_listCtrl.RemoveAll();

        GameObject          itemObj     = null;
        MemoryCardInfo      cardInfo    = null;
        ScriptMemoryCardInfo scriptInfo = null;

        // Cards with an ID above the stored last ID are flagged new. With a stored 120, card 121
        // is new and card 120 is not. With no stored string, every card with a positive ID is new.
        Int64 finishedLastID = 0;
        string lastStr = ResourceManager.instance.LoadString( "PLAYERPREFS_LAST_MEMORYCARD_ID" );
        if( lastStr != null && lastStr != String.Empty )
        {
            finishedLastID = Convert.ToInt64( lastStr );
        }

        for( int i=0; i<memoryCardList.Count; ++i )
        {
            cardInfo = memoryCardList.GetInfo( i );
            if( finishedLastID < cardInfo.lID )
            {
                cardInfo.bNew = true;
            }

            // Cards without script data for their type get no list item.
            scriptInfo = GlobalObj.scriptMng.GetMemoryCardInfo( cardInfo.nType );
            if ( scriptInfo != null )
            {
                itemObj = (GameObject)Instantiate( m_ItemPfb );
                itemObj.gameObject.GetComponent<MemoryCardPanelMemoryCard>().Init( scriptInfo , cardInfo , m_onClick );
                m_listCtrl.AddItem( itemObj );
            }
        }

        OnSelMemoryCard();
    }

    /// <summary>
    /// The player's equipped card goes to slot 0. The partner's card goes to slot 0 when the player
    /// has nothing equipped (ID 0), and to slot 1 otherwise. Each loop stops at its first match,
    /// and the list is refreshed at the end. Also runs on EVENT_NOTIFY_UPDATE_EQUIPMEMORYCARD.
    /// </summary>
    void OnSelMemoryCard()
    {
        MemoryCardPanelMemoryCard card = null;

        // 내가 장착한 맴카는 1번으로 보낸다.
        for( int i=0; i<m_listCtrl.Count; ++i )
        {
            card = m_listCtrl.GetInfo(i).GetComponent<MemoryCardPanelMemoryCard>();
            if( GlobalObj.myInfo.lMyMemoryCardID == card.m_cardInfo.lID )
            {
                if( i != 0 )
                {
                    m_listCtrl.SwitchItem( 0 , i );
                }
                break;
            }
        }

        // 내 파트너가 장착한 맴카는 메이 멤카다음으로 온다.
        for( int i=0; i<m_listCtrl.Count; ++i )
        {
            card = m_listCtrl.GetInfo(i).GetComponent<MemoryCardPanelMemoryCard>();
            if( GlobalObj.myInfo.lPartnerMemoryCardID == card.m_cardInfo.lID )
            {
                if( GlobalObj.myInfo.lMyMemoryCardID == 0 )
                {
                    if( i != 0 )
                    {
                        m_listCtrl.SwitchItem( 0 , i );
                    }
                }
                else
                {
                    if( i != 1 )
                    {
                        m_listCtrl.SwitchItem( 1 , i );
                    }
                }
                break;
            }
        }

        m_listCtrl.ForcedRefresh();
    }

    void OnDelMemoryCard( object obj )
    {
        // The event payload must be a boxed Int64 card ID.
        DelMemoryCard( (Int64)obj );
    }

    /// <summary>
    /// Removes the first item with this ID from the list and from GlobalObj.memoryCardList, then
    /// fires EVENT_UPDATE_MEMORYCARDLIST. An unknown ID changes nothing but still repositions the
    /// grid.
    /// </summary>
    void DelMemoryCard( Int64 id )
    {
        GameObject itemObj = null;
        for( int i=0; i<m_listCtrl.Count; ++i )
        {
            itemObj = m_listCtrl.GetInfo(i);
            if( id == itemObj.GetComponent<MemoryCardPanelMemoryCard>().m_cardInfo.lID )
            {
                m_listCtrl.DelItem( itemObj );
                GlobalObj.memoryCardList.Del( id );

                SwEventManager.instance.FireEvent( false , "EVENT_UPDATE_MEMORYCARDLIST" );
                break;
            }
        }
        m_listCtrl.Reposition();
    }

    public void OnUpdateNewMemoryCard( object obj )
    {
        // Acts only when the disabled panel is the memory shop, and the payload must be a boxed
        // int. It then clears the new flag on every list item and on every card in the global
        // list.
        if( (int)obj != (int)CommonDef.EPanelID.ePID_MemoryShop )
        {
            return;
        }

        MemoryCardPanelMemoryCard card = null;
        for( int i=0; i<m_listCtrl.Count; ++i )
        {
            card = m_listCtrl.GetInfo(i).GetComponent<MemoryCardPanelMemoryCard>();
            card.SetNew( false );
        }
        
        for( int i=0; i<GlobalObj.memoryCardList.Count; ++i )
        {
            GlobalObj.memoryCardList.GetInfo(i).bNew = false;
        }
    }

    /// <summary>
    /// Makes two passes over cardList. The first refreshes items whose ID is already listed, and
    /// the second adds items for IDs not yet listed. Items absent from cardList are kept.
    /// </summary>
    public void UpdateMemoryCardList( MemoryCardList cardList )
    {
        MemoryCardInfo cardInfo = null;
        MemoryCardPanelMemoryCard _card = null;

        for( int i=0; i<cardList.Count; ++i )
        {
            cardInfo = cardList.GetInfo(i);
            for( int j=0; j<m_listCtrl.Count; ++j )
            {
                _card = m_listCtrl.GetInfo(j).GetComponent<MemoryCardPanelMemoryCard>();
                if( _card.m_cardInfo.lID == cardInfo.lID )
                {
                    _card.UpdateCardInfo( cardInfo );
                    break;
                }
            }
        }

        GameObject itemObj = null;
        ScriptMemoryCardInfo scriptInfo = null;
        // bFound stays true when no listed item matches, so true here means the card is new to the
        // list.
        bool bFound = true;
        for( int i=0; i<cardList.Count; ++i )
        {
            bFound = true;
            cardInfo = cardList.GetInfo(i);
            for( int j=0; j<m_listCtrl.Count; ++j )
            {
                _card = m_listCtrl.GetInfo(j).GetComponent<MemoryCardPanelMemoryCard>();
                if( _card.m_cardInfo.lID == cardInfo.lID )
                {
                    bFound = false;
                    break;
                }
            }

            if( bFound )
            {
                scriptInfo = GlobalObj.scriptMng.GetMemoryCardInfo( cardInfo.nType );
                if ( scriptInfo != null )
                {
                    itemObj = (GameObject)Instantiate( m_ItemPfb );
                    itemObj.gameObject.GetComponent<MemoryCardPanelMemoryCard>().Init( scriptInfo , cardInfo , m_onClick );
                    m_listCtrl.AddItem( itemObj );
                }
            }
        }

        m_listCtrl.Reposition();
    }

    //======================================================================
    //- Public 함수.
    //======================================================================
    public void SelectLevel()
    {

    }

    //! 정렬비교 - 레벨.
    int SortCompare_Level_Descend( GameObject leftObj , GameObject rightObj )
    {
        // Each comparer returns -1 when the left item should come first and 0 on a tie. The
        // Descend versions put higher values first, and the Ascend versions put lower values
        // first.
        MemoryCardPanelMemoryCard card1 = leftObj.GetComponent<MemoryCardPanelMemoryCard>();
        MemoryCardPanelMemoryCard card2 = rightObj.GetComponent<MemoryCardPanelMemoryCard>();
        if( card1.m_cardInfo.nLevel > card2.m_cardInfo.nLevel )
        {
            return -1;
        }
        else if( card1.m_cardInfo.nLevel < card2.m_cardInfo.nLevel )
        { 
            return 1;
        }

        return 0;
    }

    //! 정렬비교 - 레벨.
    int SortCompare_Level_Ascend( GameObject leftObj , GameObject rightObj )
    {
        MemoryCardPanelMemoryCard card1 = leftObj.GetComponent<MemoryCardPanelMemoryCard>();
        MemoryCardPanelMemoryCard card2 = rightObj.GetComponent<MemoryCardPanelMemoryCard>();
        if( card1.m_cardInfo.nLevel > card2.m_cardInfo.nLevel )
        {
            return 1;
        }
        else if( card1.m_cardInfo.nLevel < card2.m_cardInfo.nLevel )
        { 
            return -1;
        }

        return 0;
    }

    //! 정렬비교 - 등급.
    int SortCompare_Grade_Descend( GameObject leftObj , GameObject rightObj )
    {
        MemoryCardPanelMemoryCard card1 = leftObj.GetComponent<MemoryCardPanelMemoryCard>();
        MemoryCardPanelMemoryCard card2 = rightObj.GetComponent<MemoryCardPanelMemoryCard>();
        if( card1.m_scriptCardInfo.m_nGrade > card2.m_scriptCardInfo.m_nGrade )
        {
            return -1;
        }
        else if( card1.m_scriptCardInfo.m_nGrade < card2.m_scriptCardInfo.m_nGrade )
        { 
            return 1;
        }

        return 0;
    }

    //! 정렬비교 - 등급.
    int SortCompare_Grade_Ascend( GameObject leftObj , GameObject rightObj )
    {
        MemoryCardPanelMemoryCard card1 = leftObj.GetComponent<MemoryCardPanelMemoryCard>();
        MemoryCardPanelMemoryCard card2 = rightObj.GetComponent<MemoryCardPanelMemoryCard>();
        if( card1.m_scriptCardInfo.m_nGrade > card2.m_scriptCardInfo.m_nGrade )
        {
            return 1;
        }
        else if( card1.m_scriptCardInfo.m_nGrade < card2.m_scriptCardInfo.m_nGrade )
        { 
            return -1;
        }

        return 0;
    }

    //! 정렬하기 - 레벨.
    public void SortLevel()
    {
        // Counts the nonzero equipped IDs and skips that many leading items, which OnSelMemoryCard
        // keeps at the front, so pinned cards stay in place. The first call sorts descending, the
        // next ascending, and so on.
        int iStartIndex = 0;
        if( GlobalObj.myInfo.lMyMemoryCardID != 0 )
            ++iStartIndex;
        if( GlobalObj.myInfo.lPartnerMemoryCardID != 0 )
            ++iStartIndex;

        if( m_bLevelAscend )
        {
            m_bLevelAscend = false;
            m_listCtrl.Sort( iStartIndex , SortCompare_Level_Ascend );
        }
        else
        {
            m_bLevelAscend = true;
            m_listCtrl.Sort( iStartIndex , SortCompare_Level_Descend );
        }

        // 재배치한다.
        m_listCtrl.RecalulateLayout();
    }

    //! 정렬하기 - 등급.
    public void SortGrade()
    {
        // Uses the same pinning and alternation as SortLevel, but compares the grade from script
        // data.
        int iStartIndex = 0;
        if( GlobalObj.myInfo.lMyMemoryCardID != 0 )
            ++iStartIndex;
        if( GlobalObj.myInfo.lPartnerMemoryCardID != 0 )
            ++iStartIndex;

        if( m_bGradeAscend )
        {
            m_bGradeAscend = false;
            m_listCtrl.Sort( iStartIndex , SortCompare_Grade_Ascend );
        }
        else
        {
            m_bGradeAscend = true;
            m_listCtrl.Sort( iStartIndex , SortCompare_Grade_Descend );
        }

        // 재배치한다.
        m_listCtrl.RecalulateLayout();
    }

    /// <summary>
    /// Undoes any filter by activating every item.
    /// </summary>
    public void ShowAllItem()
    {
        for( int i=0; i<m_listCtrl.Count; ++i )
        {
            m_listCtrl.GetInfo(i).SetActive( true );
        }
        m_listCtrl.Reposition();
    }

    /// <summary>
    /// Hides items for which the upgrade panel's IsSelectedMemoryCardA returns true, as well as
    /// both equipped cards, and shows the rest.
    /// </summary>
    public void ShowUpgradeItem()
    {
        MemoryCardPanelMemoryCard item = null;
        for( int i=0; i<m_listCtrl.Count; ++i )
        {
            item = m_listCtrl.GetInfo(i).GetComponent<MemoryCardPanelMemoryCard>();
            if( m_memoryCardPanel.m_upgradePanel.IsSelectedMemoryCardA( item.m_cardInfo.lID ) == true )
            {
                // 내가 선택한 녀석.
                item.gameObject.SetActive( false );
            }
            else if( GlobalObj.myInfo.lMyMemoryCardID == item.m_cardInfo.lID )
            {
                // 장착 중인 녀석은 안보여준다.
                item.gameObject.SetActive( false );
            }
            else if( GlobalObj.myInfo.lPartnerMemoryCardID == item.m_cardInfo.lID )
            {
                // 파트너 장착 녀석은 안보여준다.
                item.gameObject.SetActive( false );
            }
            else
            {
                item.gameObject.SetActive( true );
            }
        }
        m_listCtrl.Reposition();
    }

    /// <summary>
    /// For choosing materials, hides the compose panel's target and filled slots via
    /// IsSelectedMemoryCard, plus both equipped cards. Cards in emptied slots show again because
    /// that check skips inactive slots.
    /// </summary>
    public void ShowUpgradeExpItem()
    {
        MemoryCardPanelMemoryCard item = null;
        for( int i=0; i<m_listCtrl.Count; ++i )
        {
            item = m_listCtrl.GetInfo(i).GetComponent<MemoryCardPanelMemoryCard>();
            if( m_memoryCardPanel.m_composePanel.IsSelectedMemoryCard( item.m_cardInfo.lID ) == true )
            {
                // 내가 선택한 녀석.
                item.gameObject.SetActive( false );
            }
            else if( GlobalObj.myInfo.lMyMemoryCardID == item.m_cardInfo.lID )
            {
                // 장착 중인 녀석은 안보여준다.
                item.gameObject.SetActive( false );
            }
            else if( GlobalObj.myInfo.lPartnerMemoryCardID == item.m_cardInfo.lID )
            {
                // 파트너 장착 녀석은 안보여준다.
                item.gameObject.SetActive( false );
            }
            else
            {
                item.gameObject.SetActive( true );
            }
        }
        m_listCtrl.Reposition();
    }

    /// <summary>
    /// Filters against the card that SetMemoryCardA stored in GlobalObj.uiShareInfo, which must be
    /// set before this runs. An item shows only if it is neither that card nor an equipped one, has
    /// reached its script max level, and has the same grade as the stored card. For example, a
    /// level-10 card with m_nMaxLevel 10 and a matching grade shows.
    /// </summary>
    public void ShowCombineItem()
    {
        MemoryCardPanelMemoryCard item = null;
        for( int i=0; i<m_listCtrl.Count; ++i )
        {
            item = m_listCtrl.GetInfo(i).GetComponent<MemoryCardPanelMemoryCard>();
            if( GlobalObj.uiShareInfo.m_upgradeMemoryCardInfo.lID == item.m_cardInfo.lID )
            {
                // 내가 선택한 녀석.
                item.gameObject.SetActive( false );
            }
            else if( GlobalObj.myInfo.lMyMemoryCardID == item.m_cardInfo.lID )
            {
                // 장착 중인 녀석은 안보여준다.
                item.gameObject.SetActive( false );
            }
            else if( GlobalObj.myInfo.lPartnerMemoryCardID == item.m_cardInfo.lID )
            {
                // 파트너 장착 녀석은 안보여준다.
                item.gameObject.SetActive( false );
            }
            else if( item.m_cardInfo.nLevel < item.m_scriptCardInfo.m_nMaxLevel )
            {
                item.gameObject.SetActive( false );
            }
            else
            {
                ScriptMemoryCardInfo scriptUpgradeInfo = GlobalObj.scriptMng.GetMemoryCardInfo( GlobalObj.uiShareInfo.m_upgradeMemoryCardInfo.nType );
                ScriptMemoryCardInfo scriptMergeInfo   = GlobalObj.scriptMng.GetMemoryCardInfo( item.m_cardInfo.nType );

                // Missing script data for either card hides the item instead of comparing grades.
                if( scriptUpgradeInfo == null || scriptMergeInfo == null )
                {
                    // 정보가 없으면 보이지 않는다.
                    item.gameObject.SetActive( false );
                }
                else
                {
                    if( scriptUpgradeInfo.m_nGrade != scriptMergeInfo.m_nGrade )
                    {
                        // 등급이 다른 카드 > 보이지 않는다.
                        item.gameObject.SetActive( false );
                    }
                    else
                    {
                        item.gameObject.SetActive( true );
                    }
                }
            }
        }
        m_listCtrl.Reposition();
    }
}
