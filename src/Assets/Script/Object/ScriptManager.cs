/*
 * Runs a small line-based event script. LoadScript reads a text resource under "Event/",
 * ParseValue splits it into lines between [START] and [END], and Tokenize stores each line's
 * tokens in the fixed m_Token table. ReadEvent puts the execution cursor m_nExe on the line after
 * the "EVENT n" header whose n matches the trigger object's name, and sets the static m_bEvent
 * flag. While that flag is set and the game is neither paused nor stopped, Update calls ScriptProc
 * once per frame; ScriptProc executes one line and usually advances m_nExe. Waiting commands clear
 * m_bEvent, and execution resumes when NextCommand, DoorOpen or outside code sets it again;
 * IF/ELSEIF/ELSE/ENDIF use m_bIF and m_bExe to skip commands.
 */
using UnityEngine;
using System.Collections;
using System.Globalization;

public class ScriptManager : MonoBehaviour
{
	/// <summary>
	/// Tokenize's three states: QUOTE_MODE copies text verbatim up to the closing quote, READ_MODE
	/// gathers an unquoted token, and SKIP_MODE consumes whitespace between tokens.
	/// </summary>
	private const int	QUOTE_MODE	= 0;
	private const int	READ_MODE	= 1;
	private const int	SKIP_MODE	= 2;

	/// <summary>
	/// Capacity of the token table: AddToken drops tokens past 30 on a line, and ParseValue stops
	/// storing once 100 lines are held.
	/// </summary>
	private const int	MAX_TOKEN_NUM	= 30;
	private const int	MAX_LINE_NUM	= 100;

	/// <summary>
	/// Run flag shared with other code: while true, Update executes one script line per frame.
	/// </summary>
	public static bool		m_bEvent;
	/// <summary>
	/// Key named by the last KEY command.
	/// </summary>
	public static Key		m_eKey;

	/// <summary>
	/// Trigger object of the running event; MOVE, SHOW, SHOWRANDOM, RETRYPOINT and DOOROPEN place
	/// things relative to it or its children.
	/// </summary>
	private GameObject	m_oEvent;
	/// <summary>
	/// Set to SAY_COMMAND by ADDMSG and SAY and reset by NextCommand.
	/// </summary>
	private Command		m_eCommand;

	/// <summary>
	/// One entry per stored script line, indexed by line number.
	/// </summary>
	private TOKEN[]		m_Token;

	/// <summary>
	/// Set by RecvKey and cleared by each KEY command; the KEY condition term reads it as 1 or 0.
	/// </summary>
	private bool	m_bKey;

	/// <summary>
	/// Whether commands in the current branch run; when false every command line is skipped.
	/// </summary>
	private bool	m_bExe;
	/// <summary>
	/// Whether a branch of the current IF chain has already been taken, so later ELSEIF and ELSE
	/// branches are disabled.
	/// </summary>
	private bool	m_bIF;
	/// <summary>
	/// Number of the running event, parsed from the trigger's name.
	/// </summary>
	private int		m_nNum;
	/// <summary>
	/// Index of the next line ScriptProc executes.
	/// </summary>
	private int		m_nExe;
	/// <summary>
	/// Count of stored lines; also the slot Tokenize writes into while parsing.
	/// </summary>
	private int		m_nLine;
	/// <summary>
	/// Read cursor within the current line, shared by GetNextToken and EvaluateToken.
	/// </summary>
	private int		m_nToken;

	/// <summary>
	/// One script line: nToken counts the valid strings in sToken; entries past it hold empty
	/// strings after RemoveScript or RemoveToken.
	/// </summary>
	public struct TOKEN
	{
		public int		nToken;
		public string[]	sToken;
	}

	//===========================================================================
	/// <summary>
	///		初期化処理
	/// </summary>
	//===========================================================================
	private void Awake()
	{
		// Execution starts outside any IF chain, so commands run by default.
		m_bExe   = true;
		m_bKey   = false;
		m_bIF    = false;
		m_nNum   = 0;
		m_nExe   = 0;
		m_nLine  = 0;
		m_nToken = 0;

		m_eKey     = Key.NONE_KEY;
		m_eCommand = Command.NONE_COMMAND;
		m_oEvent   = null;

		// Only the struct array is created here; each line's sToken array is created by
		// RemoveScript, so RemoveScript must run before tokens are stored, which LoadScript does.
		m_Token = new TOKEN[MAX_LINE_NUM];
	}

	//===========================================================================
	/// <summary>
	///		開始時の処理
	/// </summary>
	//===========================================================================
	private void Start()
	{
		// No script runs until ReadEvent sets the flag.
		m_bEvent = false;
	}

	//===========================================================================
	/// <summary>
	///		更新処理
	/// </summary>
	//===========================================================================
	private void Update()
	{
		// Pausing freezes the script on its current line.
		if (GameManager.IsPause() || GameManager.IsStop())	return;
		if (!m_bEvent)	return;

		// One line per frame, so a script of N lines needs at least N frames.
		ScriptProc();
	}

