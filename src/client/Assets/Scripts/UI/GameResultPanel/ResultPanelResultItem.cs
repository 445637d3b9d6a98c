using UnityEngine;

/// <summary>
/// ResultPanelResultItem.cs
/// 임무 리절트 - 리절트 리스트 아이템 컨트롤 스크립트
/// </summary>

public class ResultPanelResultItem : MonoBehaviour {

	public UILabel		m_nameLbl;
	public UILabel		m_valueLbl;
	
	/*
	***********************************************************
	 * @brief   이름과 값 출력
	 * @history 	
	***********************************************************/
	public void Init( Color color, string name, string _value )
	{
		// Sets both labels. An empty value leaves the row showing only its name.
		m_nameLbl.text = name;
		m_valueLbl.text = _value;
	}
	
	/*
	***********************************************************
	 * @brief   값만 설정 (시간이 오래걸릴 경우 사용)
	 * @history 	
	***********************************************************/
	public void SetValue( string _value )
	{
		// Changes only the value label, so the count animation can call it every frame and keep
		// the name.
		m_valueLbl.text = _value;
	}
}
