/*
 * HUD stopwatch that, while started, adds frame time in each Update and shows the total as minutes
 * and seconds.
 */
using UnityEngine;

public class GameStatePanelTimeLbl : MonoBehaviour
{
	public UILabel m_timeLbl;

	float m_fSecond;

	bool m_bStart;
	
	void Awake()
	{
		GlobalObj.hud.timeLbl = this;
	}

	// Use this for initialization
	void Start()
    {
	}
	
	// Update is called once per frame
	void Update()
    {
		if (m_bStart)
		{
			m_fSecond += Time.deltaTime;
			// For example, 125 seconds shows as 2' 05", with the seconds padded to two digits.
			m_timeLbl.text = ((int)m_fSecond / 60).ToString("#0") + "' " + ((int)m_fSecond % 60).ToString("0#") + "\"";
		}
	}

	public void Init()
	{
		ResetTime();
		StartTime();
	}

	public void ResetTime()
	{
		m_bStart = false;
		m_fSecond = 0.0f;
	}

	public void StartTime()
	{
		m_bStart = true;
	}

	public void StopTime()
	{
		m_bStart = false;
	}

	public void SetTime( int second )
	{
		m_fSecond = second;
	}

	public void SetTime(int minute, int second)
	{
		// SetTime neither starts nor stops the clock; StartTime and StopTime control that
		// separately.
		m_fSecond = minute*60 + second;
	}

	public float GetTime()
	{
		return m_fSecond;
	}
}