	//===========================================================================
	/// <summary>
	///		コマンド実行
	/// </summary>
	//===========================================================================
	private void NextCommand()
	{
		// Completion callback given to the progress dialog by SAY; execution resumes on the next
		// Update.
		m_eCommand = Command.NONE_COMMAND;
		m_bEvent = true;
	}

	//===========================================================================
	/// <summary>
	///		終了処理
	/// </summary>
	//===========================================================================
	private void OnDestroy()
	{
		// Clears every line and the trigger reference before dropping the table.
		if (m_Token != null)
		{
			RemoveScript();
			m_Token = null;
		}
	}

	//===========================================================================
	/// <summary>
	///		進行ダイアログメッセージ追加
	/// </summary>
	/// <param name="nChar">キャラクター画像</param>
	/// <param name="nPos">表示位置</param>
	/// <param name="sSay">セリフ</param>
	/// <param name="bCallProc">True = 待機, False = 非待機</param>
	/// <returns>True = 成功, False = 失敗</returns>
	//===========================================================================
	private bool AddMsg(int nChar, int nPos, string sSay, bool bCallProc)
	{
		// bCallProc picks whether the dialog receives NextCommand as its completion callback;
		// without it the script does not wait. The result is true in every case, so callers'
		// checks always pass.
		if (bCallProc)
		{
			GlobalObj.progressDlg.AddMsg((CommonDef.ECharacterImage)nChar, (CommonDef.ECharacterImagePosition)nPos, -250.0f,
										 sSay, NextCommand);
		}
		else
		{
			GlobalObj.progressDlg.AddMsg((CommonDef.ECharacterImage)nChar, (CommonDef.ECharacterImagePosition)nPos, -250.0f,
										 sSay, null);
		}

		return	true;
	}

