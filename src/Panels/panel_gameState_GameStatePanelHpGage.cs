/*
 * Drives one HUD gauge whose inspector-set kind decides which HUD slot Awake registers it in and
 * how Init resets it. Callers push a new value with SetHP or SetTargetHP. Update then animates the
 * shown value from the previous target toward the new one, setting the fill amount and, for HP
 * gauges, the color. SetMsg shows a jittered label that Update hides when its timer runs out.
 */
using UnityEngine;
using ClientCommon;

public class GameStatePanelHPGage : MonoBehaviour 
{
	/// <summary>
	/// Full-scale value: fillAmount is value divided by this, so 50 gives half fill.
	/// </summary>
	private const float MAX_HP = 100f;
	/// <summary>
	/// Scales elapsed time into the lerp factor, so each change finishes after 1/2 = 0.5 seconds.
	/// </summary>
	private const float ANI_SPEED = 2f;

	public enum EGageType
	{
		eGT_None = 0,
		eGT_MyHP = 1,
		eGT_BossHP = 2,
		eGT_RobotSwap = 3,
		eGT_RobotPow = 4,
		eGT_AttrAction = 5,
	};

	public EGageType m_gType;
	public UISprite m_filledSpr;
	public UISprite m_robotSpr;
	public GameObject m_maxObj;

	[SerializeField]	GameObject m_effectObj;
	[SerializeField]	UILabel m_msgLbl;

	Color m_gageColor = new Color(1f,1f,0f);

	float m_fStartHP;
	float m_fAccDeltaTime = 0.0f;

	//실제로 표현되는 값
	float m_fCurHP = 0;
	//실제로 표현되어야 하는 값
	float m_fHP = 0;
	float m_fTargetHP = 100;


	float m_fDuration;
	
	void Awake()
	{
		if (m_gType == EGageType.eGT_MyHP)
		{
			GlobalObj.hud.myHPGage = this;
			GlobalObj.HPGage = this;
		}
		else if (m_gType == EGageType.eGT_BossHP)
		{
			GlobalObj.hud.bossHPGage = this;
		}
		else if (m_gType == EGageType.eGT_RobotSwap)
		{
			GlobalObj.hud.robotSwapGage = this;
		}
		else if (m_gType == EGageType.eGT_RobotPow)
		{
			GlobalObj.hud.robotPowGage = this;
		}
		else if (m_gType == EGageType.eGT_AttrAction)
		{
			GlobalObj.hud.attrActionGage = this;
		}
	}

	public void Init()
	{
		if (m_gType == EGageType.eGT_MyHP)
		{
			SetHP(MAX_HP);
			SetRobotType(GlobalObj.gameStartInfo.nRobotSlot[0]);

			m_effectObj.SetActive(false);
			m_msgLbl.gameObject.SetActive(false);
		}
		else if (m_gType == EGageType.eGT_BossHP)
		{
			SetHP(MAX_HP);
			SetEnable(false);
			SetRobotType(12);

			m_msgLbl.gameObject.SetActive(false);
		}
		else if (m_gType == EGageType.eGT_RobotSwap)
		{
			SetHP(0.0f);

			m_maxObj.SetActive(false);
		}
		else if (m_gType == EGageType.eGT_RobotPow)
		{
			GlobalObj.hud.robotPowGage = this;
			SetHP(0.0f);

			m_maxObj.SetActive(false);
		}
		else if (m_gType == EGageType.eGT_AttrAction)
		{
			SetHP(0.0f);

			m_effectObj.gameObject.SetActive(true);
		}
	}

	public void SetRobotType(int type)
	{
		// Type 3 gives "InGame53". The "#" format prints nothing for zero, so a type of -50 yields
		// just "InGame".
		m_robotSpr.spriteName = "InGame" + (type + 50).ToString("#");
	}

	// Use this for initialization
	void Start () 
	{


	}
	
	// Update is called once per frame
	void Update () 
	{
		// Zero means no message timer is running.
		if (m_fDuration != 0)
		{
			m_fDuration -= Time.deltaTime;
			if (m_fDuration <= 0)
			{
				m_fDuration = 0;
				m_msgLbl.gameObject.SetActive(false);
			}
		}

		// Mathf.Lerp clamps its factor, so once the factor reaches 1 the shown value equals the
		// target exactly and animation stops.
		if (m_fCurHP == m_fHP)
		{
			if (m_gType == EGageType.eGT_AttrAction)
			{
				if (MAX_HP <= m_fCurHP &&
					!m_effectObj.gameObject.activeSelf)
				{
					m_effectObj.gameObject.SetActive(true);
				}
			}

			return;
		}

		if (m_gType == EGageType.eGT_AttrAction)
		{
			if (m_effectObj.gameObject.activeSelf)
			{
				m_effectObj.gameObject.SetActive(false);
			}
		}

		// At 60 fps each frame adds about 0.033, so the factor reaches 1 after about 30 frames.
		m_fAccDeltaTime += Time.deltaTime * ANI_SPEED;

		m_fCurHP = Mathf.Lerp(m_fStartHP, m_fTargetHP, m_fAccDeltaTime);

		m_filledSpr.fillAmount = m_fCurHP / MAX_HP;

		if (m_gType == EGageType.eGT_MyHP || m_gType == EGageType.eGT_BossHP)
		{
			// Red stays 1 and blue 0, so a full gauge gets green 0.85 (yellow) and an empty one
			// turns red.
			m_gageColor.g = m_fCurHP / MAX_HP * 0.85f;
			m_filledSpr.color = m_gageColor;
		}
	}

	public void SetTargetHP(float fHP)
	{
		// SetHP leaves m_fCurHP unchanged, so the check below compares the new value with what is
		// still displayed.
		SetHP(fHP);
		//damage일 때 이펙트 보이기
		if (m_gType == EGageType.eGT_MyHP && fHP < m_fCurHP)
		{
			m_effectObj.gameObject.SetActive(true);
		}
	}

	public void SetHP(float fHP)
	{
		// Starts from the last target rather than the displayed value, so an interrupted animation
		// restarts from the previous target.
		m_fStartHP = m_fHP;
		m_fTargetHP = fHP;
		m_fHP = fHP;
		m_fAccDeltaTime = 0.0f;
	}

	public void SetEnable(bool state)
	{
		gameObject.SetActive(state);
	}

	public void OnClick()
	{
		GlobalObj.hud.SetKeyDown(CommonDef.EHudKey.eHK_AttrAction);
	}

	public void SetMsg(string msg, float duration)
	{
		// Integer Random.Range excludes the maximum, so offsets fall in -5 to 4.
		m_msgLbl.gameObject.transform.parent.transform.localPosition = 
			new Vector3(Random.Range(-5, 5), Random.Range(-5, 5), 0);
		m_msgLbl.gameObject.transform.parent.transform.localEulerAngles =
			new Vector3(0, 0, Random.Range(-5, 5));

		m_msgLbl.gameObject.SetActive(true);
		m_msgLbl.text = msg;
		// Update counts this down and hides the label at zero.
		m_fDuration = duration;
	}
}
