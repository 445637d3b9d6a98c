/*
 * Shows one memory card on a UI panel. It picks the back, frame and main sprites from the card's
 * grade and type according to the display style, fills the name, level, exp and equip labels, and
 * greys the card out when it is disabled. Every Init variant runs the same sprite and atlas
 * selection, and the two-argument Init also sets the grade pips, the new badge and the card info.
 * Skill cards use InitSkill and FireSkill with a countdown that Update drives. Spin cards use
 * InitSpin, then SetStateSpinDecrement and SetStateSpinStop, and scroll left every frame, wrapping
 * and calling back at the left edge.
 */
using UnityEngine;

public class MemoryCardPanelMemoryCard : MonoBehaviour
{
	/// <summary>
	/// Picks the sprite name patterns; each sprite-name getter sorts these styles into three
	/// families (detail, inventory/spin/reward, equipment/mission/friend), and any other value
	/// falls back to the detail names.
	/// </summary>
	public enum EStyle
	{
		eS_Detail 				= 1,
		eS_InvenDisplay 		= 2,
		eS_Equipment 			= 3,
		eS_MissionRewardDisplay	= 4,
		eS_Spin					= 5,
		eS_Reward 				= 6,
		eS_Skill				= 7,
		eS_StartFriend			= 8,
	}
	
	public EStyle m_eStyle = EStyle.eS_Detail;

	/// <summary>
	/// Back Frame Main sprites
	/// </summary>
 
	public UISprite		m_backSpr;
	public UISprite		m_frameSpr;
	public UISprite		m_mainSpr;
	
	/// <summary>
	/// Candidate atlases, matched by the name "Atlas_MemoryCard" plus the type divided by 1000 plus
	/// "000", so type 2105 selects "Atlas_MemoryCard2000".
	/// </summary>
	public UIAtlas[]	m_mainSprAtlas;

	/// <summary>
	/// Exp and effect labels.
	/// </summary>

	public UISprite		m_expSpr;
	public UILabel 		m_nameLbl;

	public UILabel		m_levelLbl;
	public UILabel		m_skillLbl;

	/// <summary>
	/// Grade pip objects; Init shows the first m_nGrade of them and hides the rest.
	/// </summary>
	public GameObject[]	m_grade;

	public UILabel		m_expLbl;
	public UILabel		m_equipLbl;
	
	public ScriptMemoryCardInfo	m_scriptCardInfo;

	/// <summary>
	/// Instance Properties.
	/// </summary>
	public MemoryCardInfo		m_cardInfo;

	/// <summary>
	/// Event Listner.
	/// </summary>

	private MemoryCardPanelMemoryCard_OnClick		m_OnClick;

	private enum ESpinState
	{
		eSS_None 			= 0,
		eSS_Stop 			= 1,
		eSS_SpinIncrement 	= 2,
		eSS_SpinDecrement 	= 3,
	}
	
	/// <summary>
	/// Horizontal spacing of spin cards; a card's rest x is (index - 1) * 250, so index 0 rests at
	/// -250, index 1 at 0 and index 2 at 250.
	/// </summary>
	private const float CARD_INTERVAL		= 250f;
	private const float INTERVAL_RATE		= 0.85f;
	/// <summary>
	/// A card moving left past -425 reappears near 325, a jump of 750 that equals three card
	/// intervals.
	/// </summary>
	private const float LEFT_END_POS_X		= -425f;
	private const float RIGHT_START_POS_X	= 325f;
	/// <summary>
	/// Clamp range for m_fIncrement, in local units moved per frame.
	/// </summary>
	private const int MAX_SPEED				= 30;
	private const int MIN_SPEED				= 5;
	
	private const float INCREMENT			= 1f;
	private const float DECREMENT			= 0.5f;
	
	/// <summary>
	/// Last spin position, kept between frames so SetStateSpinStop can compare it against the rest
	/// slot.
	/// </summary>
	Vector3 pos	= new Vector3(0f, 0f, 0f);

