/*
 * Shows one mission tab. Init copies a mission's name and background sprite onto the UI. A locked
 * tab shows its lock sprite and has its collider disabled, so it gets no clicks. Clicks go back to
 * the callback passed to Init.
 */
using UnityEngine;

public class MissionPanelMissionTab : MonoBehaviour {
	public UILabel m_nameLbl = null;
	public UISprite m_backSpr = null;
	public UISprite m_lockSpr = null;
	public ScriptMissionInfo m_missionInfo = new ScriptMissionInfo();

	private bool m_bLock = false;
	private MissionPanelTabList_OnClickTabBtn m_OnClickTabBtn = null;

	public void Init(ScriptMissionInfo info, bool bLock, MissionPanelTabList_OnClickTabBtn function)
	{
		m_missionInfo = info;
		m_OnClickTabBtn = function;

		m_nameLbl.text = info.m_sName;
		m_backSpr.spriteName = info.m_sSprName;
		m_bLock = bLock;
		m_lockSpr.gameObject.SetActive(m_bLock);
		if(m_bLock)
		{
			gameObject.GetComponent<BoxCollider>().enabled = false;
		}
	}
	
	public void OnToggle()
	{
		GetComponent<UIPlayTween>().Play(GetComponent<UIToggle>().value);
	}

	void OnClick()
	{
		m_OnClickTabBtn(this);
	}
}
