/*
 * Runs the failure tab of the mission result screen. Init builds a single coin row from the prefab
 * into the grid list. Result fills the headline from GlobalObj.gameEndInfo, hides the headline and
 * the row, starts the ShowResult reveal and sends the end info to the server. ShowResult shows the
 * headline, then the coin row with a count-up, and then fires the animation-end event. Awake must
 * bind the list before Init adds to it, and Init must run before Result because it creates
 * m_rcoin.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ResultPanelFailureTab.cs
/// 임무 리절트 실패 탭 컨트롤
/// </summary>

public class ResultPanelFailureTab : MonoBehaviour {

	public UILabel				m_resultLbl;
	public UIGrid				m_resultGrid;
	public GameObject			m_resultItemPfb;

	private static Color		failureColor = new Color(1,0,0,1);
	private ResultPanelResultItem m_rcoin;
	
	private XF_ListControl		m_listResult = new XF_ListControl();

	private void Awake()
	{
		// Binds the list control to the grid so that Init can add rows to it.
		m_listResult.Init( gameObject, m_resultGrid.gameObject );
	}
	
	/*
	***********************************************************
	 * @brief   초기화
	 * @history 	
	***********************************************************/
	public void Init()
	{
		m_resultLbl.text = string.Empty;
		m_resultLbl.gradientBottom = failureColor;

		GameObject item = null;
		item = (GameObject) Instantiate( m_resultItemPfb );
		m_rcoin = item.GetComponent<ResultPanelResultItem>();
		// The value text starts empty. StartValueAnimation fills it during the reveal.
		m_rcoin.Init( failureColor, GlobalObj.GetLocalizeString("#UI_RESULTPANEL_RCOIN"), string.Empty );
		m_listResult.AddItem( item );
		
		m_listResult.Reposition();
	}
	
	/*
	***********************************************************
	 * @brief   결과 출력
	 * @history 	
	***********************************************************/
	public void Result()
	{
		GameEndInfo endInfo = GlobalObj.gameEndInfo;
		
		// Both are hidden so ShowResult can reveal them in order. Unity runs a coroutine up to its
		// first yield inside StartCoroutine, so the headline is active again before the send
		// below.
		m_resultLbl.gameObject.SetActive(false);

		m_rcoin.gameObject.SetActive(false);

		m_resultLbl.text = GlobalObj.scriptMng.GetMissionToFullString(endInfo.nMission)
						+ " "
						+ GlobalObj.GetLocalizeString("#UI_RESULTPANEL_MISSION_FAILURE");
		
		// The reveal does not wait for the network. If the send succeeds, the saved entry under
		// "GAMEENDINFO_KEY" is deleted; if it fails, that entry stays and a timeout dialog appears
		// whose OK button fires the quit event.
		StartCoroutine( ShowResult() );
		
		//connect
		if( GlobalObj.networkBridge.send_CG_GAME_RESULT( endInfo ) )
		{
			//success
			ResourceManager.instance.DelKey("GAMEENDINFO_KEY");
		}
		else
		{
			//failure
			GlobalObj.infoDlgMng.ShowDialog( "#UI_INFODLG_MSG_ERROR_CONNECT_TIMEOUT_CLOSE"
									, InfoDlgPanel.EBtnStyle.eST_Ok
									, OnQuitOk );
		}
	}
	
	/*
	***********************************************************
	 * @brief   게임 탈출 OK 버튼에서 처리할 이벤트 핸들러
	 * @history 	
	***********************************************************/
	private void OnQuitOk()
	{
		SwEventManager.instance.FireEvent( true, "EVENT_QUIT_GAME" );
	}

	/*
	***********************************************************
	 * @brief   결과 출력
	 * @history 	
	***********************************************************/
	IEnumerator ShowResult()
	{
		GameEndInfo endInfo = GlobalObj.gameEndInfo;
		
		m_resultLbl.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		
		m_rcoin.gameObject.SetActive(true);
		m_listResult.Reposition();
		// The count-up runs as its own coroutine for 1.5 s while this one waits only 1 s, so the
		// end event can fire before the coin count reaches its final value.
		StartCoroutine( StartValueAnimation( m_rcoin, endInfo.nRCoin, 1.5f));
		yield return new WaitForSeconds(1f);
		
		// Calls SetLock(false) on the dialog manager only after the whole reveal has run.
		GlobalObj.infoDlgMng.SetLock(false);
		SwEventManager.instance.FireEvent( false, "EVENT_NOTIFY_GAMERESULT_ANIMATION_END" );
	}
	
	/*
	***********************************************************
	 * @brief   valueObj 오브젝트에 fValue 값까지 값 변환 애니메이션 실행
	 * @history 	
	***********************************************************/
	IEnumerator StartValueAnimation( ResultPanelResultItem valueObj
									, float fValue
									, float fDurationSec )
	{
		// Mathf.Lerp clamps its fraction to 0..1, so the value stops at fValue once fDurationSec
		// has passed and the loop ends. For example, with fValue 300 and a 1.5 s duration, the
		// value is 150 after 0.75 s. A target of 0 or less skips the loop, and the label shows
		// "0".
		float fStartTime = Time.time;
		int nCurValue = 0;
		
		valueObj.SetValue( nCurValue.ToString("#0") );
		while( nCurValue < fValue )
		{
			nCurValue = (int)Mathf.Lerp( 0.0f, fValue, (Time.time - fStartTime) / fDurationSec );
			valueObj.SetValue( nCurValue.ToString("#0") );
			// Yielding a non-null value waits one frame, so the label updates once per frame.
			yield return true;
		}
	}
}
