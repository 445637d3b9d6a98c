/*
 * Runs the success tab of the mission result screen. Init builds three result rows (clear time,
 * score, coins) and five mission rows from prefabs. Result resets what is visible, formats the
 * clear time, moves the player's progress forward, starts the ShowResult reveal, fills the
 * sub-mission flags and sends the end info to the server. ShowResult reveals the rows one after
 * another, then the reward, and finally fires the animation-end event. The reward data comes
 * separately through the EVENT_GAMERESULT_CLEARREWARD listener, which may arrive before or after
 * the reveal reaches the reward step; m_bShowReward records which case applies.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ResultPanelSuccessTab.cs
/// 임무 리절트 성공 탭 컨트롤
/// </summary>

public class ResultPanelSuccessTab : MonoBehaviour {

	public UILabel				m_resultLbl;
	public UIGrid				m_resultGrid;
	public GameObject			m_resultItemPfb;

	public UIGrid				m_missionGrid;
	public GameObject			m_missionItemPfb;

	public MemoryCardPanelMemoryCard		m_rewardMemoryCard;
	public UISprite							m_rewardMoneySpr;
	public UILabel							m_rewardMoneyLbl;
	/// <summary>
	/// Result stops this object's Animation and sets its sprite alpha to 1. ShowReward plays the
	/// animation when a reward appears.
	/// </summary>
	[SerializeField] private GameObject		m_rewardBlindObj;
	
	private static Color		successColor = new Color(0.34117648f, 1.0f, 0, 255 );
	private ResultPanelResultItem m_clearTime;
	private ResultPanelResultItem m_score;
	private ResultPanelResultItem m_rcoin;
	
	private CommonDef.EBuyType	m_eRewardType;
	/// <summary>
	/// The coin reward amount. It stays 10 unless an eBT_RCoin reward event supplies a value.
	/// </summary>
	private int					m_nRewardParam = 10;
	private MemoryCardInfo		m_rewardMemoryCardInfo;
	
	private XF_ListControl		m_listResult = new XF_ListControl();
	private XF_ListControl		m_listMission = new XF_ListControl();
	
	/// <summary>
	/// ShowReward sets this and Result clears it. OnClearReward uses it to decide whether to
	/// display the reward right away.
	/// </summary>
	private bool				m_bShowReward = false;
		
	private void Awake()
	{
		m_listResult.Init( gameObject, m_resultGrid.gameObject );
		m_listMission.Init( gameObject, m_missionGrid.gameObject );

		SwEventManager.instance.AddListener( "EVENT_GAMERESULT_CLEARREWARD", OnClearReward );
	}

	void OnClearReward( object obj )
	{
		// The payload must be a SwEventParam<int,object>; any other type throws
		// InvalidCastException. param1 holds the reward type, and param2 holds an int amount or a
		// MemoryCardInfo depending on that type.
		SwEventParam<int,object> param = (SwEventParam<int,object>) obj;
		
		m_eRewardType = (CommonDef.EBuyType)param.param1;
		if( m_eRewardType == CommonDef.EBuyType.eBT_RCoin )
		{
			m_nRewardParam = (int)param.param2;
		}
		else if( m_eRewardType == CommonDef.EBuyType.eBT_MemoryCardFixed )
		{
			m_rewardMemoryCardInfo = (MemoryCardInfo) param.param2;
		}

		// If the reveal has already passed the reward step, the new reward is shown now, which
		// also opens another reward dialog. Otherwise ShowResult shows it later.
		if( m_bShowReward )
			ShowReward();
	}
	/*
	***********************************************************
	 * @brief   초기화
	 * @history 	
	***********************************************************/
	public void Init()
	{
		m_resultLbl.text = string.Empty;
		m_resultLbl.gradientBottom = successColor;

		GameObject item = null;
		item = (GameObject) Instantiate( m_resultItemPfb );
		m_clearTime = item.GetComponent<ResultPanelResultItem>();
		m_clearTime.Init( successColor, GlobalObj.GetLocalizeString("#UI_RESULTPANEL_CLEARTIME"), string.Empty );
		m_listResult.AddItem( item );
		
		item = (GameObject) Instantiate( m_resultItemPfb );
		m_score = item.GetComponent<ResultPanelResultItem>();
		m_score.Init( successColor, GlobalObj.GetLocalizeString("#UI_RESULTPANEL_SCORE"), string.Empty );
		m_listResult.AddItem( item );

		item = (GameObject) Instantiate( m_resultItemPfb );
		m_rcoin = item.GetComponent<ResultPanelResultItem>();
		m_rcoin.Init( successColor, GlobalObj.GetLocalizeString("#UI_RESULTPANEL_RCOIN"), string.Empty );
		m_listResult.AddItem( item );
		
		m_listResult.Reposition();
		
		// Five placeholder mission rows are created. ShowResult finds rows by sub-mission index,
		// so this count limits how many sub-missions can be shown.
		for( int i=0; i < 5; ++i )
		{
			item = (GameObject) Instantiate( m_missionItemPfb );
			ResultPanelMissionItem comp = item.GetComponent<ResultPanelMissionItem>();
			comp.SetInfo( false, string.Empty );
			m_listMission.AddItem( item );
		}
		
		m_listMission.Reposition();
	}

	/*
	***********************************************************
	 * @brief   결과 출력
	 * @history 	
	***********************************************************/
	public void Result()
	{
		GameEndInfo endInfo = GlobalObj.gameEndInfo;
		
		//비활성화. 끝난 후 활성화.
		m_rewardMemoryCard.gameObject.SetActive(false);
		// The reward visuals, headline and rows stay hidden so that ShowResult and ShowReward can
		// reveal them in order.
		m_rewardMoneySpr.gameObject.SetActive(false);
		m_rewardMoneyLbl.gameObject.SetActive(false);
		m_resultLbl.gameObject.SetActive(false);

		m_resultLbl.text = GlobalObj.scriptMng.GetMissionToFullString(endInfo.nMission)
						+ " "
						+ GlobalObj.GetLocalizeString("#UI_RESULTPANEL_MISSION_SUCCESS");
		
		m_clearTime.gameObject.SetActive(false);
		m_score.gameObject.SetActive(false);
		m_rcoin.gameObject.SetActive(false);
		// Cleared so that a reward event arriving early waits for the reveal instead of showing at
		// once.
		m_bShowReward = false;

		m_rewardBlindObj.GetComponent<Animation>().Stop();
		m_rewardBlindObj.GetComponent<UISprite>().alpha = 1;
		// Each mission row is hidden. ShowResult re-enables only the rows whose sub-mission type
		// is non-zero.
		for( int i=0; i < m_listMission.Count; ++i )
		{
			m_listMission.GetInfo(i).SetActive(false);
		}
		
		// The clear time is split into minutes and two-digit seconds. For example, nSecond 125
		// gives "2", the minute word, a space, "05" and the second word.
		m_clearTime.SetValue( (endInfo.nSecond/60).ToString("#0")
							+ GlobalObj.GetLocalizeString("#UI_MINUTE")
							+ " " 
							+ (endInfo.nSecond%60).ToString("0#")
							+ GlobalObj.GetLocalizeString("#UI_SECOND") );
		
		// 클리어 스테이지 갯수 증가.
		if( GlobalObj.myInfo.nClearMission < endInfo.nMission )
		{
			// Progress moves forward only when this mission number is higher than the recorded
			// clear count, so replaying an earlier mission changes nothing. If NextMission returns
			// null, nCurMission keeps its old value.
			GlobalObj.myInfo.nClearMission = endInfo.nMission;
			//다음 미션으로 넘어감
			ScriptMissionInfo	nextMissionInfo = GlobalObj.scriptMng.NextMission( endInfo.nMission );
			if( nextMissionInfo != null )
				GlobalObj.myInfo.nCurMission = nextMissionInfo.m_nID;

			GlobalObj.myInfo.SetNotify();
		}

		StartCoroutine( ShowResult() );

		// The flags are filled here so that the send below carries them. Sub-missions with type 0
		// leave their flag unchanged.
		ScriptMissionInfo missionInfo = GlobalObj.scriptMng.GetMissionInfo( endInfo.nMission );
		if( missionInfo != null )
		{
			for( int i=0; i < missionInfo.m_subMission.Length; ++i )
			{
				if( missionInfo.m_subMission[i].m_nType != 0 )
				{
					endInfo.m_subMissionFlag.Set( i, GlobalObj.questMng.CheckSubMission( 
									missionInfo.m_subMission[i], GlobalObj.gameEndInfo) );
				}
			}
		}

		// The send works as in the failure tab. On success the "GAMEENDINFO_KEY" entry is deleted;
		// on failure a timeout dialog with a quit handler is shown.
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
		// The steps are 0.5 s apart. The score counts up over 1.5 s and the coins over 2 s, both
		// in parallel with this coroutine.
		yield return new WaitForSeconds(0.5f);

		m_clearTime.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);

		m_score.gameObject.SetActive(true);
		m_listResult.Reposition();
		StartCoroutine( StartValueAnimation( m_score, endInfo.nScore, 1.5f ));
		yield return new WaitForSeconds(0.5f);

		m_rcoin.gameObject.SetActive(true);
		m_listResult.Reposition();
		StartCoroutine( StartValueAnimation( m_rcoin, endInfo.nRCoin, 2f));
		yield return new WaitForSeconds(0.5f);
		
		// Each active sub-mission adds 0.5 s. With three active ones the reveal takes 2 + 1.5 +
		// 0.5 + 2.5 = 6.5 s before the end event.
		ScriptMissionInfo missionInfo = GlobalObj.scriptMng.GetMissionInfo( endInfo.nMission  );
		if( missionInfo != null )
		{
			GameObject item = null;
			
			for( int i=0; i < missionInfo.m_subMission.Length; ++i )
			{
				// The row is fetched for every index, including type-0 entries, which stay hidden
				// and add no wait.
				item = m_listMission.GetInfo(i);
				if( missionInfo.m_subMission[i].m_nType != 0 )
				{
					item.SetActive(true);
					item.GetComponent<ResultPanelMissionItem>().Init( missionInfo.m_subMission[i] );
					// Overwrites the flag set in Result with the row's own check, which uses the
					// same questMng call.
					endInfo.m_subMissionFlag.Set( i, 
							item.GetComponent<ResultPanelMissionItem>().IsSuccess() );
					m_listMission.Reposition();
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		
		// Uses whatever reward data OnClearReward has stored by this point.
		ShowReward();
		
		yield return new WaitForSeconds(2.5f);
		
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
		float fStartTime = Time.time;
		int nCurValue = 0;
		
		// Counts up exactly like the failure tab: Lerp's fraction is clamped, so the count ends at
		// fValue, and a target of 0 or less shows "0".
		valueObj.SetValue( nCurValue.ToString("#0") );
		while( nCurValue < fValue )
		{
			nCurValue = (int)Mathf.Lerp( 0.0f, fValue, (Time.time - fStartTime) / fDurationSec );
			valueObj.SetValue( nCurValue.ToString("#0") );
			yield return true;
		}
	}
	
	/*
	***********************************************************
	 * @brief   보상 보여줌
	 * @history 	
	***********************************************************/
	void ShowReward()
	{
		// The flag is set first, so later reward events show straight away. Only eBT_RCoin and
		// eBT_MemoryCardFixed display anything.
		m_bShowReward = true;
		
		if( m_eRewardType == CommonDef.EBuyType.eBT_RCoin )
		{
			m_rewardMoneySpr.gameObject.SetActive(true);
			m_rewardMoneyLbl.gameObject.SetActive(true);
			
			m_rewardMoneySpr.spriteName = "Icon04";
			// Shows the stored coin amount, which is 10 if no event changed it.
			m_rewardMoneyLbl.text = m_nRewardParam.ToString("#0");
		
			m_rewardBlindObj.GetComponent<Animation>().Play();
			
			GlobalObj.infoDlgMng.ShowRewardDialog( GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_REWARD_CLEARSTAGE")
									, InfoDlgPanel.EBtnStyle.eST_Ok
									, CommonDef.EBuyType.eBT_RCoin
									, m_nRewardParam 
									, null );
		}
		else if( m_eRewardType == CommonDef.EBuyType.eBT_MemoryCardFixed )
		{
			m_rewardMemoryCard.gameObject.SetActive(true);
			
			// The card details come from the MemoryCardInfo that OnClearReward stored, looked up
			// by its nType.
			ScriptMemoryCardInfo	cardInfo =  GlobalObj.scriptMng.GetMemoryCardInfo( m_rewardMemoryCardInfo.nType );
			
			m_rewardMemoryCard.Init( cardInfo, m_rewardMemoryCardInfo );
			m_rewardBlindObj.GetComponent<Animation>().Play();
	
			GlobalObj.infoDlgMng.ShowRewardDialog( GlobalObj.GetLocalizeString("#UI_INFODLG_MSG_REWARD_CLEARSTAGE")
									, InfoDlgPanel.EBtnStyle.eST_Ok
									, CommonDef.EBuyType.eBT_MemoryCardFixed
									, 0 
									, m_rewardMemoryCardInfo );
		}
	}
}
