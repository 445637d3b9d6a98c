/*
 * Shows one sub-mission's outcome as a row with an icon and a description. CheckSubMission asks
 * questMng whether the sub-mission was met, using GlobalObj.gameEndInfo, and stores that flag. It
 * then builds the description from the localized format that matches the sub-mission type and
 * passes it to SetInfo. Init only forwards to CheckSubMission, and IsSuccess returns the stored
 * flag, so the flag is meaningful only after one of them has run. SetInfo can also be called on
 * its own to draw a placeholder row.
 */
using UnityEngine;
using CommonDef;

/// <summary>
/// ResultPanelMissionItem.cs
/// 임무 리절트 아이템 컨트롤 스크립트
/// </summary>

public class ResultPanelMissionItem : MonoBehaviour {

	public UISprite		m_iconSpr;
	public UILabel		m_descLbl;
	
	private static Color	successColor = new Color( 0.19607843f, 0.78431374f, 0.19607843f, 1);
	private static Color	failureColor = new Color( 0.78431374f, 0, 0, 1);

	/// <summary>
	/// Stays false until CheckSubMission runs. IsSuccess returns this value.
	/// </summary>
	private bool		m_bSuccess = false;
	
	/*
	***********************************************************
	 * @brief   부임무별로 임무성공, 실패 체크
	 * @history 	
	***********************************************************/
	public void Init( ScriptSubMission subMission )
	{
		CheckSubMission( subMission );
	}
	
	/*
	***********************************************************
	 * @brief   성공,실패 정보 출력
	 * @history 	
	***********************************************************/
	public void SetInfo( bool bSuccess, string desc )
	{
		// A success shows sprite "Icon08" tinted green, and a failure shows "Icon07" tinted red.
		if( bSuccess )
		{
			m_iconSpr.spriteName = "Icon08";
			m_iconSpr.color = successColor;
		}
		else
		{
			m_iconSpr.spriteName = "Icon07";
			m_iconSpr.color = failureColor;
		}
		
		m_descLbl.text = desc;
	}
	
	/*
	***********************************************************
	 * @brief   연출이 끝난 시점에서 임무성공상태라면 true
	 * @history 	
	***********************************************************/
	public bool IsSuccess()
	{
		return m_bSuccess;
	}
	
	/*
	***********************************************************
	 * @brief   부임무별로 임무성공, 실패 체크
	 * @history 	
	***********************************************************/
	public void CheckSubMission( ScriptSubMission subMission )
	{
		// The flag is stored before the switch. A type the switch does not list still updates the
		// flag but leaves the icon and text as they were.
		m_bSuccess = GlobalObj.questMng.CheckSubMission( subMission, GlobalObj.gameEndInfo );

		//부임무 타입에 따른 아이콘 변경
		switch( (ESubMissionType)subMission.m_nType )
		{
			// The timer format takes one argument: the target value formatted as a time string.
			case ESubMissionType.eSMT_Timer:
				SetInfo( m_bSuccess, 
							string.Format( GlobalObj.GetLocalizeString("#UI_RESULTPANEL_MISSION1")
										, GlobalObj.GetTimeString( subMission.m_nValue )) );
				break;

			// This and most later cases pass the achieved count from the end info first and the
			// target m_nValue second.
			case ESubMissionType.eSMT_FireAction:
				SetInfo( m_bSuccess,
							string.Format( GlobalObj.GetLocalizeString("#UI_RESULTPANEL_MISSION2")
											, GlobalObj.gameEndInfo.nAttrActionCnt , subMission.m_nValue) );
				break;
				
			case ESubMissionType.eSMT_LastHP:
				// The first argument is the last HP as a percentage of max HP; for example, 60 out
				// of 120 gives 50.
				SetInfo( m_bSuccess,
							string.Format( GlobalObj.GetLocalizeString("#UI_RESULTPANEL_MISSION3")
											, GlobalObj.gameEndInfo.nLastHP*100/GlobalObj.gameEndInfo.nMaxHP, subMission.m_nValue ) );
				break;

			// Boss kills and regular kills are added together to get the achieved count.
			case ESubMissionType.eSMT_KillEnemy:
				SetInfo( m_bSuccess,
							string.Format( GlobalObj.GetLocalizeString("#UI_RESULTPANEL_MISSION4")
											, GlobalObj.gameEndInfo.nBossKillCnt + GlobalObj.gameEndInfo.nEnemyKillCnt , subMission.m_nValue) );
				break;

			case ESubMissionType.eSMT_GetRCoin:
				SetInfo( m_bSuccess,
							string.Format( GlobalObj.GetLocalizeString("#UI_RESULTPANEL_MISSION5")
											, GlobalObj.gameEndInfo.nRCoin , subMission.m_nValue) );
				break;

			case ESubMissionType.eSMT_BumpObstacle:
				SetInfo( m_bSuccess,
							string.Format( GlobalObj.GetLocalizeString("#UI_RESULTPANEL_MISSION6")
											, GlobalObj.gameEndInfo.nObstacleCnt , subMission.m_nValue) );
				break;

			case ESubMissionType.eSMT_Jump:
				SetInfo( m_bSuccess,
							string.Format( GlobalObj.GetLocalizeString("#UI_RESULTPANEL_MISSION7")
											, GlobalObj.gameEndInfo.nJumpCnt , subMission.m_nValue ) );
				break;
				
			case ESubMissionType.eSMT_UseCharacter:
				// For this type, m_nValue is used as a robot id. Only the robot's name appears in
				// the text.
				ScriptRobotInfo robotInfo = GlobalObj.scriptMng.GetRobotInfo( subMission.m_nValue );
				SetInfo( m_bSuccess,
							string.Format( GlobalObj.GetLocalizeString("#UI_RESULTPANEL_MISSION8")
											, robotInfo.m_sName) );
				break;
		}
	}
}
