/*
 * Sets up and runs the shared state of a game stage. On its first Awake it reads comma-separated
 * resource tables for sounds, objects, bullets, effects and animation events into static lists,
 * which stay loaded across later scene loads. It then builds the player and partner from the
 * PlayerInfo table plus memory-card bonuses. Other scripts use the static members: pause and mode
 * flags, game-buff bits, effect and sound lookups by list position, enemy summoning, and
 * SetPlayData, which copies the run's counters into the end-of-game record and loads the lobby
 * scene. Instance methods also keep a string table that is saved and loaded as encrypted line
 * pairs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Globalization;

public class GameManager : MonoBehaviour
{
	public const float FRAMETIME_STEP = 0.02f;
	public const float TRACK_WIDTH = 2.4f;
	public const float ACTION_SPEED = 0.5f;

	/// <summary>
	/// Object category codes. GetPlayData compares them with ObjInfo.nType, so they must match the
	/// type column of the ObjectInfo table.
	/// </summary>
	public const int EVENT_OBJ = 1;
	public const int OBSTACLE_OBJ = 2;
	public const int ENEMY_OBJ = 3;
	public const int ITEM_OBJ = 4;
	public const int BOSS_OBJ = 5;
	public const int PLAYER_OBJ = 6;

	// 关卡类型 (GameEndInfo.nStageType : 0 普通, 2 = 按时间排行的关卡, NetworkDefine._RANK_TYPE.RANK_TYPE_SPEED_ALL)
	public enum STAGE_ACTION { NORMAL = 0, BOSS = 2 };

	/// <summary>
	/// Per-run counters. InitPlayData zeroes them in Start, and SetPlayData copies them to
	/// GlobalObj.gameEndInfo. Its nObj array is sized in LoadObjectFile and its fTime array in
	/// LoadPlayerFile, so both exist only after Awake has loaded those tables.
	/// </summary>
	public static PlayData m_sPlayData;
	public static PlayerMode m_ePlayerMode;

	public static GameObject m_oPlayer = null;
	public static GameObject m_oPartner = null;
	public static Player m_sPlayer = null;
	public static Character m_sCharacter = null;
	public static GameObject m_oNavigation;
	public static GameObject m_oMapManager;
	public static GameObject m_oCameraManager;
	public static GameObject m_oScriptManager;
	public static CameraManager m_sCameraManager;

	/// <summary>
	/// Static tables filled once by the loaders and indexed by list position. Effect positions
	/// follow the EffectInfo row order. Sound positions do not follow the SoundInfo row order,
	/// because rows whose clip fails to load are skipped.
	/// </summary>
	public static List<ObjInfo> m_sObjInfo = null;
	public static List<ObjModel> m_oObjList = null;
	public static List<SoundInfo> m_sSoundList = null;
	public static List<BulletInfo> m_sBulletInfo = null;
	public static List<GameObject> m_oEffectList = null;
	public static List<GameObject> m_oSummonList = null;
	/// <summary>
	/// Guards the one-time table load. It becomes true only after all five loaders succeed, so an
	/// Awake that fails part way leaves it false, and the next Awake reallocates the lists and
	/// loads again.
	/// </summary>
	public static bool m_bLoad = false;
	public static bool m_bStop = false;
	public static bool m_bPause = false;
	public static bool m_bSummon = false;
	public static Vector3 m_vTarDir = Vector3.zero;
	public static Vector3 m_vMoveDir = Vector3.zero;
	public static Vector3 m_vVelocity = Vector3.zero;
	public static Vector3 m_vNavigation = Vector3.zero;
	public static int m_nGBuff;
	public static int m_nPlayer;
	public static int m_nPartner;
	public static int m_nMission;
	/// <summary>
	/// Used by SummonEnemy, where m_nTrack * 2 + 1 is the number of lanes to pick from. With the
	/// reset value 1 that gives three lanes, numbered 0 to 2.
	/// </summary>
	public static int m_nTrack = 1;
	public static float m_fGravity = 1.0f;
	public static float m_fDistance = 0;
	public static float m_fBossNum = 1;
	public static float m_fAction = 0.0f;
	public static float m_fHPDrop = 0.0f;
	public static float m_fItemDrop = 0.0f;

	private static string IV = "4621698046216980";
	private static string KEY = "46216980462169804621698046216980";
	/// <summary>
	/// The key/value table that LoadFile fills and SaveFile writes. It is static, so its contents
	/// outlive this component.
	/// </summary>
	private static Hashtable m_hsTable = new Hashtable();

	void Awake()
	{
		Application.targetFrameRate = 60;

		// These card-skill values are rebuilt by GetCardData during LoadPlayerFile. Zeroing them
		// here stops bonuses from an earlier stage from carrying over, because slot 1 adds onto
		// whatever is already stored.
		m_fAction = 0;
		m_fHPDrop = 0;
		m_fItemDrop = 0;

		// 应用程序启动时调用
		m_oNavigation = GameObject.FindWithTag( "Navigation" );
		m_oMapManager = GameObject.FindWithTag( "MapManager" );
		m_oCameraManager = GameObject.FindWithTag( "CameraManager" );
		m_oScriptManager = GameObject.FindWithTag( "ScriptManager" );
		if (( m_sCameraManager = m_oCameraManager.GetComponent<CameraManager>()) == null)
		{
		}

		// The lists are allocated only on the first load. After that the static tables and the
		// model cache in m_oObjList are reused. The loaders run in sequence, and any failure
		// returns at once, which skips player creation and the fade-in listener as well.
		if ( m_bLoad == false )
		{
			m_oObjList = new List<ObjModel>();
			m_sObjInfo = new List<ObjInfo>();
			m_sSoundList = new List<SoundInfo>();
			m_sBulletInfo = new List<BulletInfo>();
			m_oEffectList = new List<GameObject>();

			// 音频信息
			if ( !LoadSoundFile( "SoundInfo" ) )
			{
				return;
			}

			// 物件信息
			if ( !LoadObjectFile( "ObjectInfo" ) )
			{
				return;
			}

			// 子弹信息
			if ( !LoadBulletFile( "BulletInfo" ) )
			{
				return;
			}

			// 特效信息
			if ( !LoadEffectFile( "EffectInfo" ) )
			{
				return;
			}

			// 动画事件信息
			if ( !LoadAnimationEventFile( "AnimationEvent" ) )
			{
				return;
			}
			m_bLoad = true;
		}

		// Slot 0 is the character being controlled and slot 1 is the partner. Both are located by
		// matching the first column of PlayerInfo.
		m_nPlayer = GlobalObj.gameStartInfo.nRobotSlot[0];
		m_nPartner = GlobalObj.gameStartInfo.nRobotSlot[1];
		m_nMission = GlobalObj.gameStartInfo.nMission;

		// 玩家信息
		LoadPlayerFile( "PlayerInfo", m_nPlayer, m_nPartner );

		m_ePlayerMode = PlayerMode.STANDBY;
		m_nGBuff = 0;
		m_nTrack = 1;
		m_fDistance = 0;
		m_fBossNum = 1;

		m_oSummonList = new List<GameObject>();

		// Registered on every Awake and removed in OnDestroy. When the fade-in ends, OnFadeInEnd
		// tells the current player object to change state.
		SwEventManager.instance.AddListener("EVENT_NOTIFY_BLIND_FADEIN_END", new SwEvent_void(OnFadeInEnd));
	}

	void OnFadeInEnd()
	{
		if(m_oPlayer)
		{
			m_oPlayer.SendMessageUpwards("SetState", 10, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void Start() 
	{
		m_vTarDir = Vector3.zero;
		m_vMoveDir = Vector3.zero;
		m_vVelocity = Vector3.zero;
		m_vNavigation = Vector3.zero;
		m_bStop = false;
		m_bPause = false;
		m_bSummon = false;

		// 游戏结果清空
		InitPlayData();
	}

	/// <summary>
	/// Only the player objects are destroyed here. The static resource lists stay loaded for the
	/// next scene.
	/// </summary>
	void OnDestroy()
	{
		if ( m_oPlayer != null )
		{
			Destroy( m_oPlayer );
			m_oPlayer = null;
		}

		if ( m_oPartner != null )
		{
			Destroy( m_oPartner );
			m_oPartner = null;
		}

		SwEventManager.instance.RemoveListener("EVENT_NOTIFY_BLIND_FADEIN_END", new SwEvent_void(OnFadeInEnd));
	}

	/// <summary>
	/// The tables are kept across scene loads, so they are released only here, when the application
	/// quits.
	/// </summary>
	void OnApplicationQuit()
	{
		// 应用程序结束时调用
		if ( m_oObjList != null )
		{
			m_oObjList.Clear();
			m_oObjList = null;
		}

		if ( m_sObjInfo != null )
		{
			m_sObjInfo.Clear();
			m_sObjInfo = null; 
		}

		if ( m_sSoundList != null )
		{
			m_sSoundList.Clear();
			m_sSoundList = null;
		}

		if ( m_sBulletInfo != null )
		{
			m_sBulletInfo.Clear();
			m_sBulletInfo = null;
		}

		if ( m_oEffectList != null )
		{
			m_oEffectList.Clear();
			m_oEffectList = null;
		}
	}

	// 完全暂停
	public static bool IsStop()
	{
		return m_bStop;
	}

	// 不完全暂停
	public static bool IsPause()
	{
		return m_bPause;
	}

	// 完全暂停
	public static void SetStop( bool bState )
	{
		// Sets the full-stop flag only. No objects are notified; other code reads it through
		// IsStop.
		m_bStop = bState;
	}

	// 不完全暂停
	public static void SetPause( bool bPause )
	{
		GameObject player = null;
		GameObject[] oEnemy = null;
		m_bPause = bPause;

		// 判断玩家是否被暂停
		player = GameObject.FindGameObjectWithTag( "Player" );
		if ( player != null )
		{
			player.SendMessage( "RecvPause", ( m_bPause == true ? false : true ), SendMessageOptions.DontRequireReceiver );
		}
		
		// 判断敌人是否被暂停
		oEnemy = GameObject.FindGameObjectsWithTag( "Enemy" );
		foreach ( GameObject oObj in oEnemy )
		{
			oObj.SendMessage( "RecvPause", ( m_bPause == true ? false : true ), SendMessageOptions.DontRequireReceiver );
		}
	}

	/// <summary>
	/// Entering EVENTING also sends SetAuto(false) to the current player. Every other mode only
	/// stores the value.
	/// </summary>
	public static void SetMode( PlayerMode eMode )
	{
		m_ePlayerMode = eMode;
		if ( m_ePlayerMode == PlayerMode.EVENTING )
		{
			m_oPlayer.SendMessage( "SetAuto", false, SendMessageOptions.DontRequireReceiver );
		}
	}

	public static bool IsMode( PlayerMode eMode )
	{
		return ( m_ePlayerMode == eMode ? true : false );
	}

	// 游戏Buff
	public static void SetGameBuff( GameBuff eGBuff )
	{
		// Sets one bit per buff, using the enum value masked to 0–31. For example, a buff with
		// value 3 ORs in 1 << 3 = 8, so m_nGBuff 0 becomes 8, and DelGameBuff on the same buff
		// clears it back to 0.
		m_nGBuff |= ( 1 << ( ( int )( eGBuff ) & 31 ));
		Debug.LogError("GameManager.cs SetGameBuff() : m_nGBuff = " + m_nGBuff);
	}

	public static void DelGameBuff( GameBuff eGBuff )
	{
		m_nGBuff &= ~( 1 << ( ( int )( eGBuff ) & 31 ));
		Debug.LogError("GameManager.cs DelGameBuff() : m_nGBuff = " + m_nGBuff);
	}

	public static bool IsGameBuff( GameBuff eGBuff )
	{
		// There is no explicit & 31 here, but C# already masks an int shift count to its low five
		// bits, so this tests the same bit that SetGameBuff sets.
		return (( m_nGBuff & ( 1 << ( int )( eGBuff ))) > 0 ? true : false );
	}

	// 游戏结束
	public static void SetPlayData( bool bResult )
	{
		// HP is read from m_sCharacter, which SwapPlayer retargets, so this records the character
		// that is active when the run ends.
		m_sPlayData.nMHP = m_sCharacter.GetHP();
		m_sPlayData.nMaxHP = m_sCharacter.GetMaxHP();

		GlobalObj.hud.InitMsg();
		GlobalObj.hud.timeLbl.StopTime();

		// 游戏结果
		GlobalObj.gameEndInfo.nRCoin = m_sPlayData.nCoin;
		GlobalObj.gameEndInfo.nScore = m_sPlayData.nScore;
		GlobalObj.gameEndInfo.nLastHP = m_sPlayData.nMHP;
		GlobalObj.gameEndInfo.nMaxHP = m_sPlayData.nMaxHP;
		GlobalObj.gameEndInfo.nJumpCnt = m_sPlayData.nJump;
		GlobalObj.gameEndInfo.nSkillCnt = m_sPlayData.nSkill;
		GlobalObj.gameEndInfo.nAttrActionCnt = m_sPlayData.nAction;
		GlobalObj.gameEndInfo.nBossKillCnt = GetPlayData( BOSS_OBJ );
		GlobalObj.gameEndInfo.nEnemyKillCnt = GetPlayData( ENEMY_OBJ );
		GlobalObj.gameEndInfo.nObstacleCnt = GetPlayData( OBSTACLE_OBJ );
		// Elapsed time from the HUD timer, rounded to whole seconds. For example, 83.6 becomes 84.
		GlobalObj.gameEndInfo.nSecond = Mathf.RoundToInt( GlobalObj.hud.timeLbl.GetTime() );
		GlobalObj.gameEndInfo.bMissionResult = bResult;
		
		// Loading the lobby scene destroys this component, and OnDestroy then removes both player
		// objects.
		Application.LoadLevel( "RockManLobby" );
	}

	/// <summary>
	/// Adds up kill counters for objects of one category. nObj has one entry fewer than m_sObjInfo,
	/// and nObj[i] pairs with row i + 1, so row 0 has no counter. For example, with 10 object rows,
	/// nObj has 9 entries, and nObj[0] counts the object in row 1.
	/// </summary>
	public static int GetPlayData( int nType )
	{ 
		int nCount = 0;

		for ( int i = 0; i < m_sPlayData.nObj.Length; i++ )
		{
			if ( m_sObjInfo[ i + 1 ].nType == nType )
			{
				nCount += m_sPlayData.nObj[ i ];
			}
		}

		return nCount;
	}

	/// <summary>
	/// Swaps the player and partner references. The incoming object is activated 0.7 units above
	/// the outgoing one and told about the swap, m_sCharacter is repointed, and the outgoing object
	/// is notified and then hidden. Each call adds one to nSwap.
	/// </summary>
	public static void SwapPlayer( SwapInfo sSwapInfo )
	{
		GameObject oPlayer = m_oPlayer;
		m_oPlayer = m_oPartner;
		m_oPartner = oPlayer;

		m_oPlayer.SetActive( true );
		m_oPlayer.transform.position = m_oPartner.transform.position + ( Vector3.up * 0.7f );
		m_oPlayer.SendMessage( "RecvSwap", sSwapInfo, SendMessageOptions.DontRequireReceiver );
		m_sCharacter = m_oPlayer.GetComponent<Character>();

		m_oPartner.SendMessage( "RecvPartner", SendMessageOptions.DontRequireReceiver );
		m_oPartner.SetActive( false );

		m_sPlayData.nSwap++;
	}

	/// <summary>
	/// Returns the table's lines split on '\n', or null if the asset is missing. Every loader
	/// iterates to Length - 1, so the last piece of the split, the text after the final newline, is
	/// never parsed.
	/// </summary>
	public static string[] LoadResFile( string sFileName )
	{
		string[] list;
		TextAsset resFile = null;

		resFile = ResourceManager.instance.Load_Info<TextAsset>( sFileName );
		if ( resFile == null )
		{
			return null;
		}

		list = resFile.text.Split( "\n"[ 0 ] );

		return list;
	}

	/// <summary>
	/// Builds the combined bonus from both memory-card slots. Slot 0 assigns and slot 1 adds.
	/// Skills 151–154 are not passed on as card skills; they feed the static drop and action values
	/// instead. Any other skill ID becomes nSkill for slot 0 or nSubSkill for slot 1. Stats of an
	/// empty slot simply contribute nothing.
	/// </summary>
	public void GetCardData( ref CardData sCardData )
	{
		sCardData.fHP = 0;
		sCardData.fAT = 0;
		sCardData.fDE = 0;
		sCardData.fAS = 0;
		sCardData.fSP = 0;
		sCardData.fAC = 0;
		sCardData.fJH = 0;
		sCardData.fRA = 0;
		sCardData.fAP = 0;
		sCardData.fOR = 0;
		sCardData.nSkill = 0;
		sCardData.fParam = 0;
		sCardData.nSubSkill = 0;
		sCardData.fSubParam = 0;

		if ( GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ] != null )
		{
			sCardData.fHP = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].nAttrMaxEnergy;
			sCardData.fAT = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fAttrAttack;
			sCardData.fDE = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fAttrDefence;
			sCardData.fAS = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fAttrAttackSpeed;
			sCardData.fSP = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fAttrAttackSpeed;
			sCardData.fAC = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fAttrAccelelation;
			sCardData.fJH = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fAttrJump;
			sCardData.fRA = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fAttrReactivity;
			sCardData.fAP = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fAttrPower;
			sCardData.fOR = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fAttrOverload;
			// For skill 154 the parameter is taken from m_fSkillParam; the other cases read
			// fSkillParam. For example, slot 0 with 153 and slot 1 with 151, both with parameter
			// 0.1, give m_fItemDrop 0.2 and m_fHPDrop 0.1.
			switch ( GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].m_nSkillID )
			{
				case 151:
				case 152:
					m_fItemDrop = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fSkillParam;
					break;
				case 153:
					m_fItemDrop = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fSkillParam;
					m_fHPDrop = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fSkillParam;
					break;
				case 154:
					m_fAction = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].m_fSkillParam;
					break;
				default:
					sCardData.nSkill = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].m_nSkillID;
					sCardData.fParam = GlobalObj.gameStartInfo.lMemoryCardSlot[ 0 ].fSkillParam;
					break;
			}
		}

		if ( GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ] != null )
		{
			sCardData.fHP += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].nAttrMaxEnergy;
			sCardData.fAT += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fAttrAttack;
			sCardData.fDE += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fAttrDefence;
			sCardData.fAS += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fAttrAttackSpeed;
			sCardData.fSP += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fAttrAttackSpeed;
			sCardData.fAC += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fAttrAccelelation;
			sCardData.fJH += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fAttrJump;
			sCardData.fRA += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fAttrReactivity;
			sCardData.fAP += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fAttrPower;
			sCardData.fOR += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fAttrOverload;
			switch ( GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].m_nSkillID )
			{
				case 151:
				case 152:
					m_fItemDrop += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fSkillParam;
					break;
				case 153:
					m_fItemDrop += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fSkillParam;
					m_fHPDrop += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fSkillParam;
					break;
				case 154:
					m_fAction += GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].m_fSkillParam;
					break;
				default:
					sCardData.nSubSkill = GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].m_nSkillID;
					sCardData.fSubParam = GlobalObj.gameStartInfo.lMemoryCardSlot[ 1 ].fSkillParam;
					break;
			}
		}
	}

	/// <summary>
	/// Reads a single slot, used for the partner. Unlike the two-slot overload, it passes every
	/// skill ID through to nSkill, including 151–154, and updates no statics. An empty slot leaves
	/// sCardData unchanged, which is why the caller passes in a fresh CardData.
	/// </summary>
	public void GetCardData( int nSlotType, ref CardData sCardData )
	{
		if ( GlobalObj.gameStartInfo.lMemoryCardSlot[nSlotType] == null )
		{
			return;
		}
		
		sCardData.fHP = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].nAttrMaxEnergy;
		sCardData.fAT = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].fAttrAttack;
		sCardData.fDE = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].fAttrDefence;
		sCardData.fAS = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].fAttrAttackSpeed;
		sCardData.fSP = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].fAttrAttackSpeed;
		sCardData.fAC = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].fAttrAccelelation;
		sCardData.fJH = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].fAttrJump;
		sCardData.fRA = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].fAttrReactivity;
		sCardData.fAP = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].fAttrPower;
		sCardData.fOR = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].fAttrOverload;

		sCardData.nSkill = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].m_nSkillID;
		sCardData.fParam = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].fSkillParam;
		if(GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].m_nSkillID == 154)
		{
			sCardData.fParam = GlobalObj.gameStartInfo.lMemoryCardSlot[ nSlotType ].m_fSkillParam;
		}
	}

	/// <summary>
	/// Requires nObj and fTime to be allocated already, because Array.Clear is called on both.
	/// Awake's loaders create them, so this must run after a successful Awake.
	/// </summary>
	void InitPlayData()
	{
		m_sPlayData.nCoin = 0;
		m_sPlayData.nScore = 0;
		m_sPlayData.nSwap = 0;
		m_sPlayData.nJump = 0;
		m_sPlayData.nCard = 0;
		m_sPlayData.nSkill = 0;
		m_sPlayData.nAction = 0;
		m_sPlayData.nFriend = 0;
		Array.Clear( m_sPlayData.nObj, 0, m_sPlayData.nObj.Length );
		Array.Clear( m_sPlayData.fTime, 0, m_sPlayData.fTime.Length );
	}

	/// <summary>
	/// Scans PlayerInfo for the row matching nNum, the player with both card slots, and the row
	/// matching nSub, the partner with slot 1 only. It returns true as soon as both objects exist,
	/// so later rows are not read. If nNum equals nSub, only the player branch matches and the
	/// method returns false.
	/// </summary>
	bool LoadPlayerFile( string sFileName, int nNum, int nSub )
	{ 
		int	index = 0;
		string[] strArray;
		string[] list;
		CardData cardData = new CardData();
		
		list = LoadResFile( sFileName );
		if ( list == null )
		{
			return false;
		}

		if ( m_sPlayData.fTime == null )
		{
			// Allocated once, with one entry per parsed PlayerInfo row. Because the array is
			// static, later stages reuse it and only clear it.
			m_sPlayData.fTime = new float[ list.Length - 1 ];
		}

		for ( int i = 0; i < list.Length - 1; i++ )
		{
			strArray = list[i].Split( ","[ 0 ] );
			index = int.Parse( strArray[0].Trim() );
			if ( index == nNum )
			{
				CharInfo sCharInfo;
				PlayerInfo sPlayerInfo;

				this.GetCardData( ref cardData );

				sCharInfo.nIndex = index;
				sCharInfo.fHP = float.Parse( strArray[ 2 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fHP;
				sCharInfo.fAT = float.Parse( strArray[ 3 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fAT;
				sCharInfo.fDE = float.Parse( strArray[ 4 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fDE;
				sCharInfo.nType = int.Parse( strArray[ 5 ].Trim() );
				sCharInfo.fAS = float.Parse( strArray[ 6 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fAS;
				// Card skills below 100 go to the character record, and skills of 100 or more go
				// to the player record as actions. For example, skill 42 sets nCard 42 and nAction
				// 0, while skill 120 sets nCard 0 and nAction 120.
				sCharInfo.nCard = ( cardData.nSkill < 100 ? cardData.nSkill : 0 );
				sCharInfo.fValue = ( cardData.nSkill < 100 ? cardData.fParam : 0 );
				sCharInfo.nSubCard = ( cardData.nSubSkill < 100 ? cardData.nSubSkill : 0 );
				sCharInfo.fSubValue = ( cardData.nSubSkill < 100 ? cardData.fSubParam : 0 );

				sPlayerInfo.fSP = float.Parse( strArray[ 7 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fSP;
				sPlayerInfo.fAC = float.Parse( strArray[ 8 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fAC;
				sPlayerInfo.nSA = int.Parse( strArray[ 9 ].Trim() );
				sPlayerInfo.fJH = float.Parse( strArray[ 10 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fJH;
				sPlayerInfo.fJS = float.Parse( strArray[ 11 ].Trim(), CultureInfo.InvariantCulture );
				sPlayerInfo.fRA = float.Parse( strArray[ 12 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fRA;
				sPlayerInfo.fAP = float.Parse( strArray[ 13 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fAP;
				sPlayerInfo.fOR = float.Parse( strArray[ 14 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fOR;
				sPlayerInfo.nAction = ( cardData.nSkill < 100 ? 0 : cardData.nSkill );
				sPlayerInfo.fValue = ( cardData.nSkill < 100 ? 0 : cardData.fParam );
				sPlayerInfo.nSubAction = ( cardData.nSubSkill < 100 ? 0 : cardData.nSubSkill );
				sPlayerInfo.fSubValue = ( cardData.nSubSkill < 100 ? 0 : cardData.fSubParam );
				sPlayerInfo.bActive = true;
				
				// The prefab path comes from column 1. A Player component is added at runtime, and
				// its configuration arrives through the RecvInit and RecvPlayerInfo messages sent
				// just below.
				m_oPlayer = Instantiate( Resources.Load( strArray[ 1 ].Trim(), typeof( GameObject )) as GameObject, new Vector3 ( 0, 0, 0 ), Quaternion.Euler( Vector3.zero )) as GameObject;
				m_sCharacter = m_oPlayer.GetComponent<Character>();
				m_sCharacter.enabled = true;
				m_oPlayer.AddComponent<Player>();
				m_sPlayer = m_oPlayer.GetComponent<Player>();
				
				m_oPlayer.SendMessage( "RecvInit", sCharInfo, SendMessageOptions.DontRequireReceiver );
				m_oPlayer.SendMessage( "RecvPlayerInfo", sPlayerInfo, SendMessageOptions.DontRequireReceiver );
			}
			else if ( index == nSub )
			{
				CharInfo sCharInfo;
				PlayerInfo sPlayerInfo;

				cardData = new CardData();
				this.GetCardData( 1, ref cardData );

				sCharInfo.nIndex = index;
				sCharInfo.fHP = float.Parse( strArray[ 2 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fHP;
				sCharInfo.fAT = float.Parse( strArray[ 3 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fAT;
				sCharInfo.fDE = float.Parse( strArray[ 4 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fDE;
				sCharInfo.nType = int.Parse( strArray[ 5 ].Trim() );
				sCharInfo.fAS = float.Parse( strArray[ 6 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fAS;
				sCharInfo.nCard = ( cardData.nSkill < 100 ? cardData.nSkill : 0 );
				sCharInfo.fValue = ( cardData.nSkill < 100 ? cardData.fParam : 0 );
				sCharInfo.nSubCard = ( cardData.nSubSkill < 100 ? cardData.nSubSkill : 0 );
				sCharInfo.fSubValue = ( cardData.nSubSkill < 100 ? cardData.fSubParam : 0 );
			
				sPlayerInfo.fSP = float.Parse( strArray[ 7 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fSP;
				sPlayerInfo.fAC = float.Parse( strArray[ 8 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fAC;
				sPlayerInfo.nSA = int.Parse( strArray[ 9 ].Trim() );
				sPlayerInfo.fJH = float.Parse( strArray[ 10 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fJH;
				sPlayerInfo.fJS = float.Parse( strArray[ 11 ].Trim(), CultureInfo.InvariantCulture );
				sPlayerInfo.fRA = float.Parse( strArray[ 12 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fRA;
				sPlayerInfo.fAP = float.Parse( strArray[ 13 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fAP;
				sPlayerInfo.fOR = float.Parse( strArray[ 14 ].Trim(), CultureInfo.InvariantCulture ) + cardData.fOR;
				sPlayerInfo.nAction = ( cardData.nSkill < 100 ? 0 : cardData.nSkill );
				sPlayerInfo.fValue = ( cardData.nSkill < 100 ? 0 : cardData.fParam );
				sPlayerInfo.nSubAction = ( cardData.nSubSkill < 100 ? 0 : cardData.nSubSkill );
				sPlayerInfo.fSubValue = ( cardData.nSubSkill < 100 ? 0 : cardData.fSubParam );
				sPlayerInfo.bActive = false;

				m_oPartner = Instantiate ( Resources.Load( strArray[ 1 ].Trim(), typeof( GameObject )) as GameObject, new Vector3 ( 0, 0, 0 ), Quaternion.Euler( Vector3.zero )) as GameObject;
				// This local variable shadows the static m_sCharacter, so the static keeps
				// pointing at the main player. The partner's Player component is not stored in
				// m_sPlayer either.
				Character m_sCharacter = m_oPartner.GetComponent<Character>();
				m_sCharacter.enabled = true;
				m_oPartner.AddComponent<Player>();
				
				m_oPartner.SendMessage( "RecvInit", sCharInfo, SendMessageOptions.DontRequireReceiver );
				m_oPartner.SendMessage( "RecvPlayerInfo", sPlayerInfo, SendMessageOptions.DontRequireReceiver );
			}

			// Checked on every row, so the scan stops at the first point where both the player and
			// partner exist.
			if ( m_oPlayer && m_oPartner )
			{
				return true;
			}
		}

		return false;
	}

	bool LoadObjectFile( string sFileName )
	{ 
		string[] strArray;
		string[] list;

		list = LoadResFile( sFileName );
		if ( list == null )
		{
			return false;
		}

		for ( int i = 0; i < list.Length - 1; i++ )
		{
			ObjInfo sObjInfo;

			strArray = list[i].Split( ","[ 0 ] );

			sObjInfo.nIndex = int.Parse( strArray[ 0 ].Trim() );
			// Models are cached by resource path in m_oObjList. A path seen before reuses the same
			// list position. A path of "0", or one that fails to load, leaves nModel at -1.
			if ( (sObjInfo.nModel = FindModel( strArray[ 1 ].Trim() )) == -1 )
			{
				sObjInfo.nModel = LoadModel( strArray[ 1 ].Trim() );
			}
			sObjInfo.nType = int.Parse( strArray[ 2 ].Trim() );
			sObjInfo.fHP = float.Parse( strArray[ 3 ].Trim(), CultureInfo.InvariantCulture );
			sObjInfo.fAT = float.Parse( strArray[ 4 ].Trim(), CultureInfo.InvariantCulture );
			sObjInfo.fDE = float.Parse( strArray[ 5 ].Trim(), CultureInfo.InvariantCulture );
			sObjInfo.nAI = int.Parse( strArray[ 6 ].Trim() );
			sObjInfo.nBullet = int.Parse( strArray[ 7 ].Trim() );
			sObjInfo.nBulCnt = int.Parse( strArray[ 8 ].Trim() );
			sObjInfo.fAS = float.Parse( strArray[ 9 ].Trim(), CultureInfo.InvariantCulture );
			sObjInfo.fPercent = float.Parse( strArray[ 10 ].Trim(), CultureInfo.InvariantCulture );
			sObjInfo.nItem = int.Parse( strArray[ 11 ].Trim() );
			sObjInfo.nScore = int.Parse( strArray[ 12 ].Trim() );
      
			m_sObjInfo.Add( sObjInfo );
		}

		if ( m_sPlayData.nObj == null )
		{
			// Sized from the first load and never resized. It has one counter per object row
			// except row 0, matching the i + 1 offset in GetPlayData.
			m_sPlayData.nObj = new int[ m_sObjInfo.Count - 1 ];
		}

		return true;
	}

	bool LoadBulletFile( string sFileName )
	{ 
		string[] strArray;
		string[] list;

		list = LoadResFile( sFileName );
		if ( list == null )
		{
			return false;
		}

		for ( int i = 0; i < list.Length - 1; i++ )
		{
			BulletInfo sBulletInfo;

			strArray = list[i].Split( ","[ 0 ] );

			sBulletInfo.nIndex = int.Parse( strArray[ 0 ].Trim() );
			if ( (sBulletInfo.nModel = FindModel( strArray[ 1 ].Trim() )) == -1 )
			{
				sBulletInfo.nModel = LoadModel( strArray[ 1 ].Trim() );
			}
			sBulletInfo.nType = int.Parse( strArray[ 2 ].Trim() );
			sBulletInfo.nSkill = int.Parse( strArray[ 3 ].Trim() );
			sBulletInfo.nEffect = int.Parse( strArray[ 4 ].Trim() );
			sBulletInfo.nFloor = int.Parse( strArray[ 5 ].Trim() );
			sBulletInfo.nPro = int.Parse( strArray[ 6 ].Trim() );
			sBulletInfo.fAT = float.Parse( strArray[ 7 ].Trim(), CultureInfo.InvariantCulture );
			sBulletInfo.fSP = float.Parse( strArray[ 8 ].Trim(), CultureInfo.InvariantCulture );
			sBulletInfo.fLen = float.Parse( strArray[ 9 ].Trim(), CultureInfo.InvariantCulture );
			sBulletInfo.fApex = float.Parse( strArray[ 10 ].Trim(), CultureInfo.InvariantCulture );
			sBulletInfo.fATime = float.Parse( strArray[ 11 ].Trim(), CultureInfo.InvariantCulture );
			sBulletInfo.fETime = float.Parse( strArray[ 12 ].Trim(), CultureInfo.InvariantCulture );
      
			m_sBulletInfo.Add( sBulletInfo );
		}

		return true;
	}

	bool LoadEffectFile( string sFileName )
	{ 
		string[] strArray;
		string[] list;
		GameObject oEffect;

		list = LoadResFile( sFileName );
		if ( list == null )
		{
			return false;
		}

		for ( int i = 0; i < list.Length - 1; i++ )
		{
			strArray = list[i].Split( ","[ 0 ] );
			// A failed load still adds a null entry, so list positions always match row order.
			// Callers rely on this by using fixed positions such as 1, 2, 6 and 22.
			if ((oEffect = ( Resources.Load( strArray[ 1 ].Trim(), typeof( GameObject )) as GameObject )) == null )
			{
			}
			m_oEffectList.Add( oEffect );
		}

		return true;
	}

	bool LoadSoundFile( string sFileName )
	{ 
		string[] strArray;
		string[] list;
		SoundInfo sSoundInfo;

		list = LoadResFile( sFileName );
		if ( list == null )
		{
			return false;
		}

		for ( int i = 0; i < list.Length - 1; i++ )
		{
			strArray = list[i].Split( ","[ 0 ] );
			sSoundInfo.sName = strArray[ 1 ].Trim();
			// Rows whose clip fails to load are skipped, so later entries shift down. Callers
			// should look sounds up by name through LoadSound rather than by row number.
			if (( sSoundInfo.aClip = ( Resources.Load( sSoundInfo.sName, typeof( AudioClip )) as AudioClip )) == null )
			{
				continue;
			}
			m_sSoundList.Add( sSoundInfo );
		}

		return true;
	}

	/// <summary>
	/// Returns the list position of the named clip. "0" and a null list give -1. An unknown name is
	/// loaded on demand and appended, so for example a list of 5 entries returns 5 for a newly
	/// found clip, or -1 if it cannot be loaded.
	/// </summary>
	public static int LoadSound( string sName )
	{
		SoundInfo sSoundInfo;

		if ( m_sSoundList == null )
		{
			return -1;
		}

		if ( sName.Equals( "0" ))
		{
			return -1;
		}

		for ( int i = 0; i < m_sSoundList.Count; i++ )
		{
			SoundInfo sTmpInfo;

			sTmpInfo = m_sSoundList[ i ];
			if ( sTmpInfo.sName.Equals( sName ))
			{
				return i;
			}
		}

		sSoundInfo.sName = sName;
		if (( sSoundInfo.aClip = ( Resources.Load( sSoundInfo.sName, typeof( AudioClip )) as AudioClip )) == null )
		{
			return -1;
		}
		m_sSoundList.Add( sSoundInfo );

		return ( m_sSoundList.Count - 1 );
	}

	bool LoadAnimationEventFile( string sFileName )
	{ 
		string[] strArray;
		string[] list;
		AnimationClip aClip = null;
		AnimationEvent AnimationEvent = new AnimationEvent();

		list = LoadResFile( sFileName );
		if ( list == null )
		{
			return false;
		}

		for ( int i = 0; i < list.Length - 1; i++ )
		{
			strArray = list[ i ].Split( ","[ 0 ] );
			aClip = ( Resources.Load( strArray[ 1 ].Trim(), typeof( AnimationClip )) as AnimationClip );
			// A missing clip aborts the whole load, so Awake returns before setting m_bLoad.
			if ( aClip == null )
			{
				return false;
			}

			// Column 2 is a fraction of the clip length. For example, a 1.2-second clip with 0.5
			// gets the event at 0.6 seconds, calling the method named in column 3.
			AnimationEvent.time = aClip.length * float.Parse( strArray[ 2 ].Trim(), CultureInfo.InvariantCulture );
			AnimationEvent.functionName = strArray[ 3 ].Trim();
			aClip.AddEvent( AnimationEvent );
		}

		return true;
	}

	/// <summary>
	/// Linear search by resource path. Returns the cache position, or -1 when the path is not found
	/// or the cache is empty.
	/// </summary>
	int FindModel( string sModel )
	{ 
		ObjModel sTmpModel;

		if ( m_oObjList.Count <= 0 )
		{
			return -1;
		}

		for ( int i = 0; i < m_oObjList.Count; i++ )
		{
			sTmpModel = m_oObjList[ i ];
			if ( sTmpModel.sName.Equals( sModel ))
			{
				return i;
			}
		}

		return -1;
	}

	int LoadModel( string sModel )
	{
		ObjModel sObjModel;

		if ( sModel.Equals( "0" ))
		{
			return -1;
		}

		sObjModel.sName = sModel;
		sObjModel.oModel = Resources.Load( sModel, typeof( GameObject )) as GameObject;
		if ( sObjModel.oModel == null )
		{
			return -1;
		}
		m_oObjList.Add( sObjModel );

		return ( m_oObjList.Count - 1 );
	}

	/// <summary>
	/// Returns the list position of the object row whose first-column index equals nType, not the
	/// index value itself. Returns -1 when no row matches.
	/// </summary>
	public static int FindObject( int nType )
	{ 
		ObjInfo sTmpVO;

		if ( m_sObjInfo.Count <= 0 )
		{
			return -1;
		}

        for (int i = 0; i < m_sObjInfo.Count; i++ )
        {
            sTmpVO = m_sObjInfo[i];
            if (sTmpVO.nIndex == nType)
            {
                return i;
            }
        }

		return -1;
	}

	public static bool DrawTalk( Vector3 vPos, string sTalk, Color cColor )
	{
		GameObject oEffect = null; 

		// Projects the world point through the main camera into viewport space, then back out
		// through the 2D camera. This places the popup over the 3D object; z is zeroed so the
		// popup sits on the 2D plane.
		vPos = Camera.main.WorldToViewportPoint( vPos );
		vPos = GlobalObj.camera2D.ViewportToWorldPoint( vPos );
		vPos.z = 0.0f;

		if (( oEffect = Instantiate( m_oEffectList[ 22 ], vPos, Quaternion.Euler( Vector3.zero )) as GameObject ) == null )
		{
			return false;
		}
 
		oEffect.GetComponent<SkillMsg>().SetMsg( sTalk );
		
		return true;
	}

	public static bool DrawDamage( Vector3 vPos, int nDamage, bool bCritical = false )
	{
		GameObject oEffect = null; 

		vPos = Camera.main.WorldToViewportPoint( vPos );
		vPos = GlobalObj.camera2D.ViewportToWorldPoint( vPos );
		vPos.z = 0.0f;

		// Critical hits use effect row 1 and normal hits use row 2. The chosen prefab must carry a
		// DamageEffect component.
		if (( oEffect = Instantiate( ( bCritical == true ) ? m_oEffectList[ 1 ] : m_oEffectList[ 2 ], vPos, Quaternion.Euler( Vector3.zero )) as GameObject ) == null )
		{
			return false;
		}
 
		oEffect.GetComponent<DamageEffect>().SetValue( nDamage );
		
		return true;
	}

	/// <summary>
	/// Creates nCount hidden copies of oObj, each on a different lane, then reveals them one by one
	/// 0.3 seconds apart through the spawn effect at effect row 6. Run it as a coroutine. m_bSummon
	/// is cleared only after the last enemy has been revealed.
	/// </summary>
	public static IEnumerator SummonEnemy( int nCount, int nObj, float fDis, float fNum, GameObject oObj, Vector3 vPos, Quaternion qAng )
	{ 
		int i = 0;
		int j = 0;
		int n = 0;
		int[] nArray = { 0, 1, 2, 3, -1 };
		GameObject[] oEnemy = new GameObject[ nCount ];
		GameObject oEffect;
		Obj sObj;

		sObj.fY = ( nObj == 25 ? 2.5f : 0 ); 
		sObj.fNum = fNum;
		sObj.nPos = 0;
		sObj.nDis = Mathf.RoundToInt( fDis );
		sObj.nType = nObj;
		// Enemies of these object types are tracked in m_oSummonList, so that SummonEnemyDead can
		// later send them RecvDead.
		if ( nObj == 3 || nObj == 9 || nObj == 11 || nObj == 27 || nObj == 49 || nObj == 12 || nObj == 15 || nObj == 23 || nObj == 32 )
		{
			sObj.bSummon = true; 
		}
		else
		{
			sObj.bSummon = false;
		}

		i = 0;
		n = 0;
		while( i < nCount )
		{
			// Draws from the lanes still unused. Each pick is removed by shifting the later
			// entries left, so no two enemies share a lane while nCount is at most m_nTrack * 2 +
			// 1. For example, with m_nTrack 1 and a first pick n = 1, the array becomes
			// {0,2,3,-1,-1}, and the next draw picks from positions 0 and 1, that is lanes 0 and
			// 2.
			n = UnityEngine.Random.Range ( 0, ( m_nTrack * 2 + 1 - i ));
			sObj.nPos = nArray[ n ];
			oEnemy[ i ] = Instantiate ( oObj, vPos, qAng ) as GameObject;
			oEnemy[ i ].SendMessage( "RecvInit", sObj, SendMessageOptions.DontRequireReceiver );
			oEnemy[ i ].SetActive( false );

			j = n;
			while( j < 4 )
			{
				nArray[ j ] = nArray[ j + 1 ];
				j++;
			}

			if ( sObj.bSummon == true )
			{
				m_oSummonList.Add( oEnemy[ i ]);
			}
			i++;
		}

		i = 0;
		while( i < nCount )
		{
			// The spawn effect receives the hidden enemy through RecvInit. If the effect cannot be
			// created, the enemy is shown directly so it is not left inactive.
			GameObject oEffect_ = oEffect = Instantiate ( m_oEffectList[ 6 ], oEnemy[ i ].transform.position, oEnemy[ i ].transform.rotation ) as GameObject;
			if ( oEffect_ != null )
			{
				oEffect.SendMessageUpwards("RecvInit", oEnemy[ i ], SendMessageOptions.DontRequireReceiver );
			}
			else
			{
				oEnemy[ i ].SetActive( true );
			}

			yield return new WaitForSeconds( 0.3f );
			i++;
		}

		m_bSummon = false;
	}

	/// <summary>
	/// Sends RecvDead(false) to every tracked summoned enemy. Nothing is removed from the list
	/// here.
	/// </summary>
	public static void SummonEnemyDead()
	{
		if ( m_oSummonList.Count == 0 )
		{
			return;
		}

		for ( int i = 0; i < m_oSummonList.Count; i++ )
		{
			m_oSummonList[ i ].SendMessageUpwards( "RecvDead", false, SendMessageOptions.DontRequireReceiver );
		}
	}
	
	string GetHashTable( string sKey )
	{
		if ( m_hsTable.ContainsKey( sKey ) == true )
		{
			return m_hsTable[ sKey ].ToString();
		}

		return null;
	}

	/// <summary>
	/// Keys and values are trimmed only when a new entry is added. An existing key is matched and
	/// overwritten exactly as given.
	/// </summary>
	void SetHashTable( string sKey, string sValue )
	{
		// 判断关健字是否包含入哈希表中
		if ( m_hsTable.ContainsKey( sKey ) == true )
		{
			m_hsTable[ sKey ] = sValue;
		}
		else
		{
			m_hsTable.Add( sKey.Trim(), sValue.Trim() );
		}
	}

	/// <summary>
	/// Reads alternating lines: a key line, then a value line, each Base64 and decrypted
	/// separately. A pair with an empty line is skipped, and a trailing odd line is ignored.
	/// Decrypted pairs overwrite matching keys and add new ones.
	/// </summary>
	bool LoadFile( string sFileName )
	{
		string[] strArray = null;
		string sKey = null;
		string sValue = null;
		FileStream fStream = null;
		StreamReader sReader = null;

		if (( fStream = new FileStream( sFileName, FileMode.OpenOrCreate, FileAccess.Read )) == null )
		{
			return false;
		}

		if (( sReader = new StreamReader( fStream, System.Text.Encoding.UTF8 )) == null )
		{
			fStream.Close();
			return false;
		}

		strArray = sReader.ReadToEnd().Split( "\n"[ 0 ] );
		if ( strArray == null || strArray.Length <= 0 )
		{
			return false;
		}

		for ( int i = 0; i + 1 < strArray.Length; i+=2 )
		{
			if ( strArray[ i ] == null || strArray[ i ].Length <= 0 ||
				 strArray[ i + 1 ] == null || strArray[ i + 1 ].Length <= 0 )
			{
				continue;
			}
				
			sKey = Decrypt( strArray[ i ].Trim());
			sValue = Decrypt( strArray[ i + 1 ].Trim());
			if ( m_hsTable.ContainsKey( sKey ) == true)
			{
				m_hsTable[ sKey ] = sValue;
			}
			else
			{
				m_hsTable.Add( sKey, sValue );
			}
		}

		fStream.Close();
		sReader.Close();

		return true;
	}

	/// <summary>
	/// Writes every table entry as two encrypted lines, key then value, replacing any existing
	/// file. Returns false when the table is empty. Hashtable enumeration order is not defined, so
	/// the line order can differ between saves.
	/// </summary>
	bool SaveFile( string sFileName )
	{
		string sDatum = null;
		FileStream fStream = null;
		StreamWriter sWriter = null;
		IDictionaryEnumerator EM;

		if ( m_hsTable.Count <= 0 )
		{
			return false;
		}

		if (( fStream = new FileStream( sFileName, FileMode.Create, FileAccess.Write, FileShare.None )) == null )
		{
			return false;
		}

		if (( sWriter = new StreamWriter( fStream, System.Text.Encoding.UTF8 )) == null )
		{
			fStream.Close();
			return false;
		}

		EM = m_hsTable.GetEnumerator();
		while( EM.MoveNext())
		{
			// Concatenating onto a null string treats it as empty, so the first pair needs no
			// initial value.
			sDatum += Encrypt( EM.Key.ToString()) + "\n"; 
			sDatum += Encrypt( EM.Value.ToString()) + "\n"; 
		}

		if ( sDatum.Length <= 0 )
		{
			fStream.Close();
			sWriter.Close();
			return false;
		}
		sWriter.Write( sDatum );
		sWriter.Flush();

		fStream.Close();
		sWriter.Close();
		
		return true;
	}

	/// <summary>
	/// Builds a path under the platform's persistent data folder, for use with LoadFile and
	/// SaveFile.
	/// </summary>
	string GetFilePath( string sFileName )
	{
		string sFilePath = null;

		sFilePath = Application.persistentDataPath + "/";
		sFilePath += sFileName;

		return sFilePath;
	}

	/// <summary>
	/// Reverses Encrypt: Base64 decode, then Rijndael decryption with PKCS7 padding, using the same
	/// key and IV bytes, then UTF-16 decoding. Empty input, or fewer than 8 decoded bytes, returns
	/// null.
	/// </summary>
	string Decrypt( string sData )
	{
		byte[] sEncryptData = null;
		byte[] sDatum = null;
		Rijndael rDatum = null;
		MemoryStream MStream = null;
		CryptoStream CStream = null;

		if ( string.IsNullOrEmpty( sData ) == true)
		{
			return null;
		}

		sEncryptData = Convert.FromBase64String( sData );
		if ( sEncryptData.Length < 8 )
		{
			return null;
		}

		rDatum = Rijndael.Create();
		rDatum.Padding = PaddingMode.PKCS7;
		rDatum.IV = System.Text.Encoding.ASCII.GetBytes( IV );
		// Each field is taken as ASCII bytes, so the 32-character key gives a 256-bit key and the
		// 16-character IV gives 16 bytes. The same bytes must be used in Encrypt and Decrypt.
		rDatum.Key = System.Text.Encoding.ASCII.GetBytes( KEY );

		MStream = new MemoryStream();
		CStream = new CryptoStream( MStream, rDatum.CreateDecryptor(), CryptoStreamMode.Write );
		CStream.Write( sEncryptData, 0, sEncryptData.Length );
		CStream.FlushFinalBlock();
		CStream.Close();

		sDatum = MStream.ToArray();
		MStream.Close();
		
		return System.Text.Encoding.Unicode.GetString( sDatum );
	}

	string Encrypt( string sData )
	{
		byte[] sEncryptData = null;
		byte[] sDatum = null;
		Rijndael rDatum = null;
		MemoryStream MStream = null;
		CryptoStream CStream = null;

		if ( string.IsNullOrEmpty( sData ) == true)
		{
			return null;
		}

		rDatum = Rijndael.Create();
		rDatum.Padding = PaddingMode.PKCS7;
		rDatum.IV = System.Text.Encoding.ASCII.GetBytes( IV );
		rDatum.Key = System.Text.Encoding.ASCII.GetBytes( KEY );
		 
		// The text is encoded as UTF-16, two bytes per character, before encryption. For example,
		// "abc" becomes 6 bytes, PKCS7 pads that to one 16-byte block, and the Base64 output is 24
		// characters.
		sEncryptData = System.Text.Encoding.Unicode.GetBytes( sData );

		MStream = new MemoryStream();
		CStream = new CryptoStream( MStream, rDatum.CreateEncryptor(), CryptoStreamMode.Write );

		CStream.Write( sEncryptData, 0, sEncryptData.Length );
		CStream.FlushFinalBlock();
		CStream.Close();

		sDatum = MStream.ToArray();
		MStream.Close();
		 
		return Convert.ToBase64String( sDatum );
	}
}
