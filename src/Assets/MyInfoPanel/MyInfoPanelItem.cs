/*
 * One info row with a name label, a value label and an optional icon. Init sets the fixed parts
 * once, and SetValue replaces only the value text.
 */
using UnityEngine;

public class MyInfoPanelItem : MonoBehaviour
{
	public void Init(string name, string iconName)
	{
		m_nameLbl.text = name;

		if (null != iconName)
		{
			m_iconSpr.gameObject.SetActive(true);
			m_iconSpr.spriteName = iconName;
			// With an icon, the value label is placed at x=230. Without one, the label keeps the
			// position the prefab gave it.
			m_valueLbl.transform.localPosition = new Vector3(230f, 0f, 0f);
		}
		else
		{
			m_iconSpr.gameObject.SetActive(false);
		}
	}

	public void SetValue(string value)
	{
		m_valueLbl.text = value;
	}

	[SerializeField] UILabel	m_nameLbl;
	[SerializeField] UILabel	m_valueLbl;
	[SerializeField] UISprite	m_iconSpr;

}