	//===========================================================================
	/// <summary>
	///		スクリプト処理
	/// </summary>
	//===========================================================================
	private void ScriptProc()
	{
		// Condition value built by EvaluateToken for IF and ELSEIF; 1 means true.
		int		nLTerm	= 0;
		string	sToken	= string.Empty;

		if (!m_bEvent)	return;
		// Running past the last stored line ends the event, without destroying the trigger.
		if (m_nExe >= m_nLine)
		{
			m_bEvent = false;
			return;
		}

		// The command name is token 0; arguments are fetched by index with GetToken.
		m_nToken = 0;
		sToken = GetNextToken(m_nExe, ref m_nToken);
		// Every command is guarded by m_bExe, so inside a false branch all commands fall through
		// to the skip case; only the IF family at the end runs regardless.
		if (m_bExe && sToken.Equals("ENDGAME"))					//イベント終了(ゲーム終了)
		{
			GlobalObj.hud.ShowMissionResult(true);
			// m_bEvent stays set after ENDGAME, so following lines keep executing.
			GameManager.m_oPlayer.SendMessage("RecvState", 11, SendMessageOptions.DontRequireReceiver);
			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("ENDEVENT"))				//イベント終了
		{
			m_bEvent = false;
			m_nExe++;

			// The trigger object is destroyed only for event numbers up to MAX_LINE_NUM.
			if (m_nNum <= MAX_LINE_NUM)
			{
				Destroy(m_oEvent);
				m_oEvent = null;
			}
		}
		else if (m_bExe && sToken.Equals("ADDMSG"))		//仲間のセリフを追加する
		{
			// Arguments are character image index, position index and text; the message is queued
			// without a callback, so the script continues next frame. A non-numeric argument makes
			// int.Parse throw.
			if (AddMsg(int.Parse(GetToken(m_nExe, 1)), int.Parse(GetToken(m_nExe, 2)), GetToken(m_nExe, 3), false))
			{
				m_eCommand = Command.SAY_COMMAND;
			}

			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("SAY"))		//仲間がしゃべる
		{
			// Same arguments as ADDMSG, but the script stops and the dialog panel is shown;
			// NextCommand resumes it when the dialog calls back.
			if (AddMsg(int.Parse(GetToken(m_nExe, 1)), int.Parse(GetToken(m_nExe, 2)), GetToken(m_nExe, 3), true))
			{
				m_eCommand = Command.SAY_COMMAND;
				m_bEvent = false;
				GlobalObj.panelMng.Show(CommonDef.EPanelID.ePID_ProgressDlg);
			}

			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("DOOROPEN"))				//ドアを開ける
		{
			int		nNum	= 0;
			Transform	tDoor = null;

			// Returning without advancing leaves m_nExe on this line, so it is retried each frame
			// while m_bEvent stays set.
			if (m_oEvent == null) return;

			// A positive argument hands over to DoorOpen, which loads that map info, advances past
			// this line itself and resumes the script. Zero or less plays the door animation at
			// once; the door is looked up among the trigger's siblings, first the BS1 name, then
			// BS2, and nothing plays if neither exists.
			if ((nNum = (int.Parse(GetToken(m_nExe, 1)))) > 0)
			{
				m_bEvent = false;
				StartCoroutine(DoorOpen(nNum));
			}
			else
			{
				if ((tDoor = m_oEvent.transform.parent.FindChild("st01_sl_BS1_100_Door")) != null)	tDoor.animation.Play("BS1_doorOpen");
				else if ((tDoor = m_oEvent.transform.parent.FindChild("st01_sl_BS2_100_Door")) != null)	tDoor.animation.Play("BS2_doorOpen");

				m_nExe++;
			}
		}

		//3D↓

		else if (m_bExe && sToken.Equals("MOVE"))				//入力座標に移動する
		{
			// Assigning Vector2.zero to a Vector3 gives (0, 0, 0); the fields are then copied from
			// the target.
			Vector3		vPos	= Vector2.zero;
			Transform	tPos	= null;

			if (m_oEvent == null)	return;

			// Argument 1 names a child of the trigger used as the destination; if no such child
			// exists the line is retried each frame.
			if ((tPos = m_oEvent.transform.FindChild(GetToken(m_nExe, 1))) == null)	return;

			vPos.x = tPos.transform.position.x;
			vPos.y = tPos.transform.position.y;
			vPos.z = tPos.transform.position.z;

			// A nonzero second argument stops the script after sending the move, until something
			// sets m_bEvent again.
			if (int.Parse(GetToken(m_nExe, 2)) != 0)	m_bEvent = false;

			GameManager.m_oPlayer.SendMessage("RecvMove", vPos, SendMessageOptions.DontRequireReceiver);

			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("SPEED"))			//移動スピードを設定する
		{
			// Invariant culture makes "1.5" parse the same on every device locale.
			float	fSpeed	= float.Parse(GetToken(m_nExe, 1), CultureInfo.InvariantCulture);

			GameManager.m_oPlayer.SendMessage("RecvSpeed", fSpeed, SendMessageOptions.DontRequireReceiver);
			m_nExe++;

			// The speed is sent first; a speed of exactly zero then stops the script.
			if (fSpeed == 0.0f)	m_bEvent = false;
		}
		else if (m_bExe && sToken.Equals("MODE"))			//ゲームモードを設定する
		{
			string sMode = GetToken(m_nExe, 1);

			// Unrecognized mode names change nothing, but the line still advances.
			if (sMode.Equals("RUNNING"))
			{
				GameManager.SetMode(PlayerMode.RUNNING);
			}
			else if (sMode.Equals("STANDING"))
			{
				GameManager.SetMode(PlayerMode.STANDING);
				GameManager.m_oPlayer.SendMessage("RecvState", 2, SendMessageOptions.DontRequireReceiver);
			}
			else if (sMode.Equals("EVENTING"))
			{
				GameManager.SetMode(PlayerMode.EVENTING);
				GameManager.m_oPlayer.SendMessage("RecvHori", 0.0f, SendMessageOptions.DontRequireReceiver);
			}

			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("TRACK"))			//ゲームトラック番号設定
		{
			GameManager.m_nTrack = int.Parse(GetToken(m_nExe, 1));
			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("CAMERA"))			//入力座標にカメラを移動する
		{
			Vector3	vPos	= Vector3.zero;

			// CAMERA takes absolute world coordinates in the order x, y, z.
			vPos.x = float.Parse(GetToken(m_nExe, 1), CultureInfo.InvariantCulture);
			vPos.y = float.Parse(GetToken(m_nExe, 2), CultureInfo.InvariantCulture);
			vPos.z = float.Parse(GetToken(m_nExe, 3), CultureInfo.InvariantCulture);

			GameManager.m_sCameraManager.RecvPosition(vPos);
		
			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("RETRYPOINT"))		//リトライポイント追加
		{
			int		nPos	= 0;
			GameObject gObj	= null;

			if (m_oEvent == null)	return;
			// The argument is a distance along the trigger's forward axis: 10 places the retry
			// point 10 units in front of the trigger with the trigger's rotation. A negative value
			// retries the line every frame.
			if ((nPos = int.Parse(GetToken(m_nExe, 1))) < 0)	return;

			if ((gObj = Resources.Load("Prefab/Item/Retry_Point", typeof(GameObject)) as GameObject) == null)	return;
			if ((gObj = Instantiate(gObj, m_oEvent.transform.position + (m_oEvent.transform.forward * nPos), m_oEvent.transform.rotation) as GameObject) == null)
			{
				return;
			}

			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("SHOW"))			//イベント発生
		{
			Obj			objSet;
			Summon		summonSet;
			int			nTerm		= 0;
			int			nModelNum	= 0;
			float		fLevel		= 0.0f;
			Transform	tPos		= null;
			GameObject gObj		= null;

			if (m_oEvent == null)	return;
			// Arguments: object type (1-based index into m_sObjInfo), level of at least 1, spawn
			// point child name, and for enemies a summon object number and value. A failed check
			// leaves the line to be retried next frame.
			if ((nTerm = int.Parse(GetToken(m_nExe, 1))) < 1) 				return;
			if ((fLevel = float.Parse(GetToken(m_nExe, 2), CultureInfo.InvariantCulture)) < 1.0f)			return;
			if ((tPos = m_oEvent.transform.FindChild(GetToken(m_nExe, 3))) == null)	return;
			// nModel of -1 means the type has no model; otherwise it indexes m_oObjList.
			if ((nModelNum = GameManager.m_sObjInfo[nTerm - 1].nModel) == -1)		return;

			// The new object faces away from the trigger, along the direction from the trigger to
			// the spawn point.
			gObj = Instantiate(GameManager.m_oObjList[nModelNum].oModel, tPos.position,
							   Quaternion.LookRotation(tPos.position - m_oEvent.transform.position)) as GameObject;

			// Only enemy types are enabled, tagged, layered and sent init and summon data; other
			// types are only spawned.
			if (GameManager.m_sObjInfo[nTerm - 1].nType == (int)CommonDef.EObjectType.eOT_Enemy)	//敵オブジェクトだった場合
			{
				Character	sCharacter = null;

				//有効にする
				if ((sCharacter = gObj.GetComponent<Character>()) != null)
				{
					sCharacter.enabled	= true;
					gObj.tag = "Enemy";
					gObj.layer = LayerMask.NameToLayer("Enemy");
					if ((tPos = gObj.transform.FindChild("CastCollider")) != null)
					{
						tPos.gameObject.tag = "Enemy";
						tPos.gameObject.layer = LayerMask.NameToLayer("EnemyCastCollider");
					}
				}

				objSet.fY		= 0.0f;
				objSet.fNum		= fLevel;	//レベル
				objSet.nPos		= 1;		//右側に出現
				// Spawn distance is the current m_fDistance plus the straight-line
				// trigger-to-object distance, floored: 120.0 plus 7.6 gives 127.
				objSet.nDis		= Mathf.FloorToInt(GameManager.m_fDistance + Vector3.Distance(m_oEvent.transform.position, gObj.transform.position));
				objSet.nType	= nTerm;
				objSet.bSummon	= false;

				gObj.SendMessageUpwards("RecvInit", objSet, SendMessageOptions.DontRequireReceiver);

				// Arguments 4 and 5 are read only for enemies, and int.Parse throws if either is
				// absent or not a number.
				summonSet.nObj		= int.Parse(GetToken(m_nExe, 4));
				summonSet.fNum		= float.Parse(GetToken(m_nExe, 5), CultureInfo.InvariantCulture);

				gObj.SendMessageUpwards("RecvSummon", summonSet, SendMessageOptions.DontRequireReceiver);
			}
	
			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("SHOWRANDOM")) //敵ランダム発生（像とコングラー除く）)
		{
			Obj			objSet;
			int			nTerm		= 0;
			int			nModelNum	= 0;
			float		fLevel		= 0.0f;
			Transform	tPos		= null;
			GameObject gObj		= null;
			// Random.Range with ints never returns END. Draws from START to START+3 are remapped
			// to four specific enemy types; any other draw is used as the type number unchanged.
			if ((nTerm = Random.Range((int)CommonDef.EEnemyRange.EENEMYRANGE_START, (int)CommonDef.EEnemyRange.EENEMYRANGE_END)) < (int)CommonDef.EEnemyType.EET_Dam88)
			{
				switch (nTerm)
				{
					case (int)CommonDef.EEnemyRange.EENEMYRANGE_START:
						nTerm = (int)CommonDef.EEnemyType.EET_Magikarpu;
						break;
					case (int)CommonDef.EEnemyRange.EENEMYRANGE_START + 1:	
						nTerm = (int)CommonDef.EEnemyType.EET_Monpii;
						break;
					case ((int)CommonDef.EEnemyRange.EENEMYRANGE_START + 2):
						nTerm = (int)CommonDef.EEnemyType.EET_Draw90;
						break;
					case ((int)CommonDef.EEnemyRange.EENEMYRANGE_START + 3):
						nTerm = (int)CommonDef.EEnemyType.EET_Godesu;
						break;
				}
			}

			// BOSS 発生は１箇所 １体
			if ((fLevel = float.Parse(GetToken(m_nExe, 1), CultureInfo.InvariantCulture)) > 0.0f)
			{
				if (GameManager.m_fBossNum + fLevel > (float)CommonDef.EBossNum.eBOSS_MAXNUM)	GameManager.m_fBossNum = (float)CommonDef.EBossNum.eBOSS_MAXNUM;
				else																			GameManager.m_fBossNum += fLevel;
			}
			else		GameManager.m_fBossNum = (float)CommonDef.EBossNum.eBOSS_DEFAULT;

			if (m_oEvent == null)			return;
			// Argument 2 names the spawn point child of the trigger.
			if ((tPos = m_oEvent.transform.FindChild(GetToken(m_nExe, 2))) == null)	return;
			if ((nModelNum = GameManager.m_sObjInfo[nTerm - 1].nModel) == -1)		return;

			gObj = Instantiate(GameManager.m_oObjList[nModelNum].oModel, tPos.position,
							   Quaternion.LookRotation(tPos.position - m_oEvent.transform.position)) as GameObject;

			if (GameManager.m_sObjInfo[nTerm - 1].nType == (int)CommonDef.EObjectType.eOT_Enemy)	//敵オブジェクトだった場合
			{
				Character	sCharacter = null;

				//有効にする
				if ((sCharacter = gObj.GetComponent<Character>()) != null)
				{
					sCharacter.enabled	= true;
					gObj.tag = "Enemy";
					gObj.layer = LayerMask.NameToLayer("Enemy");
					if ((tPos = gObj.transform.FindChild("CastCollider")) != null)
					{
						tPos.gameObject.tag = "Enemy";
						tPos.gameObject.layer = LayerMask.NameToLayer("EnemyCastCollider");
					}
				}

				objSet.fY = 0.0f;
				// Level here is the accumulated boss value; SHOWRANDOM sends no summon data.
				objSet.fNum = GameManager.m_fBossNum;		//レベル
				objSet.nPos = 1;		//右側に出現
				objSet.nDis = Mathf.FloorToInt(GameManager.m_fDistance + Vector3.Distance(m_oEvent.transform.position, gObj.transform.position));
				objSet.nType = nTerm;
				objSet.bSummon = false;

				gObj.SendMessageUpwards("RecvInit", objSet, SendMessageOptions.DontRequireReceiver);
			}

			m_nExe++;
		}

		//3D↑

		//2D↓

		else if (m_bExe && sToken.Equals("LOADMAPFILE"))		//マップファイル読み込み
		{
			GameManager.m_oMapManager.SendMessage ("RecvAddGameInfo", int.Parse(GetToken(m_nExe, 1)), SendMessageOptions.DontRequireReceiver);
			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("HP"))					//HP設定
		{
			GameManager.m_oPlayer.SendMessage("RecvHP", float.Parse(GetToken(m_nExe, 1), CultureInfo.InvariantCulture), SendMessageOptions.DontRequireReceiver);
			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("KEY"))				//入力キー取得
		{
			// Unrecognized key names leave m_eKey unchanged.
			string sKey = GetToken(m_nExe, 1);

			if (sKey.Equals("JUMPKEY"))
			{
				m_eKey = Key.JUMP_KEY;
			}
			else  if (sKey.Equals("LEFTKEY"))
			{
				m_eKey = Key.LEFT_KEY;
			}
			else if (sKey.Equals("RIGHTKEY"))
			{
				m_eKey = Key.RIHGT_KEY;
			}
			else if (sKey.Equals("ATTACKKEY"))
			{
				m_eKey = Key.ATTACK_KEY;
			}
			else if (sKey.Equals("ACTIONKEY"))
			{
				m_eKey = Key.ACTION_KEY;
			}

			// After this, a KEY condition only sees input reported by RecvKey since this line ran.
			m_bKey = false;
			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("STATE"))			//状態設定
		{
			GameManager.m_oPlayer.SendMessage("RecvState", 2, SendMessageOptions.DontRequireReceiver);
			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("WARNING"))		//警告画像出力
		{
			GlobalObj.hud.ShowMsgDanger();
			m_nExe++;
		}
		else if (m_bExe && sToken.Equals("BGSOUND"))		//BGM再生
		{
			m_nExe++;
		}

		//2D↑

		//以下論理演算可

		else if (sToken.Equals("IF") || sToken.Equals("ELSEIF"))
		{
			if (!m_bIF)
			{
				while (m_Token[m_nExe].nToken > m_nToken)	EvaluateToken(ref nLTerm);

				if (nLTerm == 1)
				{
					m_bIF = true;
					m_bExe = true;
				}
				else
				{
					m_bIF = false;
					m_bExe = false;
				}
			}
			else
			{
				m_bExe = false;
			}

			m_nExe++;
		}
		else if (sToken.Equals("ELSE"))
		{
			if (!m_bIF)
			{
				m_bIF = true;
				m_bExe = true;
			}
			else
			{
				m_bExe = false;
			}

			m_nExe++;
		}
		else if (sToken.Equals("ENDIF"))
		{
			m_bIF = false;
			m_bExe = true;
			m_nExe++;
		}
		else
		{
			m_nExe++;
		}
	}

