/*
 * @file RobotShopPanelCnt.cs
 * @brief 로봇상점에서 로봇리스트 개수를 출력하고 제어
 */
using UnityEngine;

/// <summary>
/// Holds the label for the robot count.
/// </summary>
public class RobotShopPanelCnt : MonoBehaviour
{
	public UILabel				m_valueLbl;	//로봇 개수 출력

	void Awake()
	{

	}

	void UpdateRobotList()
	{
		m_valueLbl.text = " ";
	}	
}
