/*
 * Builds and drives the in-game HUD. Awake registers the controller on GlobalObj.hud and gives
 * each of the three memory card widgets its own click-effect and duration-effect instance. Init
 * resets the mechaniloid gauges, shows cards for the filled game-start slots, places controls for
 * the HUD side option, and picks slide-cursor or direction-key input. Card clicks and slide
 * gestures (through InputEventListener) become key flags via GlobalObj.hud.SetKeyDown, and
 * LateUpdate clears them with ResetKey, so a flag set in a frame can be read only until that
 * frame's LateUpdate.
 */
using UnityEngine;

public class HudPanelController : MonoBehaviour
{
	//--------------------------------------
	// Type
	//--------------------------------------
	public enum EType
	{
		/// <summary>
		/// In SetPosition this layout puts the direction keys at positive x and the cards and
		/// action buttons at negative x.
		/// </summary>
		eT_Right,
		eT_Left,
		/// <summary>
		/// SetPosition has no case for this value, so choosing it leaves every control where the
		/// scene placed it.
		/// </summary>
		eT_Both,
	}

	//--------------------------------------
	// private
	//--------------------------------------
	XF_SlideController	slideCtrl = new XF_SlideController();
	/// <summary>
	/// Receives the slide controller's gesture callbacks and turns them into HUD key flags.
	/// </summary>
	InputEventListener	m_listener = new InputEventListener();

	//--------------------------------------
	// public
	//--------------------------------------
	public EType						m_eType;                     // 左右反転 !!!
	/// <summary>
	/// Tied to slot 0 of lMemoryCardSlot; OnClickSkill compares card references against this and
	/// the next two fields to pick which key to raise.
	/// </summary>
	public MemoryCardPanelMemoryCard	myMemoryCard;                // 自分のカード
	public MemoryCardPanelMemoryCard	partnerMemoryCard;           // パートナーのカード
	public MemoryCardPanelMemoryCard	friendMemoryCard;            // 助っ人のカード
	/// <summary>
	/// This gauge, the power gauge and the swap button start disabled and hidden in every Init
	/// call.
	/// </summary>
	public GameStatePanelHPGage			robotSwapGage;               // スワップゲージ（メカニロイド）
	public GameStatePanelHPGage			robotPowGage;                // 破壊力ゲージ（メカニロイド）
	public GameStatePanelRobotSwapBtn	robotSwapBtn;                // キャラクター切り替えボタン（メカニロイド）
	/// <summary>
	/// Both action buttons get the same position in each layout.
	/// </summary>
	public GameObject					m_actionNormalBtn;           // アクション(ショット,チャージ)ボタン　通常
	public GameObject					m_actionToggleBtn;           // アクション(ショット,チャージ)ボタン　切り替え
	public GameObject					m_directionLeftBtn;          // 方向キー左
	public GameObject					m_directionRightBtn;         // 方向キー右
	/// <summary>
	/// Hidden in slide-cursor mode and shown in any other control mode.
	/// </summary>
	public GameObject					m_directionControllerRoot;   // 方向キーのルート
	[SerializeField]
	private GameObject					m_directionJumpBtn;          // 方向キージャンプ
	[SerializeField]
	private GameObject					m_attrActtionGage;           // アクションゲージ
	[SerializeField]
	private GameObject					m_attrActtionGageRoot;       // アクションゲージルート
	[SerializeField]
	private UILabel						m_missionLbl;                // ミッション説明文
	[SerializeField]
	private GameObject					m_clickEffectPfbObj;         // クリックエフェクト
	[SerializeField]
	private GameObject					m_durationEffectPfbObj;      // 持続系エフェクト
	
