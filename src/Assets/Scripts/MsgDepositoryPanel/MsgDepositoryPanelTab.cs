/*
 * A message tab button that holds its category, label and click callback. Init sets these and, if
 * a NoticeMsgCnt is on the same object, points that badge at the matching category. The static
 * GetTabType sends MT_SEND_POINT to Friend and every other memo type to Etc.
 */
using UnityEngine;

public delegate void MsgDepositoryPanelTab_OnClickTabBtn(MsgDepositoryPanelTab tab);

public class MsgDepositoryPanelTab : MonoBehaviour
{
	public void Init(EType type, string name, MsgDepositoryPanelTab_OnClickTabBtn function)
	{
		m_eType = type;
		m_OnClickTabBtn = function;
		m_nameLbl.text = name;
		// Without a NoticeMsgCnt component, no badge is configured.
		if (null != gameObject.GetComponent<NoticeMsgCnt>())
		{
			if(EType.eT_Etc == type)
			{
				gameObject.GetComponent<NoticeMsgCnt>().m_eType = NoticeMsgCnt.EType.eT_Etc;
			}
			else if(EType.eT_Friend == type)
			{
				gameObject.GetComponent<NoticeMsgCnt>().m_eType = NoticeMsgCnt.EType.eT_Friend;
			}
		}
	}

	public void OnToggle()
	{
		// Plays the tween forward or backward to match the toggle's current state.
		GetComponent<UIPlayTween>().Play(GetComponent<UIToggle>().value);
	}

	public EType GetTabType()
	{
		return m_eType;
	}

	void OnClick()
	{
		// Init must run before the first click, since the callback is only set there.
		m_OnClickTabBtn(this);
	}

	public UILabel m_nameLbl;

	MsgDepositoryPanelTab_OnClickTabBtn m_OnClickTabBtn;
	
	EType m_eType;
	public enum EType
	{
		eT_Etc			= 0,
	    eT_Friend		= 1,
	}

	public static EType GetTabType(CommonDef.MEMO_TYPE memoType)
	{
		switch (memoType)
		{
			case CommonDef.MEMO_TYPE.MT_SEND_POINT: return EType.eT_Friend;
			default: return EType.eT_Etc;
		}
	}

}