	//===========================================================================
	/// <summary>
	///		扉オープン
	/// </summary>
	/// <param name="nNum">扉オープン後移動par</param>
	//===========================================================================
	public IEnumerator DoorOpen(int nNum)
	{
		// ScriptProc left m_nExe on the DOOROPEN line, so after the map info has loaded and the
		// door animation starts, this coroutine advances past it and resumes the script.
		Transform tDoor = null;
		MapManager sMapManager = GameManager.m_oMapManager.GetComponent<MapManager>();

		yield return	StartCoroutine(sMapManager.LoadGameInfo(nNum));

		if ((tDoor = m_oEvent.transform.parent.FindChild("st01_sl_BS1_100_Door")) != null)	tDoor.animation.Play("BS1_doorOpen");
		else if ((tDoor = m_oEvent.transform.parent.FindChild("st01_sl_BS2_100_Door")) != null)	tDoor.animation.Play("BS2_doorOpen");

		m_bEvent = true;
		m_nExe++;
	}

	//===========================================================================
	/// <summary>
	///		論理演算
	/// </summary>
	//===========================================================================
	private bool EvaluateToken(ref int nLTerm)
	{
		// Operand tokens set nLTerm and return false; operator tokens combine nLTerm, as the left
		// side, with a right term read by recursion and return true. There is no precedence: "KILL
		// >= 10 && SWAP == 0" first sets nLTerm to KILL >= 10, then && evaluates SWAP == 0 as its
		// right side and combines both.
		int RTerm	= 0;
		string sToken	= GetNextToken(m_nExe, ref m_nToken);

		// A true left side jumps m_nToken to the line's end, skipping every remaining token, and
		// yields 1; otherwise the right side is read until an operator has been applied or the
		// line ends.
		if (sToken.Equals("||"))
		{
			bool bEndLoop	= false;
			
			if (nLTerm != 0)
			{
				m_nToken = m_Token[m_nExe].nToken;
			}
			else
			{
				do
				{
					bEndLoop = EvaluateToken(ref RTerm);
				}
				while (!bEndLoop && m_Token[m_nExe].nToken > m_nToken);
			}

			// Any nonzero value counts as true; the result is normalized to 1 or 0.
			nLTerm = nLTerm != 0 || RTerm != 0 ? 1 : 0;

			return true;
		}
		else if (sToken.Equals("&&"))
		{
			bool bEndLoop	= false;
			
			// A false left side skips the rest of the line the same way and yields 0.
			if (nLTerm == 0)
			{
				m_nToken = m_Token[m_nExe].nToken;
			}
			else
			{
				do
				{
					bEndLoop = EvaluateToken(ref RTerm);
				}
				while (!bEndLoop && m_Token[m_nExe].nToken > m_nToken);
			}

			nLTerm = nLTerm != 0 && RTerm != 0 ? 1 : 0;

			return true;
		}
		else if (sToken.Equals("=="))
		{
			// Comparison operators read exactly one operand to their right.
			EvaluateToken(ref RTerm);
			nLTerm = nLTerm == RTerm ? 1 : 0;
			return true;
		}
		else if (sToken.Equals("!="))
		{
			EvaluateToken(ref RTerm);
			nLTerm = nLTerm != RTerm ? 1 : 0;
			return true;
		}
		else if (sToken.Equals(">="))
		{
			EvaluateToken(ref RTerm);
			nLTerm = nLTerm >= RTerm ? 1 : 0;
			return true;
		}
		else if (sToken.Equals("<="))
		{
			EvaluateToken(ref RTerm);
			nLTerm = nLTerm <= RTerm ? 1 : 0;
			return true;
		}
		else if (sToken.Equals(">"))
		{
			EvaluateToken(ref RTerm);
			nLTerm = nLTerm > RTerm ? 1 : 0;
			return true;
		}
		else if (sToken.Equals("<"))
		{
			EvaluateToken(ref RTerm);
			nLTerm = nLTerm < RTerm ? 1 : 0;
			return true;
		}
		else if (sToken.Equals("SCORE"))	nLTerm = MAX_LINE_NUM;
		else if (sToken.Equals("HP"))		{if (GameManager.m_sCharacter != null)	nLTerm = Mathf.RoundToInt(GameManager.m_sCharacter.GetTargetHP());}
		else if (sToken.Equals("KILL"))		nLTerm = GameManager.GetPlayData((int)CommonDef.EPlayData.eEnemyHit);
		else if (sToken.Equals("PLAYER"))	nLTerm = (int)CommonDef.EMissionTerm.eMT_UsePlayerBoth;
		else if (sToken.Equals("KEY"))		nLTerm = m_bKey ? 1 : 0;
		else if (sToken.Equals("ACTION"))	nLTerm = GameManager.m_sPlayData.nAction;
		else if (sToken.Equals("SWAP"))		nLTerm = GameManager.m_sPlayData.nSwap;
		else								nLTerm = int.Parse(sToken.Trim());

		// Operand tokens map to game values; HP leaves nLTerm unchanged when there is no
		// character, KEY gives 1 or 0, and any other token must parse as an integer or int.Parse
		// throws. False tells the && and || loops to keep reading.
		return false;
	}
	