	void Awake()
	{
		//----------------------------------
		// 参照登録
		//----------------------------------
		GlobalObj.hud.controller	= this;

		//----------------------------------
		// カード：クリックエフェクト
		//----------------------------------
		GameObject obj = null;
		// Setting transform.parent keeps the world transform, so local position and scale are
		// reset afterwards to centre the effect on the card at its natural size.
		obj = Instantiate(m_clickEffectPfbObj) as GameObject;
		obj.transform.parent			= myMemoryCard.gameObject.transform;
		obj.transform.localPosition		= Vector3.zero;
		obj.transform.localScale		= Vector3.one;
		myMemoryCard.m_clickEffect		= obj;

		obj = Instantiate(m_durationEffectPfbObj) as GameObject;
		obj.transform.parent			= myMemoryCard.gameObject.transform;
		obj.transform.localPosition		= Vector3.zero;
		obj.transform.localScale		= Vector3.one;
		myMemoryCard.m_durationEffect	= obj;
		
		// Same parenting and reset as for my card; each card owns its own pair of effect objects.
		obj = Instantiate(m_clickEffectPfbObj) as GameObject;
		obj.transform.parent					= partnerMemoryCard.gameObject.transform;
		obj.transform.localPosition				= Vector3.zero;
		obj.transform.localScale				= Vector3.one;
		partnerMemoryCard.m_clickEffect			= obj;
		
		obj = Instantiate(m_durationEffectPfbObj) as GameObject;
		obj.transform.parent					= partnerMemoryCard.gameObject.transform;
		obj.transform.localPosition				= Vector3.zero;
		obj.transform.localScale				= Vector3.one;
		partnerMemoryCard.m_durationEffect		= obj;

		// The friend card gets its pair the same way, so all three cards hold both effect
		// references after Awake.
		obj = Instantiate(m_clickEffectPfbObj) as GameObject;
		obj.transform.parent					= friendMemoryCard.gameObject.transform;
		obj.transform.localPosition				= Vector3.zero;
		obj.transform.localScale				= Vector3.one;
		friendMemoryCard.m_clickEffect			= obj;

		obj = Instantiate(m_durationEffectPfbObj) as GameObject;
		obj.transform.parent					= friendMemoryCard.gameObject.transform;
		obj.transform.localPosition				= Vector3.zero;
		obj.transform.localScale				= Vector3.one;
		friendMemoryCard.m_durationEffect		= obj;
	}
	
	//-------------------------------------------------------
	// 初期化・破棄
	//-------------------------------------------------------
	public void Init()
	{
		//----------------------------------
		// ゲージ,ボタン初期化（メカニロイド専用）
		//----------------------------------
		robotSwapGage.SetEnable( false );
		robotPowGage.SetEnable( false );
		robotSwapBtn.gameObject.SetActive( false );
		robotSwapGage.Init();
		robotPowGage.Init();
		robotSwapBtn.Init();
		// The action gauge object must carry a GameStatePanelHPGage; GetComponent returns null
		// without one and this call then throws.
		m_attrActtionGage.GetComponent<GameStatePanelHPGage>().Init();
		
		//----------------------------------
		// カードの色更新
		//----------------------------------
		myMemoryCard.SetEnableColor( true );
		partnerMemoryCard.SetEnableColor( true );
		friendMemoryCard.SetEnableColor( true );
		SetTweener( friendMemoryCard.gameObject, true );

		//----------------------------------
		// 設定
		//----------------------------------
		SetSkill();
		// Layout comes from the saved HUD side option rather than from m_eType.
		SetPosition();

		//----------------------------------
		// 入力初期化：スライドカーソル
		//----------------------------------
		if ( GlobalObj.optionInfo.m_nControl == 0 )
		{
			slideCtrl.Init( m_listener );
			m_directionControllerRoot.SetActive( false );
		}
		//----------------------------------
		// 入力初期化：方向キー
		//----------------------------------
		else
		{
			m_directionControllerRoot.SetActive( true );
		}

		//----------------------------------
		// テキスト初期化
		//----------------------------------
		m_missionLbl.text = GlobalObj.scriptMng.GetMissionToFullString( GlobalObj.gameStartInfo.nMission );
	}

	/// <summary>
	/// Runs every time the HUD is enabled. With the tutorial flag set and the saved value for the
	/// key still 0, it shows the tutorial panel under that key and stops the game; otherwise, if
	/// the player is neither running nor standing, touch input is blocked for 3.5 seconds.
	/// </summary>
	void OnEnable()
	{
		// チュートリアルです
		if ( MobileDef.bTutorial	&&
			 ResourceManager.instance.LoadInt( "TUTORIAL_INGAMEPANEL_KEY" ) == 0 )
		{
			GlobalObj.panelMng.ShowSeq( CommonDef.EPanelID.ePID_Tutorial, "TUTORIAL_INGAMEPANEL_KEY", null );
			GameManager.SetStop( true );
		}
		else
		{
			// チュートリアルじゃない
			if ( !GameManager.IsMode( PlayerMode.RUNNING ) &&
				 !GameManager.IsMode( PlayerMode.STANDING ) )
			{
				GlobalObj.rockManUIMain.SetDisableTouchTime( 3.5f );
			}
		}
	}
	
