/*
 * One attribute row: a name label, a whole-number value label and a fill gauge. Init resets value
 * and gauge to zero; SetValue sets the gauge to value over a maximum, 100 when none is given.
 */
using UnityEngine;

public class MemoryCardInfoPanelAttrItem : MonoBehaviour {
	public									UILabel										m_nameLbl	;				// 이름
	public									UILabel										m_valueLbl	;				// 값 라벨
	public									UISprite									m_gageSpr	;				// 게이지 스프라이트

	//------------------------------------------------------
	public void		Init( string name )
	{
		m_nameLbl.text		= name;
		m_valueLbl.text		= "0";
		m_gageSpr.fillAmount	= 0;
	}

	//------------------------------------------------------
	public void		SetValue( float _value )
	{
		m_valueLbl.text		= _value.ToString("#0");
		m_gageSpr.fillAmount	= _value / 100;
		// MemoryCard의 Attr 최대치는 100(UI상으로)임.
	}

	public void		SetValue( float _value, float _max )
	{
		m_valueLbl.text		= _value.ToString("#0");
		m_gageSpr.fillAmount	= _value / _max;
	}
}
