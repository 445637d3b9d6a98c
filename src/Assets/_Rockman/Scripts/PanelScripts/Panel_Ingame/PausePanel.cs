/*
 * Pause menu buttons. Continue unpauses and swaps the pause panel for the game state panel. Exit
 * calls SetPlayData(false) and hides both panels. Both play the camera manager's audio source.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour {
	
	//--------------------------------------------
	//
	//--------------------------------------------
	void OnClick_Continue() {
		
		GameManager.SetPause(false);					//sys에는 false로 넣어주기(되살아나는..)(연출중에는 리턴된다. 따라서 강제로..)
		GameManager.m_oCameraManager.audio.Play();
		GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Pause);
		GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_GameState);
	}

	//--------------------------------------------
	//
	//--------------------------------------------
	void OnClick_Exit() {
		GameManager.SetPlayData(false);
		GameManager.m_oCameraManager.audio.Play();
		GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Pause);
		GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_GameState);
	}
}
