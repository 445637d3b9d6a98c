/*
 * One broadcast log row holding its label text and optional broadcast info. Clicking a row with
 * info fires the detail event with its card type, while plain text rows do nothing.
 */
using UnityEngine;

public class BroadcastPanelLogItem : MonoBehaviour 
{
	[SerializeField]
	private UILabel m_logLbl;

	private BroadcastInfo m_info;

	public void SetText(string log)
	{
		m_logLbl.text = log;
	}

	public string GetText()
	{
		return m_logLbl.text;
	}

	public void SetInfo(BroadcastInfo info)
	{
		m_info = info;
	}

	public BroadcastInfo GetInfo()
	{
		return m_info;
	}

	public void OnClick()
	{
		if(m_info != null)
		{
			SwEventManager.instance.FireEvent(false, "EVENT_SHOW_BROADCAST_DETAIL", m_info.m_nMemoryCardType);
		}
	} 
}