	[SerializeField]
	UISprite		m_newSpr;
	[SerializeField]
	UILabel			m_timeLbl;
	public GameObject m_clickEffect;
	public GameObject m_durationEffect;
	
	//Event Spin.
	
	private ESpinState					m_eSpinState			= ESpinState.eSS_SpinIncrement;
	/// <summary>
	/// Remaining skill time in seconds; zero means no countdown is running.
	/// </summary>
	private float						m_fSkillDurationSecond	= 0f;
	/// <summary>
	/// While stopping, true means the card has already passed its rest slot and must wrap around
	/// once before it can settle.
	/// </summary>
	private bool						m_bNextStop				= false;
	/// <summary>
	/// Spin speed in local units per frame; because it is not scaled by Time.deltaTime, speed
	/// depends on frame rate.
	/// </summary>
	private float						m_fIncrement			= 0f;
	private int							m_nSpinIndex			= 0;
	/// <summary>
	/// Remembers the current enabled look, so repeat calls to SetEnableColor do nothing; this
	/// matters because the label colours are halved or doubled relative to their current value.
	/// </summary>
	private bool						m_bEnableColor			= true;
	
	private MemoryCardPanelMemoryCard_OnSpinStop	m_onSpinStop		= null;
	private MemoryCardPanelMemoryCard_OnSpinChangeCard	m_onSpinChangeCard	= null;
	private MemoryCardPanelMemoryCard_OnSpinDecideCard	m_onSpinDecideCard	= null;

	void Awake()
	{
		// The equip label is refreshed whenever this global event fires, not only when Init runs.
		SwEventManager.instance.AddListener("EVENT_NOTIFY_UPDATE_EQUIPMEMORYCARD", OnUpdateEquipMemoryCard);
	}

	/// <summary>
	/// Adds a trigger BoxCollider (57 x 76, pushed to z -5) only when a click callback is given and
	/// the object has no collider yet, so the UI can deliver OnClick to this card.
	/// </summary>
	public void	Init(ScriptMemoryCardInfo scriptInfo, MemoryCardInfo info, MemoryCardPanelMemoryCard_OnClick function)
	{
		m_OnClick = function;

		if (null != function)
		{
			if (null == gameObject.GetComponent<BoxCollider>())
			{
				gameObject.AddComponent<BoxCollider>();
				gameObject.GetComponent<BoxCollider>().isTrigger = true;
				gameObject.GetComponent<BoxCollider>().center = new Vector3(0f, 0f, -5f);
				gameObject.GetComponent<BoxCollider>().size = new Vector3(57f, 76f, 0f);
			}
		}

		Init(scriptInfo, info);
	}
	
	/// <summary>
	/// The '#' in the format is a digit placeholder, so grade 3 gives "MemoryCard013" for the
	/// detail style.
	/// </summary>
	private string GetSpriteNameScarcity()
	{
		switch (m_eStyle) 
		{
		case EStyle.eS_Detail:
			return m_scriptCardInfo.m_nGrade.ToString ("MemoryCard01#");
		case EStyle.eS_InvenDisplay:
		case EStyle.eS_Spin:
		case EStyle.eS_Reward:
			return m_scriptCardInfo.m_nGrade.ToString ("MemoryCard11#");
		case EStyle.eS_Equipment:
		case EStyle.eS_MissionRewardDisplay:
		case EStyle.eS_StartFriend:
			return m_scriptCardInfo.m_nGrade.ToString ("MemoryCard21#");
		}

		return m_scriptCardInfo.m_nGrade.ToString ("MemoryCard01#");
	}

	private string GetSpriteNameGrade()
	{
		switch (m_eStyle) 
		{
		case EStyle.eS_Detail:
			return m_scriptCardInfo.m_nGrade.ToString ("MemoryCard00#");
		case EStyle.eS_InvenDisplay:
		case EStyle.eS_Spin:
		case EStyle.eS_Reward:
			return m_scriptCardInfo.m_nGrade.ToString ("MemoryCard10#");
		case EStyle.eS_Equipment:
		case EStyle.eS_MissionRewardDisplay:
		case EStyle.eS_StartFriend:
			return m_scriptCardInfo.m_nGrade.ToString ("MemoryCard20#");
		}
		
		return m_scriptCardInfo.m_nGrade.ToString ("MemoryCard00#");
	}

