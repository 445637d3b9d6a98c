/*
 * Shows the unlock conditions of one locked robot: up to three memory card icons, an LCell price,
 * a release button and a buy button. The robot's data arrives through EVENT_SET_ROBOTSCRIPTINFO,
 * subscribed in Awake, and OnSetRobotScriptInfo and OnEnable refresh the price, the release
 * button's collider and the card icons from it. The buy path asks for a yes/no confirmation before
 * sending the purchase. The release path sends at once when every required card is held. Both
 * paths, like the close button, hide the panel by firing EVENT_SHOW_LOCKPANEL with false.
 */
using UnityEngine;

public class RobotShopPanelLockPanel : MonoBehaviour {

	#region Attribute
	[SerializeField] private GameObject		m_memoryCardPfbObj;

	[SerializeField] private UILabel		m_priceLbl;	
	[SerializeField] private GameObject		m_releaseBtnObj;


	private ScriptRobotInfo m_scriptRobotInfo;



	private int m_nMemoryCardCnt = 0;
	/// <summary>
	/// Three slots are filled in Start, and DisplayCondition never shows more than these three,
	/// whatever the robot lists.
	/// </summary>
	private MemoryCardPanelMemoryCard[] m_memoryCard = new MemoryCardPanelMemoryCard[3];
	#endregion

	#region Unity_Function
	void Awake()
	{
		SwEventManager.instance.AddListener( "EVENT_SET_ROBOTSCRIPTINFO", OnSetRobotScriptInfo );
	}

	// Use this for initialization
	void Start () {
		GameObject copy = null;
		// Each slot copies the memory card prefab at x -115, 0 and 115 in one row. Removing the
		// collider, drag-scroll and toggle components leaves the icons display-only, so they
		// cannot be clicked or dragged.
		copy = (GameObject)Instantiate(m_memoryCardPfbObj) as GameObject;
		copy.transform.parent = gameObject.transform;
		copy.transform.localPosition = new Vector3( -115  , -10 , 0);
		copy.transform.localEulerAngles = Vector3.zero;
		copy.transform.localScale = Vector3.one;

		Destroy( copy.GetComponent<BoxCollider>());
		Destroy( copy.GetComponent<UIDragScrollView>());
		Destroy( copy.GetComponent<UIToggle>());

		m_memoryCard[0] = copy.GetComponent<MemoryCardPanelMemoryCard>();
		m_memoryCard[0].m_eStyle = MemoryCardPanelMemoryCard.EStyle.eS_InvenDisplay;

		copy = (GameObject)Instantiate( m_memoryCardPfbObj ) as GameObject;
		copy.transform.parent = gameObject.transform;
		copy.transform.localPosition = new Vector3(0, -10, 0);
		copy.transform.localEulerAngles = Vector3.zero;
		copy.transform.localScale = Vector3.one;

		Destroy( copy.GetComponent<BoxCollider>());
		Destroy( copy.GetComponent<UIDragScrollView>());
		Destroy( copy.GetComponent<UIToggle>());

		m_memoryCard[1] = copy.GetComponent<MemoryCardPanelMemoryCard>();
		m_memoryCard[1].m_eStyle = MemoryCardPanelMemoryCard.EStyle.eS_InvenDisplay;

		copy = (GameObject)Instantiate( m_memoryCardPfbObj ) as GameObject;
		copy.transform.parent = gameObject.transform;
		copy.transform.localPosition = new Vector3( 115, -10, 0);
		copy.transform.localEulerAngles = Vector3.zero;
		copy.transform.localScale = Vector3.one;

		Destroy( copy.GetComponent<BoxCollider>());
		Destroy( copy.GetComponent<UIDragScrollView>());
		Destroy( copy.GetComponent<UIToggle>());

		m_memoryCard[2] = copy.GetComponent<MemoryCardPanelMemoryCard>();
		m_memoryCard[2].m_eStyle = MemoryCardPanelMemoryCard.EStyle.eS_InvenDisplay;


		// Start runs once with whatever info is held. It then disables the release collider and
		// clears the price until OnSetRobotScriptInfo or OnEnable fills them from robot data.
		DisplayCondition();

		m_releaseBtnObj.GetComponent<BoxCollider>().enabled = false;
		m_priceLbl.text = string.Empty;
	}
	