	//===========================================================================
	/// <summary>
	///		イベント取得
	/// </summary>
	/// <param name="oEvent">イベントデータ</param>
	/// <returns>True = 取得, False = 失敗</returns>
	//===========================================================================
	private bool ReadEvent(GameObject oEvent)
	{
		string sFileName	= string.Empty;
		string sToken	= string.Empty;

		//ファイル名の取得
		sFileName = oEvent.name.Split(new char[]{'_'})[1];
		// The event number is the text after the first underscore of the object's name; a name
		// without an underscore throws, and number 0 is rejected.
		if (int.Parse(sFileName) == 0)	return	false;

		//該当コードを見つける
		m_nExe = 0;
		// Scans from the first line for "EVENT n", comparing n as text, so a header "EVENT 03"
		// does not match a name giving "3".
		while (m_nExe < m_nLine)
		{
			m_nToken = 0;
			sToken = GetNextToken(m_nExe, ref m_nToken);
	//-----------------------------------------------1st token
			if (!sToken.Equals("EVENT"))
			{
				m_nExe++;
				continue;
			}
	//-----------------------------------------------2nd token
			sToken = GetToken(m_nExe, 1);
			if (!sToken.Equals(sFileName))
			{
				m_nExe++;
				continue;
			}
	//------------------------------------------------------------

			m_nExe++;
			// Execution starts on the line after the header, from the next Update.
			m_nNum = int.Parse(sFileName);
			m_bEvent = true;
			m_oEvent = oEvent;

			return	true;
		}

		return	false;
	}

