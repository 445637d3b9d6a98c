/*
 * Counts down to the next energy recharge and shows the energy count, with one icon per point.
 * Start registers UpdateUserInfo and draws once, then Update runs the timer each frame while the
 * count is below 5.
 */
using System;

public class StatePanelECanLbl : UnityEngine.MonoBehaviour
{
	public UILabel m_timeLbl = null;

	public UnityEngine.GameObject[] m_ECanObj = null;

	private DateTime m_localDateTime;

	private TimeSpan m_timeSpan;

	private static UnityEngine.Color cntColor = new UnityEngine.Color(255, 255, 0, 255);
	private static UnityEngine.Color timeColor = new UnityEngine.Color(255, 255, 255, 255);

	private bool m_bChargeCoin = false;

	// Use this for initialization
	void Start ()
	{
		GlobalObj.myInfo.AddNotifyObj(this.UpdateUserInfo);

		this.UpdateUserInfo(GlobalObj.myInfo);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(false == GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_Completed))
		{
			return;
		}

		if(5 <= GlobalObj.myInfo.nECan)
		{
			return;
		}

		// The next recharge is due 600 seconds after the last refresh; once due, the count is
		// shown and one charge request is sent, and m_bChargeCoin blocks repeats until the timer
		// runs again.
		this.m_localDateTime = GlobalObj.myInfo.dtCoinLastRefreshTime.AddSeconds(600.0);
		if(0 > this.m_localDateTime.CompareTo(GlobalObj.GetLocalTime()))
		{
			if(false == this.m_bChargeCoin)
			{
				this.m_timeLbl.color = cntColor;
				this.m_timeLbl.text = GlobalObj.myInfo.nECan.ToString("#0");
				this.m_bChargeCoin = true;

				GlobalObj.networkBridge.send_CG_CHARGE_COIN();
			}
		}
		else
		{
			this.m_bChargeCoin = false;

			this.m_timeSpan = this.m_localDateTime.Subtract(GlobalObj.GetLocalTime());

			// Shows minutes and seconds only, e.g. 150 seconds left shows 02:30.
			this.m_timeLbl.text = this.m_timeSpan.Minutes.ToString("#00:") + this.m_timeSpan.Seconds.ToString("#00");
			this.m_timeLbl.color = timeColor;		
		}
	}

	private void UpdateUserInfo(UserInfo info)
	{
		this.m_timeLbl.color = cntColor;
		this.m_timeLbl.text = info.nECan.ToString("#0");

		for(int i=0; i<this.m_ECanObj.Length; i++)
		{
			// Icon i is on when i is below the count, so a count of 3 lights icons 0 to 2.
			if(i < info.nECan)
			{
				this.m_ECanObj[i].SetActive(true);
			}
			else
			{
				this.m_ECanObj[i].SetActive(false);
			}
		}
	}
}
