/*
 * A checkbox whose checked state is whether m_foreSpr is active. Clicks toggle it, and Init clears
 * it.
 */
using UnityEngine;

public class NoticePanelTodayOffBtn : MonoBehaviour
{
	public GameObject m_foreSpr;

	void Awake()
	{
		Init();	
	}

	void OnClick()
	{
		m_foreSpr.SetActive(!m_foreSpr.activeSelf);
	}

	public void Init()
	{
		m_foreSpr.SetActive(false);
	}

	public bool IsChecked()
	{
		return m_foreSpr.activeSelf;
	}
}
