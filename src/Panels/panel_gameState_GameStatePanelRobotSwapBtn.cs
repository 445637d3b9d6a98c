/*
 * HUD button that shows the second robot slot and, when clicked outside pause and eventing, asks
 * the player object to swap robots.
 */
using UnityEngine;
using ClientCommon;

public class GameStatePanelRobotSwapBtn : MonoBehaviour
{
	public UISprite m_robotSpr;

	public void Init()
	{
		GlobalObj.hud.robotSwapBtn = this;
		SetRobotType(GlobalObj.gameStartInfo.nRobotSlot[1]);
	}

	// Use this for initialization
	void Awake()
	{
		GlobalObj.hud.robotSwapBtn = this;
	}

	void OnClick()
	{
		if (GameManager.IsPause())
			return;

		if (GameManager.IsMode(PlayerMode.EVENTING))
			return;

		// With DontRequireReceiver, nothing happens if no component on the player has a SwapKey
		// method.
		GameManager.m_oPlayer.SendMessage("SwapKey", SendMessageOptions.DontRequireReceiver);
	}

	public void SetRobotType(int type)
	{
		// The # format writes nothing for 0, so type 2 gives InGame32 and type 0 gives InGame3.
		m_robotSpr.spriteName = "InGame3" + type.ToString("#");
	}
}
