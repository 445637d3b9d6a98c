/*
 * A badge that shows itself with a number or an exclamation mark, and hides itself otherwise.
 */
using UnityEngine;

public class NoticeCountLbl : MonoBehaviour
{
	[SerializeField] UILabel m_countLbl;
	[SerializeField] UISprite m_backSpr;


	public void SetValue(int _value)
	{		
		// Zero or negative hides the badge. For example, 3 shows as "3".
		if (0 < _value)
		{
			this.gameObject.SetActive(true);
			m_countLbl.text = _value.ToString("#0");
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}

	public void SetNotification(bool state)
	{
		if(state)
		{
			this.gameObject.SetActive(true);			
			m_countLbl.text = "!";
		}
		else
		{
			this.gameObject.SetActive(false);
		}
	}

	private float m_fFlickerTime;
}