	//-----------------------------------------------------------------
	// カードの設定
	//-----------------------------------------------------------------
	private void SetSkill()
	{
		//----------------------------------
		// カードセット
		//----------------------------------
		ScriptMemoryCardInfo card = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ];
		if ( card != null )
		{
			myMemoryCard.gameObject.SetActive( true );
			myMemoryCard.InitSkill									( card, new MemoryCardPanelMemoryCard_OnClick( OnClickSkill ), true );
		}
		else
		{
			myMemoryCard.gameObject.SetActive( false );
		}
		
		card = GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ];
		if ( card != null )
		{
			partnerMemoryCard.gameObject.SetActive( true );
			partnerMemoryCard.InitSkill								( card, new MemoryCardPanelMemoryCard_OnClick( OnClickSkill ), true );
		}
		else
		{
			partnerMemoryCard.gameObject.SetActive( false );
		}
		
		card = GlobalObj.gameStartInfo.lMemoryCardSlot[ 2 ];
		if ( card != null )
		{
			friendMemoryCard.gameObject.SetActive( true );
			// The friend card uses InitFriendSkill and passes false as the last argument, while
			// the other two pass true.
			friendMemoryCard.InitFriendSkill						( card, new MemoryCardPanelMemoryCard_OnClick( OnClickSkill ), false );
		}
		else
		{
			friendMemoryCard.gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Shows my card only if slot 0 is filled and always hides the partner card; the friend card is
	/// left as it is.
	/// </summary>
	public void ShowMyCard()
	{
		if ( GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ] != null )
			myMemoryCard.gameObject.SetActive( true );
		else
			myMemoryCard.gameObject.SetActive( false );
		partnerMemoryCard.gameObject.SetActive( false );
	}

	/// <summary>
	/// Mirror of ShowMyCard: the partner card shows only if slot 1 is filled, and my card is always
	/// hidden.
	/// </summary>
	public void ShowPartnerCard()
	{
		if ( GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ] != null )
			partnerMemoryCard.gameObject.SetActive( true );
		else
			partnerMemoryCard.gameObject.SetActive( false );
		myMemoryCard.gameObject.SetActive( false );
	}
	
	/// <summary>
	/// Plays the click sound for any card, then raises the key matching the clicked widget. My card
	/// and the partner card fire their skill at once. The friend card instead gets a 30-second
	/// duration, loses its collider so it cannot be clicked again, and has its tweeners stopped; a
	/// reference matching none of the three only plays the sound.
	/// </summary>
	private void OnClickSkill( MemoryCardPanelMemoryCard card )
	{
		GlobalObj.rockManUIMain.PlaySoundCardClick();

		if ( myMemoryCard == card )
		{
			GlobalObj.hud.SetKeyDown( CommonDef.EHudKey.eHK_FireMyCard );
			card.FireSkill();
		}		
		else if ( partnerMemoryCard == card )
		{
			GlobalObj.hud.SetKeyDown( CommonDef.EHudKey.eHK_FireMyCard02 );
			card.FireSkill();	            
		}		
		else if ( friendMemoryCard == card )
		{
			GlobalObj.hud.SetKeyDown( CommonDef.EHudKey.eHK_FireFriendCard );
			card.SetDuration( 30.0f );
			card.SetEnableCollider( false );
			SetTweener( card.gameObject, false );
		}
	}

	/// <summary>
	/// GetComponentsInChildren with true also finds tweeners on inactive children and on obj
	/// itself. Each tweener object's scale is reset to 1 so a tween stopped mid-animation does not
	/// leave it enlarged or shrunk.
	/// </summary>
	private void SetTweener( GameObject obj, bool bState )
	{
		UITweener[] uiTweenerDim = obj.GetComponentsInChildren< UITweener >( true ) as UITweener[];
		for ( int uiTweenerDimIdx = 0; uiTweenerDimIdx < uiTweenerDim.Length; uiTweenerDimIdx++ ) 
		{
			uiTweenerDim[ uiTweenerDimIdx ].gameObject.transform.localScale = new Vector3( 1, 1, 1 );
			uiTweenerDim[ uiTweenerDimIdx ].enabled = bState;
		}
	}
	
	/// <summary>
	/// The integer option is cast by enum order, so 0 gives eT_Right and 1 gives eT_Left. Left
	/// negates each x, but the cards are swapped too: in Right my card sits at -190 and the partner
	/// at -100, in Left at 100 and 190, so my card stays left of the partner in both.
	/// </summary>
	private void SetPosition()
	{
		switch ( ( EType ) GlobalObj.optionInfo.m_nHudPos )
		{
		//----------------------------------
		// 右反転
		//----------------------------------
		case EType.eT_Right:
			myMemoryCard.transform.localPosition			= new Vector3( -190, -435, 0 );
			partnerMemoryCard.transform.localPosition		= new Vector3( -100, -435, 0 );
			friendMemoryCard.transform.localPosition		= new Vector3( -200, -200, 0 );
			m_actionNormalBtn.transform.localPosition		= new Vector3( -160,  120, 0 );
			m_actionToggleBtn.transform.localPosition		= new Vector3( -160,  120, 0 );
			m_directionLeftBtn.transform.localPosition		= new Vector3(   70,   90, 0 );
			m_directionRightBtn.transform.localPosition		= new Vector3(  185,   90, 0 );
			m_directionJumpBtn.transform.localPosition		= new Vector3(  130,  190, 0 );
			m_attrActtionGage.transform.localPosition		= new Vector3(   80, -450, 0 );
			// Left turns the gauge root 180 degrees about Y, mirroring it horizontally, while
			// Right keeps it unrotated.
			m_attrActtionGageRoot.transform.localEulerAngles= new Vector3(    0,    0, 0 );
			break;
		
		//----------------------------------
		// 左反転
		//----------------------------------
		case EType.eT_Left:
			myMemoryCard.transform.localPosition			= new Vector3(  100, -435, 0 );
			partnerMemoryCard.transform.localPosition		= new Vector3(  190, -435, 0 );
			friendMemoryCard.transform.localPosition		= new Vector3(  200, -200, 0 );
			m_actionNormalBtn.transform.localPosition		= new Vector3(  160,  120, 0 );
			m_actionToggleBtn.transform.localPosition		= new Vector3(  160,  120, 0 );
			m_directionLeftBtn.transform.localPosition		= new Vector3( -185,   90, 0 );
			m_directionRightBtn.transform.localPosition		= new Vector3(  -70,   90, 0 );
			m_directionJumpBtn.transform.localPosition		= new Vector3( -130,  190, 0 );
			m_attrActtionGage.transform.localPosition		= new Vector3(  -80, -450, 0 );
			m_attrActtionGageRoot.transform.localEulerAngles= new Vector3(    0,  180, 0 );
			break;
		}
	}

	/// <summary>
	/// Runs the slide controller only under the same control-option condition in which Init
	/// initialised it.
	/// </summary>
	void Update()
	{
		//----------------------------------
		// 入力更新：スライドカーソル
		//----------------------------------
		if ( 0 == GlobalObj.optionInfo.m_nControl )
		{
			slideCtrl.Run();
		}
	}

	//-------------------------------------------------------
	// 最終化
	//-------------------------------------------------------
	void LateUpdate()
	{
		//------------------------------------
        // キーフラグクリア
		//------------------------------------
		GlobalObj.hud.ResetKey();
	}
};





