/*
 * Tints and sizes a set of card particle systems from a memory card's robot type and grade, and
 * hides the first system while the player character is jumping. Init picks the color and then the
 * sizes, and Update toggles the first system every frame. The serialized array must hold at least
 * ten systems, since the size step indexes up to nine.
 */
using UnityEngine;

public class FriendCardEffect : MonoBehaviour 
{
	#region Members
	[SerializeField]
	private ParticleSystem[] particleSystem;
	#endregion

	#region UnityEngine

	public void Init(ScriptMemoryCardInfo cardInfo) 
	{
		if ( null == cardInfo ) {
			return;
		}

		Color c = Color.black;
		// m_nRobotType is offset by one from the ROBOT_TYPE values it is matched against; any
		// value that matches no case gets the default color.
		switch ( cardInfo.m_nRobotType-1 ) {
		case (int)CommonDef.ROBOT_TYPE.RT_ROCKMAN:
			c = new Color(0.0f, 0.0f, 0.5f, 1.0f);
			break;
		case (int)CommonDef.ROBOT_TYPE.RT_BOMBMAN:
			c = new Color(0.5f, 0.5f, 0.0f, 1.0f);
			break;
		case (int)CommonDef.ROBOT_TYPE.RT_GUTSMAN:
			c = new Color(0.5f, 0.25f, 0.0f, 1.0f);
			break;
		case (int)CommonDef.ROBOT_TYPE.RT_FIREMAN:
			c = new Color(0.5f, 0.0f, 0.0f, 1.0f);
			break;
		case (int)CommonDef.ROBOT_TYPE.RT_ELECMAN:
			c = new Color(0.0f, 0.5f, 0.5f, 1.0f);
			break;
		case (int)CommonDef.ROBOT_TYPE.RT_ICEMAN:
			c = new Color(0.35f, 0.35f, 0.35f, 1.0f);
			break;
		case (int)CommonDef.ROBOT_TYPE.RT_CUTMAN:
			c = new Color(0.0f, 0.5f, 0.0f, 1.0f);
			break;
		case (int)CommonDef.ROBOT_TYPE.RT_TIMEMAN:
			c = new Color(0.5f, 0.0f, 0.5f, 1.0f);
			break;
		case (int)CommonDef.ROBOT_TYPE.RT_OILMAN:
			c = new Color(0.25f, 0.0f, 0.5f, 1.0f);
			break;
		default:
			c = new Color(0.0f, 1.0f, 0.5f, 1.0f);
			break;
		}
		SetColor(c);
		// Grade is shifted so grade 1 adds nothing to the base sizes; grade 3 gives 2, making the
		// first system 6 and the seventh 21.
		SetScale(cardInfo.m_nGrade - 1.0f);
	}

	private void SetColor(Color color) 
	{
		particleSystem[0].startColor = color;
		particleSystem[1].startColor = color;
	}

	private void SetScale(float grade) 
	{
		particleSystem[0].startSize = 4.0f + grade;
		particleSystem[1].startSize = 5.0f + grade;
		particleSystem[2].startSize = 0.2f + grade * 0.2f;
		particleSystem[3].startSize = 5.0f + grade;
		particleSystem[4].startSize = 4.0f + grade * 1.5f;
		particleSystem[5].startSize = 5.0f + grade;
		particleSystem[6].startSize = 17.0f + grade * 2.0f;
		particleSystem[7].startSize = 12.0f + grade * 2.0f;
		particleSystem[8].startSize = 23.0f + grade * 3.0f;
		particleSystem[9].startSize = 0.2f + grade * 0.2f;
	}

	private void Update() 
	{
		// Only the first system is toggled, and SetActive is called only when its state must
		// change.
		if ( null != GameManager.m_oPlayer &&
			 GameManager.m_oPlayer.GetComponent<Character>().IsJump() ) {
			if (particleSystem[0].gameObject.activeSelf) 
			{
				particleSystem[0].gameObject.SetActive(false);
			}
		} else if (!particleSystem[0].gameObject.activeSelf) 
		{
			particleSystem[0].gameObject.SetActive(true);
		}
	}
	#endregion
}
