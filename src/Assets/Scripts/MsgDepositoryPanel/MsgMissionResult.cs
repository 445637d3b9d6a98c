/*
 * During Awake, registers itself in the HUD slot that matches m_eType, which is set in the
 * Inspector, and then hides itself. eT_None registers nothing.
 */
using UnityEngine;

public class MsgMissionResult : MonoBehaviour
{
	public enum EType
	{
		eT_None				= 0,
		eT_MissionSuccess	= 1,
		eT_MissionFailure	= 2,        
		eT_Danger			= 3,
		eT_Start			= 4,
	}

	void Awake()
	{
		switch (m_eType)
		{
			case EType.eT_MissionSuccess:
				GlobalObj.hud.msgMissionSuccess = this;
				break;
			case EType.eT_MissionFailure:
				GlobalObj.hud.msgMissionFailure = this;
				break;
			case EType.eT_Danger:
				GlobalObj.hud.msgDanger = this;
				break;
			case EType.eT_Start:
				GlobalObj.hud.msgStart = this;
				break;
			default:
				break;
		}
		// The object stays hidden until something shows it through its HUD reference.
		gameObject.SetActive(false);
	}
	
	public EType m_eType;
}
