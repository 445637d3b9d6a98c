/*
 * Holds references to the game state widgets, which register themselves here from their own Awake
 * methods, and tracks held HUD keys as bit flags. Init resets the gauges, labels, timer and action
 * buttons, shows the normal action button and hides every mission message. Each referenced widget
 * must therefore have registered before Init runs. Buttons call SetKeyDown and SetKeyUp, and
 * GetKey reads the state back.
 */
using UnityEngine;
using ClientCommon;

public class HUD
{
	public GameStatePanelHPGage myHPGage;
	public GameStatePanelHPGage bossHPGage;
	public GameStatePanelScoreLbl scoreLbl;
	public GameStatePanelScoreLbl energyCanLbl;
	public GameStatePanelTimeLbl timeLbl;
	public GameStatePanelDirectionBtn actionNormalBtn;
	public GameStatePanelDirectionBtn actionToggleBtn;
	public MsgMissionResult msgMissionSuccess;
	public MsgMissionResult msgMissionFailure;
	public MsgMissionResult msgDanger;
	public MsgMissionResult msgStart;

    public HudPanelController   controller;

	public GameStatePanelHPGage robotSwapGage;
	public GameStatePanelHPGage robotPowGage;
	public GameStatePanelRobotSwapBtn robotSwapBtn;
	public GameStatePanelHPGage attrActionGage;

	private int m_nKeyFlags;

	void Awake()
	{
		GlobalObj.hud = this;
	}

	public void Init()
	{
		myHPGage.Init();
		bossHPGage.Init();
		scoreLbl.Init();
		energyCanLbl.Init();
		timeLbl.Init();

		actionNormalBtn.Init();
		actionToggleBtn.Init();
		ShowActionNormalBtn();

		controller.Init();

		InitMsg();
	}

	public void InitMsg()
	{
		msgMissionSuccess.gameObject.SetActive(false);
		msgMissionFailure.gameObject.SetActive(false);
		msgDanger.gameObject.SetActive(false);
		msgStart.gameObject.SetActive(false);
	}

	public void ShowActionNormalBtn()
	{
		actionNormalBtn.gameObject.SetActive(true);
		actionToggleBtn.gameObject.SetActive(false);
	}
	public void ShowActionToggleBtn()
	{
		actionNormalBtn.gameObject.SetActive(false);
		actionToggleBtn.gameObject.SetActive(true);
		// The toggle is switched off each time it is shown, so it always starts released.
		actionToggleBtn.gameObject.GetComponent<UIToggle>().value = false;
	}
	
	public void ShowMissionResult(bool state)
	{
		if (state)
		{
			msgMissionSuccess.gameObject.SetActive(true);
		}
		else
		{
			msgMissionFailure.gameObject.SetActive(true);
		}
	}

	public void ShowMsgDanger()
	{
		msgDanger.gameObject.SetActive(true);
	}

	public void ShowMsgStart()
	{
		msgStart.gameObject.SetActive(true);
	}

	public void SetKeyDown(CommonDef.EHudKey eKey)
	{
		// Keys combine by bitwise OR of their integer values, so several can be held at once; for
		// example, keys with values 1 and 4 held together give flags of 5.
		m_nKeyFlags |= (int)eKey;
	}
	
	public void SetKeyUp(CommonDef.EHudKey eKey)
	{
		// Clears only this key's bits and leaves other held keys set.
		m_nKeyFlags &= ~(int)eKey;
	}

	public bool GetKey(CommonDef.EHudKey eKey)
	{
		// Returns true when any bit of the key's value is set in the flags.
		if (0 == (m_nKeyFlags & (int)eKey))
		{
			return false;
		}

		return true;
	}
	
	public void ResetKey()
	{
		// Drops every held key at once, including keys whose release never arrived.
		m_nKeyFlags = 0;
	}

	public void FireSkill()
	{
	}
}
