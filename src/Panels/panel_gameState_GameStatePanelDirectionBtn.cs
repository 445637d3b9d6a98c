/*
 * Turns presses on an on-screen button into key states in GlobalObj.hud. Each instance has one
 * eDirection; OnPress maps it to an EHudKey, calling SetKeyDown on press and SetKeyUp on release,
 * and ignores input while the game is paused or in EVENTING mode. The Action and ActionToggle
 * buttons register themselves with the HUD in Awake so it can switch which one is visible. Both of
 * them drive the same click key.
 */
using UnityEngine;

public class GameStatePanelDirectionBtn : MonoBehaviour
{
	public enum eDirection
	{
		eD_Left          = 1,
		eD_Right         = 2,
		eD_Jump          = 3,
		eD_Action        = 4,
		eD_ActionToggle  = 5,
	};

	public eDirection m_eDirection;

	bool m_bJump;
	bool m_bAttack;

	// Use this for initialization
	void Awake()
	{
		//이벤트는 방향키로 적용되지 않는다.
		if (m_eDirection == eDirection.eD_Left)
		{
		}
		else if (m_eDirection == eDirection.eD_Right)
		{
		}
		else if (m_eDirection == eDirection.eD_Jump)
		{
			m_bJump = false;
		}
		else if (m_eDirection == eDirection.eD_Action)
		{
			// HUD.Init and ShowActionNormalBtn reach the action buttons only through these
			// references, so this assignment must happen before HUD.Init runs.
			GlobalObj.hud.actionNormalBtn = this;
		}
		else if (m_eDirection == eDirection.eD_ActionToggle)
		{
			GlobalObj.hud.actionToggleBtn = this;
		}
	}
	
	public void Init()
	{
		m_bJump = false;
		m_bAttack = false;
	}


	void OnClick()
	{
		//이벤트는 방향키로 적용되지 않는다.
		if (m_eDirection == eDirection.eD_Left)
		{
		}
		else if (m_eDirection == eDirection.eD_Right)
		{
		}
		else if (m_eDirection == eDirection.eD_Jump)
		{
			m_bJump = false;
		}
		else if (m_eDirection == eDirection.eD_Action)
		{
			m_bAttack = false;
		}
		else if (m_eDirection == eDirection.eD_ActionToggle)
		{
			m_bAttack = false;
		}
		
	}

	void OnPress(bool state)
    {
		// Presses and releases are both dropped during pause or eventing, so a button released in
		// that state leaves its key set until SetKeyUp or ResetKey is called.
		if (GameManager.IsPause())
			return;

		if (GameManager.IsMode(PlayerMode.EVENTING))
			return;

		//이벤트는 방향키로 적용되지 않는다.
		if (m_eDirection == eDirection.eD_Left)
		{
			if (state)
			{
				GlobalObj.hud.SetKeyDown(CommonDef.EHudKey.eHK_LeftArrow);
			}
			else
			{
				GlobalObj.hud.SetKeyUp(CommonDef.EHudKey.eHK_LeftArrow);
			}
			
		}
		else if (m_eDirection == eDirection.eD_Right)
		{
			if (state)
			{
				GlobalObj.hud.SetKeyDown(CommonDef.EHudKey.eHK_RightArrow);
			}
			else
			{
				GlobalObj.hud.SetKeyUp(CommonDef.EHudKey.eHK_RightArrow);
			}
			
		}
		else if (m_eDirection == eDirection.eD_Jump)
		{
			if (state)
			{
				GlobalObj.hud.SetKeyDown(CommonDef.EHudKey.eHK_Jump);
			}
			else
			{
				GlobalObj.hud.SetKeyUp(CommonDef.EHudKey.eHK_Jump);
			}

		}
		else if (m_eDirection == eDirection.eD_Action)
		{
			if (state)
			{
				GlobalObj.hud.SetKeyDown(CommonDef.EHudKey.eHK_Click);
			}
			else
			{
				GlobalObj.hud.SetKeyUp(CommonDef.EHudKey.eHK_Click);
			}
		}
		else if (m_eDirection == eDirection.eD_ActionToggle)
		{
			// This branch shares eHK_Click with the normal action button, so releasing either
			// button clears the key for both.
			if (state)
			{
				GlobalObj.hud.SetKeyDown(CommonDef.EHudKey.eHK_Click);
			}
			else
			{
				GlobalObj.hud.SetKeyUp(CommonDef.EHudKey.eHK_Click);
			}
		}
	}
}