	void OnEnable()
	{
		// 타이틀 씬에서 초기화가 되기도 전에 메모리 카드 리스트를 참조하여 오류.
		if( m_scriptRobotInfo != null )
		{
			m_priceLbl.text = m_scriptRobotInfo.m_nPriceLCell.ToString("#0");
			m_releaseBtnObj.GetComponent<BoxCollider>().enabled = IsCompleted();
			DisplayCondition();
		}
	}

	#endregion

	// 메모리 카드들 출력
	private void DisplayCondition()
	{
		// Counts the non-zero card types and shows that many slots from the front, reading types
		// by slot index. Example: types {5, 7, 0} give a count of 2, so slots 0 and 1 show cards 5
		// and 7 and slot 2 is hidden. With no robot info, all three slots are hidden.
		m_nMemoryCardCnt = 0;
		
		if( m_scriptRobotInfo != null )
		{
			foreach( int nType in m_scriptRobotInfo.m_nLockMemoryCardType )
			{
				if( nType != 0 )
					++m_nMemoryCardCnt;
			}
		}
		
		for( int idx = 0;  idx < m_memoryCard.Length ; ++idx )
		{
			if( idx <  m_nMemoryCardCnt )
			{
				m_memoryCard[idx].gameObject.SetActive( true );
				m_memoryCard[idx].Init( m_scriptRobotInfo.m_nLockMemoryCardType[idx] );
				// The icon's enabled colour follows whether memoryCardList.Has(type, 1) succeeds
				// for that card.
				m_memoryCard[idx].SetEnableColor( GlobalObj.memoryCardList.Has(m_scriptRobotInfo.m_nLockMemoryCardType[idx] , 1) );
			}
			else
			{
				m_memoryCard[idx].gameObject.SetActive( false );
			}
		}
	}

	// 로봇 정보를 셋팅
	private void OnSetRobotScriptInfo( object obj )
	{
		m_scriptRobotInfo = (ScriptRobotInfo)obj;
		if( m_scriptRobotInfo != null )
		{
			m_priceLbl.text = m_scriptRobotInfo.m_nPriceLCell.ToString("#0");
			m_releaseBtnObj.GetComponent<BoxCollider>().enabled = IsCompleted();
			DisplayCondition();
		}
		
	}
	
	// 로봇구매 버튼
	private void OnClick_BuyBtn()
	{
		// The confirmation dialog opens only when CheckPrice accepts the LCell price, and its Yes
		// answer is routed to OnYes.
		if( GlobalObj.CheckPrice( CommonDef.EPriceType.ePT_LCell , m_scriptRobotInfo.m_nPriceLCell ) )
		{
			string buyMsg = GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_BUY_ROBOT");
			GlobalObj.infoDlgMng.ShowDialog( string.Format(buyMsg, m_scriptRobotInfo.m_sName), InfoDlgPanel.EBtnStyle.eST_YesNo, null, OnYes );
		}
	}

	private void OnYes()
	{
		// Sends the purchase with 1 as the first argument, against 0 in the release path.
		GlobalObj.networkBridge.send_CG_BUY_ROBOT(1 ,m_scriptRobotInfo.m_nType);
		SwEventManager.instance.FireEvent(false,"EVENT_SHOW_LOCKPANEL", false ); // 락 패널 닫기
	}

	private bool IsCompleted()
	{
		// Checks every listed type, zero entries included, and an empty list yields true. The
		// result decides whether the release button's collider is enabled.
		foreach( int type in  m_scriptRobotInfo.m_nLockMemoryCardType)
		{
			if( !GlobalObj.memoryCardList.Has(type , 1) )
				return false;
		}

		return true;
	}

	// 해금에 필요한 메모리 카드 구매 버튼
	private void OnClick_ReleaseBtn()
	{
		// Repeats the card check from IsCompleted, so a click with a card missing sends nothing
		// and leaves the panel open.
		foreach( int type in  m_scriptRobotInfo.m_nLockMemoryCardType)
		{
			if( !GlobalObj.memoryCardList.Has(type , 1) )
				return;
		}

		GlobalObj.networkBridge.send_CG_BUY_ROBOT(0 , m_scriptRobotInfo.m_nType );
		SwEventManager.instance.FireEvent( false, "EVENT_SHOW_LOCKPANEL", false ); // 락 패널 닫기
	}

	private void OnClick_CloseBtn()
	{
		SwEventManager.instance.FireEvent( false, "EVENT_SHOW_LOCKPANEL", false ); // 락 패널 닫기
	}

}
