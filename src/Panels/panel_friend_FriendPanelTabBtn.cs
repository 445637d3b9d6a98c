/*
 * Friend panel tab button that forwards clicks to a handler set by its owner and plays its tween
 * when its toggle changes.
 */
using UnityEngine;
using ClientCommon;

public delegate void delegate_OnClickTabBtn(GameObject clicked);
public class FriendPanelTabBtn : MonoBehaviour
{
	public CommonDef.EFriendType m_eTabBtnType;
	public UILabel m_nameLbl;
	static Vector3 NormalPos = new Vector3(0, -3, 0);
	static Vector3 PressedPos = new Vector3(0, 0, 0);
	static Vector3 KakaoPos = new Vector3(11, 0, 0);

	delegate_OnClickTabBtn m_eventOnClick;
	
	public void SetEventOnClick( delegate_OnClickTabBtn function )
	{
		m_eventOnClick = function;
	}

	void OnClick()
	{
		// SetEventOnClick must have been called before the first click, because the delegate is
		// invoked without a null check.
		m_eventOnClick(gameObject);
		Click();
	}

	void Click()
	{
	}
	public void OnToggle()
	{
		// The toggle's value chooses the tween direction: forward when the tab turns on, reverse
		// when it turns off.
		gameObject.GetComponent<UIPlayTween>().Play(gameObject.GetComponent<UIToggle>().value);
	}
}