	//===========================================================================
	/// <summary>
	///		ファイル読み込み
	/// </summary>
	/// <param name="sFileName">ファイル名</param>
	/// <returns>ファイルの内容, 失敗時は null</returns>
	//===========================================================================
	private string LoadFile(string sFileName)
	{
		string			sBuff;
		TextAsset		tTextAsset;

		//ファイルの読み込み
		tTextAsset = Resources.Load(sFileName, typeof(TextAsset)) as TextAsset;
		// The name is a path under a Resources folder, without extension; null means no text asset
		// was found.
		if (tTextAsset == null)	return	null;

		//バッファに持つ
		sBuff = tTextAsset.text;

		return	sBuff;
	}

	//===========================================================================
	/// <summary>
	///		スクリプト読み込み
	/// </summary>
	//===========================================================================
	private bool LoadScript(string sFileName)
	{
		string			sBuff	= null;

		// The old script is cleared only after the file has loaded, so a failed load keeps the
		// previous script.
		if ((sBuff = LoadFile("Event/" + sFileName)) == null)	return	false;

		//メモリ初期化
		RemoveScript();

		//字句解析
		ParseValue(sBuff.ToCharArray());

		return true;
	}

	//===========================================================================
	/// <summary>
	///		スクリプトの削除
	/// </summary>
	//===========================================================================
	private void RemoveScript()
	{
		// Resets every line, the cursors and the trigger, so ReadEvent must run again before a
		// loaded script executes.
		for(int i = 0; i < MAX_LINE_NUM; i++)
		{
			m_Token[i].nToken = 0;

			// sToken arrays are created on the first call and reused afterwards.
			if (m_Token[i].sToken == null)		m_Token[i].sToken = new string[MAX_TOKEN_NUM];

			for(int j = 0; j < MAX_TOKEN_NUM; j++)							m_Token[i].sToken[j] = string.Empty;
		}

		m_nExe = 0;
		m_nLine = 0;
		m_oEvent = null;
	}

