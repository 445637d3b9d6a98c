/*
 * @file RobotShopPanelBtn.cs
 * @brief 로봇상점에서 좌우 화살표 키 제어
 */
using UnityEngine;

public class RobotShopPanelBtn : MonoBehaviour
{
	public enum EButtonType
	{
		eBT_None,
		eBT_Left,
		eBT_Right,
		eBT_Drag,
	};
	
	public RobotShopPanelRobotList m_robotList;	
	public EButtonType		m_eBtnType = EButtonType.eBT_Left;
	
	XF_IInputDevice				m_inputDevice = new XF_InputMouse();
	Vector3						m_press = Vector3.zero;
	Vector3						m_release = Vector3.zero;
	float						m_pressTime;
	
	void Move()
	{
		if( m_eBtnType == EButtonType.eBT_Left )
		{
			m_robotList.MoveLeft();
		}
		else if( m_eBtnType == EButtonType.eBT_Right )
		{
			m_robotList.MoveRight();
		}		
	}
	
	void OnPress( bool isPressed )
	{
		// Only drag buttons handle press and release. Left and right buttons move through OnClick,
		// and for drag buttons Move does nothing.
		if( m_eBtnType != EButtonType.eBT_Drag )
			return;
		
		if( isPressed )
		{
			m_press = m_inputDevice.GetPos();
			m_pressTime = Time.time;
		}
		else
		{
			// A release within 0.3 s of the press counts as a swipe. If the release x is greater
			// than the press x, the list moves left; if it is smaller, the list moves right; if
			// they are equal, nothing happens.
			if( (Time.time - m_pressTime) <= 0.3f )
			{
				if( m_press.x < m_inputDevice.GetPos().x )
				{
					m_robotList.MoveLeft();
				}
				else if( m_press.x > m_inputDevice.GetPos().x )
				{
					m_robotList.MoveRight();
				}
			}
		}
	}
	
	void OnClick()
	{
		Move();
	}
}