//-------------------------------------------------------
// InputEventListener
//-------------------------------------------------------
class InputEventListener : XF_IInputEventListener
{
	/// <summary>
	/// A tap becomes the click key.
	/// </summary>
	public override void OnClick()
	{
		GlobalObj.hud.SetKeyDown( CommonDef.EHudKey.eHK_Click );
	}
	
	/// <summary>
	/// Long presses raise no key.
	/// </summary>
	public override void OnLongClick()
	{
	}
	
	/// <summary>
	/// Double clicks raise no key.
	/// </summary>
	public override void OnDubbleClick()
	{
	}
	
	/// <summary>
	/// Sliding up raises the jump key.
	/// </summary>
	public override void OnUp()
	{
		GlobalObj.hud.SetKeyDown( CommonDef.EHudKey.eHK_Jump );
	}
	
	/// <summary>
	/// Sliding down raises the down-arrow key.
	/// </summary>
	public override void OnDown()
	{
		GlobalObj.hud.SetKeyDown( CommonDef.EHudKey.eHK_DownArrow );
	}
	
	public override void OnLeft()
	{
		GlobalObj.hud.SetKeyDown( CommonDef.EHudKey.eHK_LeftArrow );
	}
	
	public override void OnRight()
	{
		GlobalObj.hud.SetKeyDown( CommonDef.EHudKey.eHK_RightArrow );
	}
}