	/// <summary>
	/// Uses the card type rather than the grade; type 2105 gives "MemoryCard2105",
	/// "MemoryCardm2105" or "MemoryCard_2105" depending on the style family.
	/// </summary>
	private string GetSpriteNameMain()
	{
		switch (m_eStyle) 
		{
		case EStyle.eS_Detail:
			return m_scriptCardInfo.m_nType.ToString ("MemoryCard#");
		case EStyle.eS_InvenDisplay:
		case EStyle.eS_Spin:
		case EStyle.eS_Reward:
			return m_scriptCardInfo.m_nType.ToString ("MemoryCardm#");
		case EStyle.eS_Equipment:
		case EStyle.eS_MissionRewardDisplay:
		case EStyle.eS_StartFriend:
			return m_scriptCardInfo.m_nType.ToString ("MemoryCard_#");
		}
		
		return m_scriptCardInfo.m_nType.ToString ("MemoryCard#");
	}
	
	/// <summary>
	/// Fills the localized skill name with fSkillParam rounded to a whole number; energy recovery
	/// first multiplies by 100, so 0.25 shows as "25". An unknown skill ID returns an empty string.
	/// </summary>
	public string GetSkillName()
	{
		switch((CommonDef.EMemoryCardSkillType)m_scriptCardInfo.m_nSkillID)
		{
		case CommonDef.EMemoryCardSkillType.eMST_EnergeRecovery:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_ENERGERECOVERY"),(m_scriptCardInfo.fSkillParam*100).ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_Shield:
			return GlobalObj.GetLocalizeString("#UI_SKILLNAME_SHIELD");
		case CommonDef.EMemoryCardSkillType.eMST_MoveSpeedUp:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_MOVESPEEDUP"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_AttackUp:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_ATTACKUP"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_JumpBooster:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_JUMPBOOSTER"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_Invincible:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_INVINCIBLE"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_EnemyKill:
			return GlobalObj.GetLocalizeString("#UI_SKILLNAME_ENEMYKILL");
		case CommonDef.EMemoryCardSkillType.eMST_EnemyCoin:
			return GlobalObj.GetLocalizeString("#UI_SKILLNAME_ENEMYCOIN");
		case CommonDef.EMemoryCardSkillType.eMST_CoinMagnet:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_COINMAGNET"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_StopTime:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_STOPTIME"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_InvincibleDash:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_INVINCIBLEDASH"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_Friend:
			return GlobalObj.GetLocalizeString("#UI_SKILLNAME_FRIEND");
		case CommonDef.EMemoryCardSkillType.eMST_AttackUp40:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_ATTACKUP40"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_AttackUp60:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_ATTACKUP60"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_EnergeRecoveryRate:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_ENERGERECOVERYRATE"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_OneKill:
			return GlobalObj.GetLocalizeString("#UI_SKILLNAME_ONEKILL");
		case CommonDef.EMemoryCardSkillType.eMST_DashBooster:
			return GlobalObj.GetLocalizeString("#UI_SKILLNAME_DASHBOOSTER");
		case CommonDef.EMemoryCardSkillType.eMST_ItemDropRate:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_ITEMDROPRATE"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_ActionItemDropRate:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_ACTIONITEMDROPRATE"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_HPItemDropRate:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_HPITEMDROPRATE"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		case CommonDef.EMemoryCardSkillType.eMST_ActionEnergeUpRate:
			return string.Format(GlobalObj.GetLocalizeString("#UI_SKILLNAME_ACTIONENERGEUPRATE"),m_scriptCardInfo.fSkillParam.ToString("#0"));
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Builds a placeholder card from script data alone: ID 0, level 1, zero exp, not new.
	/// </summary>
	public void		Init(int type)
	{
		ScriptMemoryCardInfo scriptInfo		= GlobalObj.scriptMng.GetMemoryCardInfo(type);
		m_cardInfo							= new MemoryCardInfo();
		
		m_cardInfo.bNew						= false;
		m_cardInfo.lID						= 0;
		m_cardInfo.nType					= scriptInfo.m_nType;
		m_cardInfo.nLevel					= 1;
		m_cardInfo.nExp						= 0;
		
		Init(scriptInfo, m_cardInfo);

		// These labels are hidden after the shared Init, because its UpdateCardInfo may have
		// filled or shown them.
		m_expLbl.gameObject.SetActive(false);
		m_equipLbl.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sets only the three sprites; it leaves labels and pips untouched and clears any skill
	/// countdown.
	/// </summary>
	public void	Init(ScriptMemoryCardInfo scriptInfo)
	{
		m_scriptCardInfo			= scriptInfo;

		gameObject.SetActive(false);
		//Back
		m_backSpr.spriteName		= GetSpriteNameScarcity();
		//Frame
		m_frameSpr.spriteName		= GetSpriteNameGrade();

		//---
		string atlasName			= "Atlas_MemoryCard" + m_scriptCardInfo.m_nType / 1000 + "000";
		// The last atlas with a matching name wins; if none matches, the sprite keeps whatever
		// atlas it already had, and the error below fires only when that is none.
		foreach (var atlas in m_mainSprAtlas)
		{
			if (atlas.name.Equals(atlasName))
			{
				m_mainSpr.atlas		= atlas;
			}
		}
		
		if (null == m_mainSpr.atlas)
		{
			Debug.LogError("No matched Atlas!!!");
		}
		m_mainSpr.spriteName		= GetSpriteNameMain();

		gameObject.SetActive(true);

		m_fSkillDurationSecond = 0f;
	}

	/// <summary>
	/// Sets up a card as an in-game skill button, with the name and skill text, a cleared timer and
	/// hidden effects.
	/// </summary>
	public void	InitSkill(ScriptMemoryCardInfo scriptInfo, MemoryCardPanelMemoryCard_OnClick function, bool bNeedActive)
	{
		m_scriptCardInfo			= scriptInfo;
		m_OnClick					= function;
		
		//Back
		m_backSpr.spriteName		= GetSpriteNameScarcity();
		//Frame
		m_frameSpr.spriteName		= GetSpriteNameGrade();
		
		//---
		string atlasName			= "Atlas_MemoryCard" + m_scriptCardInfo.m_nType / 1000 + "000";
		foreach (var atlas in m_mainSprAtlas)
		{
			if (atlas.name.Equals(atlasName))
			{
				m_mainSpr.atlas		= atlas;
			}
		}
		
		if (null == m_mainSpr.atlas)
		{
			Debug.LogError("No matched Atlas!!!");
		}
		m_mainSpr.spriteName		= GetSpriteNameMain();
		
		//---
		m_nameLbl.text				= m_scriptCardInfo.m_sName;
		m_skillLbl.text				= GetSkillName();

		// When the card must be activatable, only skill IDs below 51 get a clickable collider;
		// otherwise the card is restored to its bright look, which also enables an existing
		// collider if the look changes.
		if (bNeedActive)
			GetComponent<BoxCollider>().enabled = (scriptInfo.m_nSkillID < 51);
		else
			SetEnableColor(true);

		m_timeLbl.enabled = false;
		m_fSkillDurationSecond = 0f;
		
		if (null != m_clickEffect)
		{
			m_clickEffect.SetActive(false);
		}
		
		if (null != m_durationEffect)
		{
			m_durationEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Same as InitSkill, but the skill label shows the fixed friend-card text instead of the
	/// skill's own name.
	/// </summary>
	public void	InitFriendSkill(ScriptMemoryCardInfo scriptInfo, MemoryCardPanelMemoryCard_OnClick function, bool bNeedActive)
	{
		m_scriptCardInfo			= scriptInfo;
		m_OnClick					= function;
		
		//Back
		m_backSpr.spriteName		= GetSpriteNameScarcity();
		//Frame
		m_frameSpr.spriteName		= GetSpriteNameGrade();
		
		//---
		string atlasName			= "Atlas_MemoryCard" + m_scriptCardInfo.m_nType / 1000 + "000";
		foreach (var atlas in m_mainSprAtlas)
		{
			if (atlas.name.Equals(atlasName))
			{
				m_mainSpr.atlas		= atlas;
			}
		}
		
		if (null == m_mainSpr.atlas)
		{
			Debug.LogError("No matched Atlas!!!");
		}
		m_mainSpr.spriteName		= GetSpriteNameMain();
		
		//---
		m_nameLbl.text				= m_scriptCardInfo.m_sName;
		m_skillLbl.text				= GlobalObj.GetLocalizeString("#UI_HUD_FRIENDCARDNAME");

		if (bNeedActive)
			GetComponent<BoxCollider>().enabled = (scriptInfo.m_nSkillID < 51);
		else
			SetEnableColor(true);

		m_timeLbl.enabled = false;
		m_fSkillDurationSecond = 0f;
		
		if (null != m_clickEffect)
		{
			m_clickEffect.SetActive(false);
		}
		
		if (null != m_durationEffect)
		{
			m_durationEffect.SetActive(false);
		}
	}
	
	public void	SetEnableCollider(bool state)
	{
		if (null != gameObject.GetComponent<BoxCollider>())
		{
			gameObject.GetComponent<BoxCollider>().enabled	= state;
		}
	}
	
	/// <summary>
	/// Disabled dims the three sprites to 30% grey and turns off the collider; the inventory style
	/// also dims its labels and grade pips.
	/// </summary>
	public void	SetEnableColor(bool state)
	{
		if (m_bEnableColor == state)
		{
			return;
		}

		m_bEnableColor	= state;

		if (null != gameObject.GetComponent<BoxCollider>())
		{
			gameObject.GetComponent<BoxCollider>().enabled	= state;
		}
		
		if (true == state)
		{
			m_backSpr.color							= new Color(1f, 1f, 1f, 1f);
			m_frameSpr.color						= new Color(1f, 1f, 1f, 1f);
			m_mainSpr.color							= new Color(1f, 1f, 1f, 1f);
		}
		else
		{
			m_backSpr.color							= new Color(0.3f, 0.3f, 0.3f, 1f);
			m_frameSpr.color						= new Color(0.3f, 0.3f, 0.3f, 1f);
			m_mainSpr.color							= new Color(0.3f, 0.3f, 0.3f, 1f);
		}

		switch(m_eStyle)
		{
		case EStyle.eS_InvenDisplay:
			if (true == state)
			{
				SetEnableColorLbl(m_nameLbl, true);
				SetEnableColorLbl(m_levelLbl, true);
				foreach (GameObject go in m_grade)
				{
					go.GetComponent<UISprite>().color	= new Color(1f, 1f, 1f, 1f);
				}
			}
			else
			{
				SetEnableColorLbl(m_nameLbl, false);
				SetEnableColorLbl(m_levelLbl, false);
				foreach (GameObject go in m_grade)
				{
					go.GetComponent<UISprite>().color	= new Color(0.3f, 0.3f, 0.3f, 1f);
				}
			}
			break;
		}
	}

	/// <summary>
	/// Halves or doubles the label's text and outline RGB and forces alpha to 1, so a colour of 0.8
	/// goes to 0.4 and back to 0.8. This round trip holds only while calls alternate, which the
	/// m_bEnableColor guard ensures.
	/// </summary>
	private void	SetEnableColorLbl(UILabel lbl, bool state)
	{
		float r = lbl.color.r;
		float g = lbl.color.g;
		float b = lbl.color.b;
		float a = 1f;
		
		float er = lbl.effectColor.r;
		float eg = lbl.effectColor.g;
		float eb = lbl.effectColor.b;
		float ea = 1f;
		
		
		if (state)
		{
			r *= 2f;
			g *= 2f;
			b *= 2f;
			
			er *= 2f;
			eg *= 2f;
			eb *= 2f;
		}
		else
		{
			r /= 2f;
			g /= 2f;
			b /= 2f;
			
			er /= 2f;
			eg /= 2f;
			eb /= 2f;
		}
		
		lbl.color					= new Color(r, g, b, a);
		lbl.effectColor				= new Color(er, eg, eb, ea);
	}

	/// <summary>
	/// Initialize for spin
	/// </summary>
	public void	InitSpin(ScriptMemoryCardInfo scriptInfo, MemoryCardInfo info, int index, MemoryCardPanelMemoryCard_OnSpinStop function, MemoryCardPanelMemoryCard_OnSpinChangeCard onSpinChangeCard, MemoryCardPanelMemoryCard_OnSpinDecideCard onSpinDecideCard)
	{
		// Speed starts at 1, and the spin state is still eSS_SpinIncrement from its initializer,
		// so the card starts accelerating on the next Update.
		m_eStyle				= EStyle.eS_Spin;
		m_fIncrement			= 1f;
		m_nSpinIndex			= index;
		
		// Places the card at its rest slot, e.g. index 2 starts at x 250.
		transform.localPosition	= new Vector3((float)(m_nSpinIndex - 1) * CARD_INTERVAL, 0f, 0f);
		
		m_onSpinStop			= function;
		m_onSpinChangeCard		= onSpinChangeCard;
		m_onSpinDecideCard		= onSpinDecideCard;

		Init(scriptInfo, info);
	}
	
	/// <param name="info">Info.</param>
	public	void	Init(ScriptMemoryCardInfo	scriptInfo, MemoryCardInfo info)
	{
		m_scriptCardInfo			= scriptInfo;
		
		gameObject.SetActive(false);
		//Back
		m_backSpr.spriteName		= GetSpriteNameScarcity();
		//Frame
		m_frameSpr.spriteName		= GetSpriteNameGrade();

		// The mission reward style skips the grade pips and the name.
		if (EStyle.eS_MissionRewardDisplay != m_eStyle)
		{
			for (int i = 0; i < m_grade.Length; i++)
			{
				if (i < m_scriptCardInfo.m_nGrade)
				{
					m_grade[i].SetActive(true);
				}
				else
				{
					m_grade[i].SetActive(false);
				}
			}

			m_nameLbl.text			= m_scriptCardInfo.m_sName;
		}

		string atlasName			= "Atlas_MemoryCard" + m_scriptCardInfo.m_nType / 1000 + "000";
		foreach (var atlas in m_mainSprAtlas)
		{
			if (atlas.name.Equals(atlasName))
			{
				m_mainSpr.atlas		= atlas;
			}
		}

		if (null == m_mainSpr.atlas)
		{
			Debug.LogError("No matched Atlas!!!");
		}
		m_mainSpr.spriteName		= GetSpriteNameMain();


		// A null info hides the new badge, and UpdateCardInfo then builds a placeholder card.
		if (null != info)
		{
			SetNew(info.bNew);
		}
		else
		{
			SetNew(false);
		}

		UpdateCardInfo(info);

		gameObject.SetActive(true);
	}
	
	public	void	SetNew(bool bState)
	{
		if (null != m_newSpr)
		{
			m_newSpr.enabled	= bState;
		}
	}

	/// <summary>
	/// Runs only when a click callback was set; the callback runs before the click effect is shown.
	/// </summary>
	void	OnClick()
	{
		if (null != m_OnClick)
		{
			m_OnClick(this);

			if (null != m_clickEffect)
			{
				m_clickEffect.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Disables clicking, then skill IDs 5 to 15 inclusive start a countdown of fSkillParam
	/// seconds, and Update dims the card when it ends. Any other skill dims the card at once.
	/// </summary>
	public void	FireSkill()
	{
		SetEnableCollider(false);

		if((5 <= m_scriptCardInfo.m_nSkillID && m_scriptCardInfo.m_nSkillID <= 15))
		{
			SetDuration(m_scriptCardInfo.fSkillParam);
		}
		else
		{
			SetEnableColor(false);
		}
	}

	/// <summary>
	/// A null cardInfo is replaced by a level 1, zero-exp card of this script type.
	/// </summary>
	public void	UpdateCardInfo(MemoryCardInfo cardInfo)
	{
		if (null != cardInfo)
		{
			m_cardInfo			= cardInfo;
		}
		else
		{
			m_cardInfo			= new MemoryCardInfo();
			m_cardInfo.nType	= m_scriptCardInfo.m_nType;
			m_cardInfo.nLevel	= 1;
			m_cardInfo.nExp		= 0;
		}
		
		if (EStyle.eS_MissionRewardDisplay == m_eStyle)
		{
			return;
		}

		if (EStyle.eS_Equipment == m_eStyle || EStyle.eS_StartFriend == m_eStyle)
		{
			// The equipment and friend styles show "Lv 5 " for level 5; other styles show just
			// "5".
			m_levelLbl.text			= m_cardInfo.nLevel.ToString("Lv # ");
		}
		else
		{
			m_levelLbl.text			= m_cardInfo.nLevel.ToString("#");
		}

		// The exp bar fill is the rate the script data gives for this level and exp; "#0%" turns
		// 0.42 into "42%", and a card at max level shows "MAX" instead.
		m_expSpr.fillAmount			= m_scriptCardInfo.GetExpRate(m_cardInfo.nLevel, m_cardInfo.nExp);

		string percentString		= null;
		if (m_cardInfo.nLevel == m_scriptCardInfo.m_nMaxLevel)
		{
			percentString		= "MAX";
		}
		else
		{
			percentString		= m_expSpr.fillAmount.ToString("#0%");
		}

		if (null != m_expLbl)
		{
			m_expLbl.text			= percentString;
		}

		if (EStyle.eS_Equipment == m_eStyle)
		{
			// In the equipment style the level label becomes, for example, "Lv 5  (42%)".
			m_levelLbl.text		= m_levelLbl.text + " (" + percentString + ")";
		}

		OnUpdateEquipMemoryCard();
	}

	private void	OnUpdateEquipMemoryCard()
	{
		if (null == m_cardInfo || null == m_equipLbl)
		{
			return;
		}

		// The equip label is shown when this card's ID matches the player's own equipped card or
		// the partner card.
		if (m_cardInfo.lID == GlobalObj.myInfo.lMyMemoryCardID)
		{
			m_equipLbl.gameObject.SetActive(true);
		}
		else if (m_cardInfo.lID == GlobalObj.myInfo.lPartnerMemoryCardID)
		{
			m_equipLbl.gameObject.SetActive(true);
		}
		else
		{
			m_equipLbl.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Switches the spin from accelerating to slowing down; speed drops by 0.5 per frame to a floor
	/// of 5, so going from 30 to 5 takes 50 frames. The card keeps moving until SetStateSpinStop is
	/// called.
	/// </summary>
	public void	SetStateSpinDecrement()
	{
		m_eSpinState	= ESpinState.eSS_SpinDecrement;
	}
	
	/// <summary>
	/// If the card is already left of its rest slot, it must wrap around first. For index 1 (rest
	/// 0) at x -30, it keeps going to -425, wraps near 325, fires the decide callback, then comes
	/// back down to 0.
	/// </summary>
	public void	SetStateSpinStop()
	{
		m_eSpinState	= ESpinState.eSS_Stop;
		
		m_bNextStop	= pos.x < (float)(m_nSpinIndex - 1) * CARD_INTERVAL;	
	}
	
	void Update() 
	{
		if (null != m_timeLbl)
		{
			// The countdown ticks down by real frame time and is clamped at zero; "#0s" rounds, so
			// 3.6 shows "4s".
			if (0f != m_fSkillDurationSecond)
			{
				m_fSkillDurationSecond -= Time.deltaTime;
				
				if (m_fSkillDurationSecond < 0f)
				{
					m_fSkillDurationSecond = 0f;
				}
				
				m_timeLbl.text		= m_fSkillDurationSecond.ToString("#0s");
			}
			else
			{
				// Runs once when the countdown reaches zero: disabling the label keeps this branch
				// from repeating, and the card is dimmed and its effect hidden.
				if (true == m_timeLbl.enabled)
				{
					m_timeLbl.enabled		= false;
					SetEnableColor(false);
					
					if (null != m_durationEffect)
					{
						m_durationEffect.SetActive(false);
					}
				}
			}	
		}

		UpdateSpin();
	}
	
	public void		SetDuration(float second)
	{
		m_fSkillDurationSecond 				= second;
		m_timeLbl.enabled					= true;
		
		if (null != m_durationEffect)
		{
			m_durationEffect.SetActive(true);
		}
	}
	
	private void	UpdateSpin()
	{
		if (EStyle.eS_Spin == m_eStyle)
		{
			if (ESpinState.eSS_None == m_eSpinState)
			{
				//nothing to do.
			}
			else
			{
				pos						= gameObject.transform.localPosition;
				// Every active state moves the card left by the current speed; the stop state
				// keeps whatever speed was reached.
				pos.x					-= m_fIncrement;
				
				switch(m_eSpinState)
				{
				case ESpinState.eSS_Stop:
					if (true == m_bNextStop)
					{
						if (pos.x <= LEFT_END_POS_X)
						{
							m_bNextStop	= false;
							// Wrapping carries the overshoot over, so x -430 becomes 320, keeping
							// the spacing between cards.
							pos.x		= RIGHT_START_POS_X + (pos.x + 425f);
							
							if (null != m_onSpinDecideCard)
							{
								m_onSpinDecideCard(this);
							}
						}
					}
					else
					{
						// Without a pending wrap, the card snaps to its rest slot once it reaches
						// or passes it, goes idle and reports the stop.
						if (pos.x <= (float)(m_nSpinIndex - 1) * CARD_INTERVAL)
						{
							pos.x					= (float)(m_nSpinIndex - 1) * CARD_INTERVAL;
							m_eSpinState			= ESpinState.eSS_None;
							m_onSpinStop(this);
						}
					}
					
					break;
				case ESpinState.eSS_SpinIncrement:
					if (pos.x <= LEFT_END_POS_X)
					{
						pos.x				= RIGHT_START_POS_X + (pos.x + 425f);
						m_onSpinChangeCard(this);
					}
					
					// Speed grows by 1 per frame, capped at 30.
					m_fIncrement++;

					if (MAX_SPEED < m_fIncrement)
					{
						m_fIncrement = MAX_SPEED;
					}
					break;
				case ESpinState.eSS_SpinDecrement:
					if (pos.x <= LEFT_END_POS_X)
					{
						pos.x				= RIGHT_START_POS_X + (pos.x + 425f);
						m_onSpinChangeCard(this);
					}
					
					m_fIncrement			-= DECREMENT;
					
					if (m_fIncrement < MIN_SPEED)
					{
						m_fIncrement		= MIN_SPEED;
					}
					break;
				}
				
				gameObject.transform.localPosition = pos;
			}
		}
	}

	/// <returns>The exp.</returns>
	public	int		GetCurExp()
	{
		return m_cardInfo.nExp;
	}
	
	/// <returns>The exp.</returns>
	public	int		GetMaxExp()
	{
		// Exp needed for the current level, as reported by the script data and truncated to int.
		return (int)m_scriptCardInfo.GetFixedExp(m_cardInfo.nLevel);
	}
		
	/// <returns>The upgrade level cost.</returns>
	public	int		GetUpgradeLevelCost()
	{
		return m_scriptCardInfo.GetUpgradeLevelCost(m_cardInfo.nLevel);
	}
	
	/// <returns>The upgrade exp cost.</returns>
	public	int		GetUpgradeExpCost(int addExp)
	{
		return m_scriptCardInfo.GetUpgradeExpCost(m_cardInfo.nLevel, addExp);
	}
}