	//===========================================================================
	/// <summary>
	///		パース処理
	/// </summary>
	/// <param name="cBuff">値</param>
	/// <returns>True = 成功, False = 失敗</returns>
	//===========================================================================
	private bool ParseValue(char[] cBuff)
	{
		// Builds each line char by char, skipping leading spaces and tabs; '\n' ends a line, and a
		// '\r' before it is kept but treated as whitespace by Tokenize. Every line is tokenized
		// into slot m_nLine, but the slot only advances for lines after [START], so earlier lines
		// and the [START] line itself are overwritten. Text after the last '\n' is never
		// tokenized.
		int	nPos = 0;
		bool	bLoop = false;
		string sContext = null;

		for (int i = 0; i < cBuff.Length; i++)
		{
			//改行コード以外は取得
			if (nPos == 0 && (cBuff[i].Equals(' ') || cBuff[i].Equals('\t')))	continue;

			//改行コードの場合はトークン配置に移る
			else if (cBuff[i].Equals('\n'))
			{
				//改行コードが最初に来た場合は読み込まない
				if (nPos == 0)	continue;

				//トークン配置
				if(Tokenize(sContext.ToCharArray()) > 0)
				{
					if(!bLoop && GetToken(m_nLine, 0).Equals("[START]"))	bLoop = true;				// 読み込み開始
					else if(bLoop)
					{
						if(GetToken(m_nLine, 0).Equals("[END]"))	
						{
							sContext = string.Empty;
	
							return true;								// 読み込み終了
						}
	
						m_nLine++;
						// Reading stops at 100 stored lines; the lines already stored stay in the
						// table.
						if (m_nLine >= MAX_LINE_NUM)						return false;	// 100行を超した場合は読み込まない
					}
				}

				nPos = 0;
				sContext = string.Empty;
			}
			else
			{
				sContext += cBuff[i];
				nPos++;
			}
		}

		return	false;
	}

