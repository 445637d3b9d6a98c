/*
 * Lays out the shop's robot cards as a wrapping carousel: one full-size centre card, a half-size
 * card on each side, and every other card shrunk and faded. Init creates nine cards, and FindRobot
 * picks the centre by robot type. UpdateState places or tweens all cards around that centre index.
 * Swipes arrive as EVENT_MOVE_ROBOTLIST, and MoveLeft or MoveRight step the centre with
 * wrap-around, re-lay out with animation and close the lock panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class RobotShopPanelRobotList : MonoBehaviour {
	
	//로봇 리스트 - 가운데 인덱스 0
	private static Vector3 CenterPos = new Vector3( 0, 5, -10 );
	/// <summary>
	/// Side cards tween from x ±100 out to x ±165; hidden cards collect at BackPos with BackScale.
	/// </summary>
	private static Vector3 RightPos = new Vector3( 165, -30, 0 );
	private static Vector3 RightStartPos = new Vector3( 100, -30, 0 );
	private static Vector3 LeftPos = new Vector3( -165, -30, 0 );
	private static Vector3 LeftStartPos = new Vector3( -100, -30, 0 );
	private static Vector3 BackPos = new Vector3( 0, -70, 5 );
	private static Vector3 CenterScale = new Vector3( 1, 1, 1);
	private static Vector3 SideScale = new Vector3( 0.5f, 0.5f, 1 );
	private static Vector3 BackScale = new Vector3( 0.01f, 0.01f, 1 );
	
	public GameObject								m_itemPfb;
	public RobotShopPanel							m_robotShopPanel;
	
	private List<GameObject>						m_listItems = new List<GameObject>();
	
	/// <summary>
	/// These are indices into m_listItems, with -1 meaning no card in that slot. The centre stays
	/// -1 after Init until FindRobot or a move sets it, and UpdateState does nothing while it is
	/// -1.
	/// </summary>
	public int m_nLeftIndex = -1;
	public int m_nCenterIndex = -1;
	public int m_nRightIndex = -1;
	
	
	void Awake() 
	{
		SwEventManager.instance.AddListener("EVENT_MOVE_ROBOTLIST", OnMoveRobotList);
	}

	public void Init()
	{
		GameObject copy = null;
		for( int i = 0; i < 9 ; i ++ )
		{
			copy = (GameObject)Instantiate(m_itemPfb);
			copy.GetComponent<RobotShopPanelRobot>().robotShopPanel = m_robotShopPanel;
			// The "0#" format pads to two digits, so type 1 uses Robot01 and type 9 Robot09. The
			// first three cards start at left, centre and right; the rest start at the back.
			copy.GetComponent<RobotShopPanelRobot>().Init( i+1, "Robot" + (i+1).ToString("0#") );
			
			if( i == 0 )
			{
				AddItem( copy, LeftPos, SideScale );
			}
			else if( i == 1 )
			{
				AddItem( copy, CenterPos, CenterScale );
			}
			else if( i == 2 )
			{
				AddItem( copy, RightPos, SideScale );
			}
			else 
			{
				AddItem( copy, BackPos, BackScale );
			}
		}
	}

	//-------------------------------------------------------------------------------------------
	// <Summary>
	// <Description> 그리드에 로봇 아이템 추가 
	//-------------------------------------------------------------------------------------------
	public void AddItem( GameObject itemObj, Vector3 pos, Vector3 scale )
	{
		itemObj.transform.parent = gameObject.transform;
		
		itemObj.transform.LookAt( gameObject.transform );
		itemObj.transform.localPosition = pos;
		itemObj.transform.localScale = scale;
		itemObj.transform.localRotation = new Quaternion(0,0,0,0);
		
		// List order is carousel order, and UpdateState works out neighbours and wrap-around from
		// these indices.
		m_listItems.Add( itemObj );
	}

	//-------------------------------------------------------------------------------------------
	// <Summary>
	// <Description> 로봇 타입에 맞는 로봇을 리스트에 검색하여 돌려줌
	//-------------------------------------------------------------------------------------------
	public bool FindRobot( int robotType )
	{
		for( int i = 0 ; i < m_listItems.Count ; i ++ )
		{
			// The first matching card becomes the centre. With no match, false is returned and the
			// centre is unchanged. No layout happens here, so UpdateState must follow.
			if( robotType == m_listItems[i].GetComponent<RobotShopPanelRobot>().GetRobotType() )
			{
				m_nCenterIndex = i;
				return true;
			}
		}
		return false;
	}

	public void UpdateState(bool animation )
	{
		if( m_nCenterIndex != -1 )
		{
			if( animation )
			{
				// The centre card tweens from where it stands to full size, fading in after 0.5
				// seconds, later than the sides' 0.3.
				m_listItems[m_nCenterIndex].GetComponent<TweenPosition>().from = m_listItems[ m_nCenterIndex].transform.localPosition;
				m_listItems[m_nCenterIndex].GetComponent<TweenPosition>().to = CenterPos;
				
				m_listItems[m_nCenterIndex].GetComponent<TweenScale>().from = m_listItems[m_nCenterIndex].transform.localScale;
				m_listItems[m_nCenterIndex].GetComponent<TweenScale>().to = CenterScale;
	
				m_listItems[m_nCenterIndex].GetComponent<TweenAlpha>().to = 1;
				m_listItems[m_nCenterIndex].GetComponent<TweenAlpha>().duration = 0.2f;
				m_listItems[m_nCenterIndex].GetComponent<TweenAlpha>().delay = 0.5f;

				m_listItems[m_nCenterIndex].GetComponent<UIPlayTween>().Play( true );
			}
			else
			{
				m_listItems[m_nCenterIndex].transform.localPosition = CenterPos;
				m_listItems[m_nCenterIndex].transform.localScale = CenterScale;
				m_listItems[m_nCenterIndex].GetComponent<UIPanel>().alpha = 1;
			}
			// Only the centre card keeps its collider. Both neighbour indices are cleared and
			// recomputed below.
			m_listItems[m_nCenterIndex].GetComponent<RobotShopPanelRobot>().SetCenter( true );
			m_nRightIndex = -1;
			m_nLeftIndex = -1;
		}
		else
		{
			return;
		}
		
		// The right neighbour is the next index, wrapping to 0 past the end unless the centre is
		// 0, which happens only with one card. With nine cards, centre 8 gives right 0.
		if( m_listItems.Count <= (m_nCenterIndex + 1) )
		{
			if( m_nCenterIndex != 0 )
				m_nRightIndex = 0;
		}
		else
		{
			m_nRightIndex = m_nCenterIndex + 1;
		}

		if( m_nRightIndex != -1 )
		{
			m_listItems[m_nRightIndex].GetComponent<RobotShopPanelRobot>().SetCenter( false );	

			if( animation )
			{
				m_listItems[m_nRightIndex].GetComponent<TweenPosition>().from = RightStartPos;
				m_listItems[m_nRightIndex].GetComponent<TweenPosition>().to = RightPos;
			
				m_listItems[m_nRightIndex].GetComponent<TweenScale>().from = m_listItems[m_nRightIndex].transform.localScale;
				m_listItems[m_nRightIndex].GetComponent<TweenScale>().to = SideScale;
	
				m_listItems[m_nRightIndex].GetComponent<TweenAlpha>().to = 1;
				m_listItems[m_nRightIndex].GetComponent<TweenAlpha>().duration = 0.2f;
				m_listItems[m_nRightIndex].GetComponent<TweenAlpha>().delay = 0.3f;			

				m_listItems[m_nRightIndex].GetComponent<UIPlayTween>().Play( true );
			}
			else
			{
				m_listItems[m_nRightIndex].transform.localPosition = RightPos;
				m_listItems[m_nRightIndex].transform.localScale = SideScale;
				m_listItems[m_nRightIndex].GetComponent<UIPanel>().alpha =1;
			}
		}

		// The left neighbour is the previous index. From centre 0 it wraps to the last card unless
		// that card is already centre or right, which happens with one or two cards. With nine
		// cards, centre 0 gives left 8 and centre 8 gives left 7.
		if( 0 > (m_nCenterIndex -1) )
		{
			if( m_nCenterIndex != m_listItems.Count - 1 && m_nRightIndex != m_listItems.Count -1 )
				m_nLeftIndex = m_listItems.Count - 1;
		}
		else
		{
			if( m_nRightIndex != m_nLeftIndex )
				m_nLeftIndex = m_nCenterIndex -1;
		}
		
		if( m_nLeftIndex != -1 )
		{
			m_listItems[m_nLeftIndex].GetComponent<RobotShopPanelRobot>().SetCenter( false );	
			if( animation )
			{
				m_listItems[m_nLeftIndex].GetComponent<TweenPosition>().from = LeftStartPos;
				m_listItems[m_nLeftIndex].GetComponent<TweenPosition>().to = LeftPos;
	
				m_listItems[m_nLeftIndex].GetComponent<TweenScale>().from = m_listItems[m_nLeftIndex].transform.localScale;
				m_listItems[m_nLeftIndex].GetComponent<TweenScale>().to = SideScale;
				
				m_listItems[m_nLeftIndex].GetComponent<TweenAlpha>().to = 1;
				m_listItems[m_nLeftIndex].GetComponent<TweenAlpha>().duration = 0.2f;
				m_listItems[m_nLeftIndex].GetComponent<TweenAlpha>().delay = 0.3f;
				
				m_listItems[m_nLeftIndex].GetComponent<UIPlayTween>().Play( true );
			}
			else
			{
				m_listItems[m_nLeftIndex].transform.localPosition = LeftPos;
				m_listItems[m_nLeftIndex].transform.localScale = SideScale;
				m_listItems[m_nLeftIndex].GetComponent<UIPanel>().alpha = 1;
			}
		}
		
		for( int i = 0 ; i < m_listItems.Count ; i ++ )
		{
			// Cards outside the three slots are hidden. Animated, they shrink in place and fade
			// out over 0.1 seconds; otherwise they snap to BackPos, fully transparent.
			if( i != m_nLeftIndex && i!= m_nCenterIndex && i != m_nRightIndex )
			{
				if( animation )
				{			
					m_listItems[i].GetComponent<TweenPosition>().from = m_listItems[i].transform.localPosition;
					m_listItems[i].GetComponent<TweenPosition>().to = m_listItems[i].transform.localPosition;
	
					m_listItems[i].GetComponent<TweenScale>().from = m_listItems[i].transform.localScale;
					m_listItems[i].GetComponent<TweenScale>().to = BackScale;
	
					m_listItems[i].GetComponent<TweenAlpha>().from = 1;
					m_listItems[i].GetComponent<TweenAlpha>().to = 0;
					m_listItems[i].GetComponent<TweenAlpha>().duration = 0.1f;
					m_listItems[i].GetComponent<TweenAlpha>().delay = 0f;
					m_listItems[i].GetComponent<UIPlayTween>().Play( true );
				}
				else
				{
					m_listItems[i].transform.localPosition = BackPos;
					m_listItems[i].transform.localScale = BackScale;
					m_listItems[i].GetComponent<UIPanel>().alpha = 0;
				}
			}
		}		
	}
	
	private void OnMoveRobotList( object obj )
	{
		// A left move puts the previous index at the centre, so a rightward swipe, which fires
		// eMove_Left, brings the previous robot to the middle.
		if( (int)obj == (int)EMove.eMove_Left )
		{
			MoveLeft();
		}
		else if( (int)obj == (int)EMove.eMove_Right )
		{
			MoveRight();
		}
	}

	public void MoveLeft()
	{
		--m_nCenterIndex;
		if( m_nCenterIndex < 0 )
		{
			m_nCenterIndex = m_listItems.Count -1;
		}
		UpdateState( true );
		SwEventManager.instance.FireEvent(false,"EVENT_SHOW_LOCKPANEL", false ); // 락 패널 닫기
	}

	public void MoveRight()
	{
		++m_nCenterIndex;
		if( m_listItems.Count <= m_nCenterIndex )
		{
			m_nCenterIndex = 0;
		}
		UpdateState( true );
		SwEventManager.instance.FireEvent(false,"EVENT_SHOW_LOCKPANEL", false ); // 락 패널 닫기
	}


	public bool CheckAbleToRelease()
	{
		// Stops at the first releasable card, so cards after it are not asked and keep their
		// earlier tween state.
		for( int i = 0 ; i < m_listItems.Count ; ++i )
		{
			if( m_listItems[i].GetComponent<RobotShopPanelRobot>().CheckAbleToRelease() )
			{
				return true;
			}
		}
		
		return false;
	}
}
