/*
 * Pauses the game on click: it sets GameManager's pause flag, pauses the camera's audio and swaps
 * the game state panel for the pause panel.
 */
using UnityEngine;

public class GameStatePanelPauseBtn : MonoBehaviour
{
	void OnClick()
	{
		GameManager.SetPause(true);
		GameManager.m_oCameraManager.audio.Pause();
		GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_Pause);
		GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_GameState);
	}
}