	//===========================================================================
	/// <summary>
	///		トークン配置
	/// </summary>
	/// <param name="cBuff">配置を行った行のcharバッファー</param>
	/// <returns>トークン数</returns>
	//===========================================================================
	private int Tokenize(char[] cBuff)
	{
		// For SAY 1 2 "Hello there" the tokens are SAY, 1, 2 and Hello there; a quote switches to
		// QUOTE_MODE, so spaces inside quotes are kept.
		int		i = 0;
		int		nMode = READ_MODE;
		string sBuff = null;

		if (cBuff == null)	return	0;

		RemoveToken();
		for(i = 0; i < cBuff.Length; i++)
		{
			switch (nMode)
			{
				case	QUOTE_MODE:
					if(cBuff[i].Equals('\"'))
					{
						AddToken(sBuff);
						nMode = SKIP_MODE;

						sBuff = string.Empty;
					}
					else			sBuff += cBuff[i];
					break;

				case	READ_MODE:
					//コメントアウトの場合
					if (cBuff[i] == '/' && i + 1 < cBuff.Length && cBuff[i+1] == '/')	return	0;

					if(IsSpace(cBuff[i]) && !cBuff[i].Equals('\0'))
					{
						if (i!=0)
						{
							AddToken(sBuff);
							sBuff = string.Empty;
						}

						nMode = SKIP_MODE;
					}
					else if(cBuff[i].Equals('\"'))	nMode = QUOTE_MODE;
					else							sBuff += cBuff[i];
					break;

				case	SKIP_MODE:
					if(!IsSpace(cBuff[i]) || cBuff[i].Equals('\0'))
					{
						nMode = READ_MODE;
						// Stepping back lets READ_MODE handle the first character of the next
						// token, including an opening quote.
						i--;
					}
					break;
			}
		}

		// The last token is stored unless the line ended in whitespace; text after an unclosed
		// quote is stored as well.
		if (nMode != SKIP_MODE && i!=0)
		{
			AddToken(sBuff);
			sBuff = string.Empty;
		}

		return m_Token[m_nLine].nToken;
	}

	//===========================================================================
	/// <summary>
	///		トークンの追加
	/// </summary>
	/// <param name="sToken">トークンとして追加する文字列</param>
	//===========================================================================
	private void AddToken(string sToken)
	{
		// Tokens past MAX_TOKEN_NUM on one line are dropped.
		if (m_Token[m_nLine].nToken < MAX_TOKEN_NUM)
		{
			m_Token[m_nLine].sToken[m_Token[m_nLine].nToken] = sToken.ToString();
			m_Token[m_nLine].nToken++;
		}
		else
		{
		}
	}

	//===========================================================================
	/// <summary>
	///		トークンの削除（格納しているバッファーを削除、整理を行う）
	/// </summary>
	//===========================================================================
	private void RemoveToken()
	{
		// Clears only the slot about to be filled, m_nLine.
		m_Token[m_nLine].nToken = 0;

		for(int i = 0; i < MAX_TOKEN_NUM; i++)	m_Token[m_nLine].sToken[i] = string.Empty;
	}

	//===========================================================================
	/// <summary>
	///		指定行の指定列のトークンを取得
	/// </summary>
	/// <param name="nLine">指定行</param>
	/// <param name="nIndex">指定列</param>
	/// <returns>指定トークン</returns>
	//===========================================================================
	private string GetToken(int nLine, int nIndex)
	{
		// Returns null when the line has no token at that index.
		if (m_Token[nLine].nToken > nIndex)	return	m_Token[nLine].sToken[nIndex].ToString();

		return null;
	}

	//===========================================================================
	/// <summary>
	///		指定行の指定トークン番号を取得
	/// </summary>
	/// <param name="nLine">指定行</param>
	/// <param name="nToken">指定列</param>
	/// <returns>指定トークン</returns>
	//===========================================================================
	private string GetNextToken(int nLine, ref int nToken)
	{
		// The cursor is post-incremented, so repeated calls walk the line; at the end null is
		// returned and the cursor is left unchanged.
		if (m_Token[nLine].nToken > nToken)	return	m_Token[nLine].sToken[nToken++].ToString();

		return	null;
	}

	//===========================================================================
	/// <summary>
	///		空白文字判定
	/// </summary>
	/// <param name="cBuff">文字チェック</param>
	/// <returns>True = 空白, False = 非空白</returns>
	//===========================================================================
	private bool IsSpace(char cBuff)
	{
		// Tab, line feed, vertical tab, form feed, carriage return (0x09 to 0x0D), space and 0x10
		// count as whitespace.
		if ((cBuff >= 0x09 && cBuff <= 0x0D) || cBuff.Equals(' ') || cBuff.Equals((char)0x10))	return	true;
		else																					return	false;
	}

	//===========================================================================
	/// <summary>
	///		キー入力取得
	/// </summary>
	/// <param name="bKey">True = 入力, False = 未入力</param>
	//===========================================================================
	public void RecvKey(bool bKey)
	{
		// Latest key state, read by the KEY condition term until the next KEY command clears it.
		m_bKey = bKey;
	}
}
