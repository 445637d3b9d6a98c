using UnityEngine;

/// <summary>
/// ResultPanelReadyBtn.cs
/// 리절트 날아 온 후 준비 버튼 제어
/// </summary>

public class ResultPanelReadyBtn : MonoBehaviour {
	
	/// <summary>
	/// On an NGUI click, sends the UI to the home state.
	/// </summary>
	private void OnClick()
	{
		GlobalObj.panelMng.SetNextState( CommonDef.EUIState.eUIS_Home );
	}
}
