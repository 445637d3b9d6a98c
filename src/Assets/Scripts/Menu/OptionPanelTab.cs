/*
 * Tab button that shows a label and invokes the callback passed to Init when clicked.
 */
using UnityEngine;

public class OptionPanelTab : MonoBehaviour {

	public UILabel m_nameLbl;

    private OptionPanelTab_OnClickTabBtn m_OnClickTabBtn;
	public void Init(string name, OptionPanelTab_OnClickTabBtn function)
	{
		m_nameLbl.text = name;
        m_OnClickTabBtn = function;
	}

	void OnClick()
	{
        m_OnClickTabBtn();
	}
}
