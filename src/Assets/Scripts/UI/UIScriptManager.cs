/*
 * Loads the game's comma-separated data tables from text assets into in-memory lists and
 * dictionaries, and answers lookups against them. The constructor subscribes Init to the
 * asset-bundle event and OnRestartScene to the restart event, so the tables fill once bundles are
 * applied and are emptied when the scene restarts. Each file reader gets its rows through
 * ReadFileCSV, splits each row on commas, parses fixed column positions and appends to one
 * collection. Some steps depend on earlier ones: card rewards attach to missions that are already
 * loaded, and the four shop tab lists are taken from the full shop list after it is read. The
 * getters scan these collections linearly or by key and return null or a fallback value when
 * nothing matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

public class UIScriptManager {
	/// <summary>
	/// Filled by ReadScriptRobotInfo and reached from outside only through GetRobotInfo.
	/// </summary>
	private List<ScriptRobotInfo> m_listRobotInfo = new List<ScriptRobotInfo>();
	public List<ScriptMissionInfo> m_listMissionInfo = new List<ScriptMissionInfo>();
	/// <summary>
	/// Keyed by the value in column 0 of each RandomStageInfo row; each value holds every row that
	/// shares that key, in file order.
	/// </summary>
	public Dictionary<int, List<ScriptRandomStageInfo>> m_listRandomStageInfo = new Dictionary<int, List<ScriptRandomStageInfo>>();
	public List<ScriptMemoryCardInfo> m_listScriptMemoryCardInfo = new List<ScriptMemoryCardInfo>();
	/// <summary>
	/// These four lists are subsets of m_listShopItemInfo for one shop tab each, sorted by
	/// m_nShopPos; they hold the same item objects as the full list.
	/// </summary>
	public List<ScriptShopItemInfo> m_listMemoryCardPriceInfo = new List<ScriptShopItemInfo>();
	public List<ScriptShopItemInfo> m_listLCellPriceInfo = new List<ScriptShopItemInfo>();
	public List<ScriptShopItemInfo> m_listRCoinPriceInfo = new List<ScriptShopItemInfo>();
	public List<ScriptShopItemInfo> m_listECanPriceInfo = new List<ScriptShopItemInfo>();
	public List<ScriptShopItemInfo> m_listShopItemInfo = new List<ScriptShopItemInfo>();
	public Dictionary<string, string> m_dicLocalizeString = new Dictionary<string, string>();
	public List<ScriptInstantItemInfo> m_listInstantItemInfo = new List<ScriptInstantItemInfo>();
	/// <summary>
	/// Quest tables are keyed by quest id, so a repeated id in a file makes Dictionary.Add throw
	/// while reading.
	/// </summary>
	public Dictionary<int, ScriptQuestInfo> m_listQuestInfo = new Dictionary<int, ScriptQuestInfo>();
	public Dictionary<int, ScriptQuestInfo> m_listTodayQuestInfo = new Dictionary<int, ScriptQuestInfo>();
	public Dictionary<int, ScriptQuestInfo> m_listWeekQuestInfo = new Dictionary<int, ScriptQuestInfo>();
	public List<string> m_listUserNameFilter = new List<string>();
	public List<AttendanceRewardInfo> m_listAttendanceRewardInfo = new List<AttendanceRewardInfo>();


	/// <summary>
	/// Nothing is loaded here. The collections stay empty until EVENT_APPLYASSETBUNDLE fires and
	/// Init runs.
	/// </summary>
	public UIScriptManager() {

		// Init as event
		SwEventManager.instance.AddListener("EVENT_APPLYASSETBUNDLE", Init);
		SwEventManager.instance.AddListener("EVENT_NOTIFY_RESTARTSCENE", OnRestartScene);
	}
	

	
	/// <summary>
	/// A missing file only skips its own table. A malformed number or a short row makes int.Parse
	/// or the array index throw out of the current reader, and the readers after it in this method
	/// do not run.
	/// </summary>
	private void Init() {
		// Robot
		ReadScriptRobotInfo();
		
		// Mission
		ReadScriptMissionInfo();
		// Must run after ReadScriptMissionInfo, because it attaches reward cards to missions that
		// are already in m_listMissionInfo.
		ReadScriptCardRewardInfo();
		
		// MemoryCard
		ReadScriptMemoryCardInfo();
		
		// Shop
		ReadScriptShopItemInfo();
		
		// instantItem
		ReadScriptInstantItemInfo();
		
		// quest
		ReadScriptQuestInfo();		
		ReadScriptTodayQuestInfo();
		ReadScriptWeekQuestInfo();
		
		// User Name Filter
		ReadScriptUserNameFilter();
		
		// Stage
		ReadScriptRandomStageInfo();
		
		// Attendance
		ReadScriptAttendanceRewardInfo();
	}
	
	/// <summary>
	/// Empties the tables listed here so that rereading them on the next asset-bundle event does
	/// not append a second copy or throw on duplicate dictionary keys.
	/// </summary>
	private void OnRestartScene() {
		
		m_listRobotInfo.Clear();
		m_listMissionInfo.Clear();
		m_listScriptMemoryCardInfo.Clear();
		m_listMemoryCardPriceInfo.Clear();
		m_listLCellPriceInfo.Clear();
		m_listRCoinPriceInfo.Clear();
		m_listECanPriceInfo.Clear();
		m_listShopItemInfo.Clear();
		m_dicLocalizeString.Clear();
		m_listInstantItemInfo.Clear();
		m_listQuestInfo.Clear();
		m_listTodayQuestInfo.Clear();
		m_listWeekQuestInfo.Clear();
		m_listUserNameFilter.Clear();
		m_listRandomStageInfo.Clear();
	}
	
	/// <summary>
	/// Returns the asset's text as raw lines, or null after logging when ResourceManager cannot
	/// load the named asset. Callers treat null as "skip this table".
	/// </summary>
	private string[] ReadFileCSV(string path) {
		string[] arrLine;
		TextAsset textAsset = null;

		textAsset = ResourceManager.instance.Load_Info<TextAsset>(path);
		if(textAsset == null) {
			Debug.LogError("ReadFileCSV Error! " + path);
			return null;
		}

		// Splitting only on '\n' leaves a trailing '\r' on lines from CRLF files. The per-column
		// Trim in the readers removes it. A file ending in a newline yields one final empty
		// element.
		arrLine = textAsset.text.Split('\n');
		return arrLine;
	}
	
	private void ReadScriptRobotInfo() {
		string[] arrLine = ReadFileCSV("PlayerInfo");
		if(arrLine == null) {
			return;
		}

		ScriptRobotInfo scriptRobotInfo = null;

		// Every reader stops at Length - 1, which drops the element after the last '\n', so each
		// file needs a closing newline for its last row to be read. Row 0 is parsed as data, so
		// these files carry no header line.
		for(int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');
			
			scriptRobotInfo = new ScriptRobotInfo();
			
			// robot type
			scriptRobotInfo.m_nType = int.Parse(arrElement[0].Trim());
			
			// attr
			scriptRobotInfo.m_nAttrMaxEnergy = int.Parse(arrElement[2].Trim());
			scriptRobotInfo.m_fAttrAttack = float.Parse(arrElement[3].Trim(), CultureInfo.InvariantCulture);
			scriptRobotInfo.m_fAttrMaxSpeed = float.Parse(arrElement[7].Trim(), CultureInfo.InvariantCulture);
			scriptRobotInfo.m_fAttrAccelelation = float.Parse(arrElement[8].Trim(), CultureInfo.InvariantCulture);
			
			// name
			scriptRobotInfo.m_sName = arrElement[15].Trim();
			
			// desc
			scriptRobotInfo.m_sDesc = arrElement[17].Trim();
			
			// model name
			scriptRobotInfo.m_sAttrSpriteName = arrElement[16].Trim();

			// lcell
			scriptRobotInfo.m_nPriceLCell = int.Parse(arrElement[18].Trim());
			
			// lock
			for(int j = 0; j < scriptRobotInfo.m_nLockMemoryCardType.Length; j++) {
				// Lock columns start at 19, one per slot of m_nLockMemoryCardType; with three
				// slots, columns 19, 20 and 21 are read.
				scriptRobotInfo.m_nLockMemoryCardType[j] = int.Parse(arrElement[19 + j].Trim());
			}

			m_listRobotInfo.Add(scriptRobotInfo);
		}
	}
	
	/// <summary>
	/// Returns the first robot whose m_nType matches, or null when none does.
	/// </summary>
	public ScriptRobotInfo GetRobotInfo(int type) {
		for(int i = 0; i < m_listRobotInfo.Count; i++) {
			if(type == m_listRobotInfo[i].m_nType) {
				return m_listRobotInfo[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Column 0 is skipped and the fields follow from column 1. A running cursor is used so that
	/// every field after the sub-missions shifts with the sub-mission array length.
	/// </summary>
	private void ReadScriptMissionInfo() {
		string[] arrLine = ReadFileCSV("MissionInfo");
		if(arrLine == null) {
			return;
		}
		
		ScriptMissionInfo scriptMissionInfo = null;
		
		int nIndex = 0;
		
		for(int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');
			
			// The cursor is reset per row, so each row is read from its own column 0.
			nIndex = 0;
			scriptMissionInfo = new ScriptMissionInfo();
			
			// id
			nIndex++;
			
			// name
			scriptMissionInfo.m_sName = arrElement[nIndex++].Trim();
			
			// id
			scriptMissionInfo.m_nID = int.Parse(arrElement[nIndex++].Trim());
			
			// t-tp
			scriptMissionInfo.m_nStage = int.Parse(arrElement[nIndex++].Trim());

			// mission type
			scriptMissionInfo.m_nMissionType = int.Parse(arrElement[nIndex++].Trim());
			
			// cool time seconds
			scriptMissionInfo.m_fCoolTimeSeconds = int.Parse(arrElement[nIndex++].Trim());
			
			// achievement rate
			scriptMissionInfo.m_nAchievementRate = int.Parse(arrElement[nIndex++].Trim());

			// spr name
			scriptMissionInfo.m_sSprName = arrElement[nIndex++].Trim();
			
			// sub mission condition
			for(int j = 0; j < scriptMissionInfo.m_subMission.Length; j++) {
				// Each sub-mission takes four columns (type, value, reward type, reward value)
				// starting at column 8.
				scriptMissionInfo.m_subMission[j] = new ScriptSubMission();
				
				// type
				scriptMissionInfo.m_subMission[j].m_nType = int.Parse(arrElement[nIndex++].Trim());
				
				// value
				scriptMissionInfo.m_subMission[j].m_nValue = int.Parse(arrElement[nIndex++].Trim());

				// reward type
				scriptMissionInfo.m_subMission[j].m_nRewardType = int.Parse(arrElement[nIndex++].Trim());
				
				// reward value
				scriptMissionInfo.m_subMission[j].m_nRewardValue = int.Parse(arrElement[nIndex++].Trim());
			}
			
			// reward card id
			scriptMissionInfo.m_nRewardCardID = int.Parse(arrElement[nIndex++].Trim());
			
			// reward rcoin
			scriptMissionInfo.m_nRewardRCoinMin = int.Parse(arrElement[nIndex++].Trim());
			// With three sub-missions, the cursor reaches column 20 after them, so the reward card
			// id is column 20, the coin min and max are 21 and 22, and the card probability is 23.
			scriptMissionInfo.m_nRewardRCoinMax = int.Parse(arrElement[nIndex++].Trim());

			// reward card prob
			scriptMissionInfo.m_fRewardCardProb = int.Parse(arrElement[nIndex++].Trim());
			
			m_listMissionInfo.Add(scriptMissionInfo);
		}
	}
	
	/// <summary>
	/// Each row is a reward card id in column 0 followed by card values in the odd columns 1, 3, 5
	/// and 7. The even columns between them are stepped over and never read.
	/// </summary>
	private void ReadScriptCardRewardInfo() {
		string[] arrLine = ReadFileCSV("CardReward");
		if(arrLine == null) {
			return;
		}
		
		int nIndex = 0;
		int cardRewardID = 0;
		
		for(int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');
			
			nIndex = 0;
			cardRewardID = int.Parse(arrElement[nIndex++].Trim());

			// 미션에서 쓰는 카드 리워드
			for(int j = 0; j < m_listMissionInfo.Count; j++) {
				// Only the first mission carrying this reward card id gets the four cards, because
				// of the break. A row whose id matches no mission is ignored.
				if(cardRewardID == m_listMissionInfo[j].m_nRewardCardID) {
					m_listMissionInfo[j].m_listRewardCard.Add(int.Parse(arrElement[nIndex++].Trim()));
					// Steps over the column after each card. Tracing the cursor: 1 is read, then
					// 3, 5 and 7, and it ends at 9.
					nIndex++;
					m_listMissionInfo[j].m_listRewardCard.Add(int.Parse(arrElement[nIndex++].Trim()));
					nIndex++;
					m_listMissionInfo[j].m_listRewardCard.Add(int.Parse(arrElement[nIndex++].Trim()));
					nIndex++;
					m_listMissionInfo[j].m_listRewardCard.Add(int.Parse(arrElement[nIndex++].Trim()));
					nIndex++;
					break;
				}
			}
		}
	}

	/// <summary>
	/// Row layout: key in column 0, a stage count n in column 1, then n stage numbers in columns 2
	/// to n+1.
	/// </summary>
	private void ReadScriptRandomStageInfo() {
		string[] arrLine = ReadFileCSV("RandomStageInfo");
		if (arrLine == null) {
			return;
		}
		ScriptRandomStageInfo randomStageInfo = null;
		List<ScriptRandomStageInfo> refList = null;
		int nIndex = 0;
		int id = 0;
		int count = 0;

		for (int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');
			nIndex = 0;
			randomStageInfo = new ScriptRandomStageInfo();
			id = int.Parse(arrElement[nIndex++].Trim());
			count = int.Parse(arrElement[nIndex++].Trim());
			// The count read from the file alone decides how many columns are consumed. A count of
			// 0 gives an entry with an empty stage list.
			for (int j = 0; j < count; j++) {
				randomStageInfo.m_listStage.Add(int.Parse(arrElement[nIndex++].Trim()));
			}
			// Rows sharing a key are collected into one list, so each key maps to several
			// alternative stage sets.
			if (m_listRandomStageInfo.TryGetValue(id, out refList)) {
				refList.Add(randomStageInfo);
			} else {
				refList = new List<ScriptRandomStageInfo>();
				refList.Add(randomStageInfo);
				m_listRandomStageInfo.Add(id, refList);
			}
		}
	}

	/// <summary>
	/// Returns one of the stage sets stored under this key at random, or null if the key was never
	/// read.
	/// </summary>
	public ScriptRandomStageInfo GetRandomStageInfo(int missionID) {
		List<ScriptRandomStageInfo> refList = null;
		if (m_listRandomStageInfo.TryGetValue(missionID, out refList)) {
			// The int overload of Random.Range excludes the upper bound, so indexes 0 to Count-1
			// are possible. Lists are created with one entry, so Count is never zero here.
			int randomIndex = UnityEngine.Random.Range(0, refList.Count);
			return refList[randomIndex];
		}
		return null;
	}

	/// <summary>
	/// Relies on m_listMissionInfo being in file order. It finds nID, then returns the next later
	/// mission whose id is not a multiple of 100.
	/// </summary>
	public ScriptMissionInfo NextMission(int nID) {
		bool find = false;
		ScriptMissionInfo nextMission = null;
		
		for(int i = 0; i < m_listMissionInfo.Count; i++) {
			if(false == find) {
				if(m_listMissionInfo[i].m_nID == nID) {
					nextMission = m_listMissionInfo[i];
					find = true;
				}
			}
			else {
				// Ids that are exact multiples of 100 are passed over. For ids 101, 102, 200, 201,
				// NextMission(102) skips 200 and returns 201.
				if((m_listMissionInfo[i].m_nID % 100) != 0) {
					nextMission = m_listMissionInfo[i];
					break;
				}
			}
		}
		// If nID is found but no later id qualifies, the found mission itself is returned. If nID
		// is absent, the result is null.
		return nextMission;
	}
	
	/// <summary>
	/// Id 1 maps to the localized tutorial label and ids above 10000 to an empty string. Any other
	/// id splits into hundreds and remainder.
	/// </summary>
	public string GetMissionToString(int missionID) {
		if(1 == missionID) {
			return GlobalObj.GetLocalizeString("#UI_MISSIONPANEL_TUTORIAL");
		}
		else if(10000 < missionID) {
			return string.Empty;
		}
		// 305 gives "3-5". The "#" format prints nothing for zero, so 300 gives "3-".
		return new StringBuilder((missionID / 100).ToString("#")).Append("-").Append((missionID % 100).ToString("#")).ToString();
	}
	
	/// <summary>
	/// Same rules as GetMissionToString, with "Mission " in front, so 305 gives "Mission 3-5".
	/// </summary>
	public string GetMissionToFullString(int missionID) {
		if(1 == missionID) {
			return GlobalObj.GetLocalizeString("#UI_MISSIONPANEL_TUTORIAL");
		}
		else if(10000 < missionID) {
			return string.Empty;
		}
		return new StringBuilder("Mission ").Append((missionID / 100).ToString("#")).Append("-").Append((missionID % 100).ToString("#")).ToString();
	}
	
	/// <summary>
	/// Returns the first mission with this id in list order, or null.
	/// </summary>
	public ScriptMissionInfo GetMissionInfo(int missionID) {
		for(int i = 0; i < m_listMissionInfo.Count; i++) {
			if(m_listMissionInfo[i].m_nID == missionID) {
				return m_listMissionInfo[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Only mission 10101 is treated as a boss stage. Every other id, including unknown ones, is
	/// normal.
	/// </summary>
	public int GetStageType(int missionID) {
		if(10101 == missionID) {
			return (int) GameManager.STAGE_ACTION.BOSS;
		}
		return (int) GameManager.STAGE_ACTION.NORMAL;
	}
	
	/// <summary>
	/// Fixed layout of 25 columns (0–24). Columns 6, 7, 10 and 18 are read past and not stored.
	/// </summary>
	private void ReadScriptMemoryCardInfo() {
		string[] arrLine = ReadFileCSV("MemoryCardInfo");
		if(arrLine == null) {
			return;
		}
		
		ScriptMemoryCardInfo scriptMemoryCardInfo = null;

		int nIndex = 0;
		
		for(int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');

			// Rows with 0 in column 3 (the grade column) are skipped before anything else is
			// parsed, so they never appear in the list.
			if(0 == int.Parse(arrElement[3].Trim())) {
				continue;
			}

			nIndex = 0;
			scriptMemoryCardInfo = new ScriptMemoryCardInfo();
			
			// id
			scriptMemoryCardInfo.m_nID = int.Parse(arrElement[nIndex++].Trim());
			
			// name
			scriptMemoryCardInfo.m_sName = arrElement[nIndex++].Trim();
			
			// type
			scriptMemoryCardInfo.m_nType = int.Parse(arrElement[nIndex++].Trim());
			
			// grade
			scriptMemoryCardInfo.m_nGrade = int.Parse(arrElement[nIndex++].Trim());
			
			// max level
			scriptMemoryCardInfo.m_nMaxLevel = int.Parse(arrElement[nIndex++].Trim());
			
			// max exp
			scriptMemoryCardInfo.m_nMaxExp = int.Parse(arrElement[nIndex++].Trim());
			
			// model name
			nIndex++;
			
			// icon sprite name
			nIndex++;
			
			// sell price
			scriptMemoryCardInfo.m_nSellPrice = int.Parse(arrElement[nIndex++].Trim());
			
			// upgrade cost
			scriptMemoryCardInfo.m_nUpgradeCost = int.Parse(arrElement[nIndex++].Trim());
			
			// resource material
			nIndex++;
			
			// attr
			scriptMemoryCardInfo.m_nAttrMaxEnergy = int.Parse(arrElement[nIndex++].Trim());
			scriptMemoryCardInfo.m_fAttrAttack = float.Parse(arrElement[nIndex++].Trim(), CultureInfo.InvariantCulture);
			scriptMemoryCardInfo.m_fAttrDefence = float.Parse(arrElement[nIndex++].Trim(), CultureInfo.InvariantCulture);
			scriptMemoryCardInfo.m_fAttrAttackSpeed = float.Parse(arrElement[nIndex++].Trim(), CultureInfo.InvariantCulture);
			scriptMemoryCardInfo.m_fAttrMaxSpeed = float.Parse(arrElement[nIndex++].Trim(), CultureInfo.InvariantCulture);
			scriptMemoryCardInfo.m_fAttrAccelelation = float.Parse(arrElement[nIndex++].Trim(), CultureInfo.InvariantCulture);
			scriptMemoryCardInfo.m_fAttrJump = float.Parse(arrElement[nIndex++].Trim(), CultureInfo.InvariantCulture);
			
			// discard attr
			nIndex++;

			// Column 18 is stepped over above, so reactivity, power and overload come from columns
			// 19 to 21.
			scriptMemoryCardInfo.m_fAttrReactivity = float.Parse(arrElement[nIndex++].Trim(), CultureInfo.InvariantCulture);
			scriptMemoryCardInfo.m_fAttrPower = float.Parse(arrElement[nIndex++].Trim(), CultureInfo.InvariantCulture);
			scriptMemoryCardInfo.m_fAttrOverload = float.Parse(arrElement[nIndex++].Trim(), CultureInfo.InvariantCulture);
			
			scriptMemoryCardInfo.m_nSkillID = int.Parse(arrElement[nIndex++].Trim());
			scriptMemoryCardInfo.m_fSkillParam = float.Parse(arrElement[nIndex++].Trim(), CultureInfo.InvariantCulture);
			
			// Last column read is 24. Extra columns in a row are ignored.
			scriptMemoryCardInfo.m_nRobotType = int.Parse(arrElement[nIndex++].Trim());
						
			m_listScriptMemoryCardInfo.Add(scriptMemoryCardInfo);
		}
	}
	
	/// <summary>
	/// Matches on m_nType, not m_nID, and returns the first such card or null.
	/// </summary>
	public ScriptMemoryCardInfo GetMemoryCardInfo(int type) {
		for(int i = 0; i < m_listScriptMemoryCardInfo.Count; i++) {
			if(type == m_listScriptMemoryCardInfo[i].m_nType) {
				return m_listScriptMemoryCardInfo[i];
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Same m_nType match as GetMemoryCardInfo, but returns the string "unknown" instead of null
	/// when nothing matches.
	/// </summary>
	public string GetMemoryCardName(int type) {
		for(int i = 0; i < m_listScriptMemoryCardInfo.Count; i++) {
			if(type == m_listScriptMemoryCardInfo[i].m_nType) {
				return m_listScriptMemoryCardInfo[i].m_sName;
			}
		}
		
		return "unknown";
	}
	
	/// <summary>
	/// Reads columns 0 to 12 into one item per row, then builds the per-tab lists from the finished
	/// full list.
	/// </summary>
	private void ReadScriptShopItemInfo() {
		string[] arrLine = ReadFileCSV("ShopItem");
		if(arrLine == null) {
			return;
		}
		
		ScriptShopItemInfo scriptShopItemInfo = null;
		
		for(int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');
			
			scriptShopItemInfo = new ScriptShopItemInfo();
			
			// id
			scriptShopItemInfo.m_nID = int.Parse(arrElement[0].Trim());
			
			// up desc
			scriptShopItemInfo.m_sUpDesc = arrElement[1].Trim();
			
			// down desc
			scriptShopItemInfo.m_sDownDesc = arrElement[2].Trim();
			
			// price type
			scriptShopItemInfo.m_nPriceType = int.Parse(arrElement[3].Trim());
			
			// price
			scriptShopItemInfo.m_nPrice = int.Parse(arrElement[4].Trim());
			
			// shop tab
			scriptShopItemInfo.m_nShopTab = int.Parse(arrElement[5].Trim());
			
			// shop pos
			scriptShopItemInfo.m_nShopPos = int.Parse(arrElement[6].Trim());
			
			// spr
			scriptShopItemInfo.m_sSprName = arrElement[7].Trim();

			// buy type			
			scriptShopItemInfo.m_nBuyType = int.Parse(arrElement[8].Trim());

			// buy param1
			scriptShopItemInfo.m_nBuyParam1 = int.Parse(arrElement[9].Trim());

			// buy param2
			scriptShopItemInfo.m_nBuyParam2 = int.Parse(arrElement[10].Trim());
			
			// buy param3
			scriptShopItemInfo.m_nBuyParam3 = int.Parse(arrElement[11].Trim());
			
			// buy param4
			scriptShopItemInfo.m_nBuyParam4 = int.Parse(arrElement[12].Trim());

			m_listShopItemInfo.Add(scriptShopItemInfo);
		}
		
		// These must run after the loop, since each one filters m_listShopItemInfo. They append to
		// their lists without clearing them first.
		ReadScriptMemoryCardPriceInfo();
		ReadScriptLCellPriceInfo();
		ReadScriptRCoinPriceInfo();
		ReadScriptECanPriceInfo();
	}
	
	/// <summary>
	/// Searches the full shop list by id, so it finds items from every tab.
	/// </summary>
	public ScriptShopItemInfo FindShopItem(int id) {
		for(int i = 0; i < m_listShopItemInfo.Count; i++) {
			if(m_listShopItemInfo[i].m_nID == id) {
				return m_listShopItemInfo[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Insertion sort: each memory-card-tab item goes in before the first entry with a larger
	/// m_nShopPos. For positions read in order 3, 1, 2, the list becomes [3], then [1,3], then
	/// [1,2,3].
	/// </summary>
	private void ReadScriptMemoryCardPriceInfo() {
		ScriptShopItemInfo scriptShopItemInfo = null;
		bool findComplete = false;
		
		// 해당 탭에 있는 아이템 리스트를 추려냄
		for(int i = 0; i < m_listShopItemInfo.Count; i++) {
			scriptShopItemInfo = m_listShopItemInfo[i];
			if((int)ShopPanelTab.ETabType.eTT_MemoryCard == scriptShopItemInfo.m_nShopTab) {
				findComplete = false;
				for(int j = 0; j < m_listMemoryCardPriceInfo.Count; j++) {
					// The strict comparison places an item after any entries with the same
					// position, so ties keep their file order.
					if(scriptShopItemInfo.m_nShopPos < m_listMemoryCardPriceInfo[j].m_nShopPos) {
						m_listMemoryCardPriceInfo.Insert(j, scriptShopItemInfo);
						findComplete = true;
						break;
					}
				}
				
				// No larger position was found, so the item belongs at the end. This also covers
				// the first item, when the list is empty.
				if(false == findComplete) {
					m_listMemoryCardPriceInfo.Add(scriptShopItemInfo);
				}
			}
		}
	}
	/// <summary>
	/// Same ordered insertion as the memory card list, for items on the LCell tab.
	/// </summary>
	private void ReadScriptLCellPriceInfo() {
		ScriptShopItemInfo scriptShopItemInfo = null;
		bool findComplete = false;
		
		// 해당 탭에 있는 아이템 리스트를 추려냄
		for(int i = 0; i < m_listShopItemInfo.Count; i++) {
			scriptShopItemInfo = m_listShopItemInfo[i];
			if((int)ShopPanelTab.ETabType.eTT_LCell == scriptShopItemInfo.m_nShopTab) {
				findComplete = false;
				for(int j = 0; j < m_listLCellPriceInfo.Count; j++) {
					if(scriptShopItemInfo.m_nShopPos < m_listLCellPriceInfo[j].m_nShopPos) {
						m_listLCellPriceInfo.Insert(j, scriptShopItemInfo);
						findComplete = true;
						break;
					}
				}
				
				if(false == findComplete) {
					m_listLCellPriceInfo.Add(scriptShopItemInfo);
				}
			}
		}
	}
	/// <summary>
	/// Same ordered insertion as the memory card list, for items on the eTT_R tab.
	/// </summary>
	private void ReadScriptRCoinPriceInfo() {
		ScriptShopItemInfo scriptShopItemInfo = null;
		bool findComplete = false;
		
		// 해당 탭에 있는 아이템 리스트를 추려냄
		for(int i = 0; i < m_listShopItemInfo.Count; i++) {
			scriptShopItemInfo = m_listShopItemInfo[i];
			if((int)ShopPanelTab.ETabType.eTT_R == scriptShopItemInfo.m_nShopTab) {
				findComplete = false;
				for(int j = 0; j < m_listRCoinPriceInfo.Count; j++) {
					if(scriptShopItemInfo.m_nShopPos < m_listRCoinPriceInfo[j].m_nShopPos) {
						m_listRCoinPriceInfo.Insert(j, scriptShopItemInfo);
						findComplete = true;
						break;
					}
				}
				
				if(false == findComplete) {
					m_listRCoinPriceInfo.Add(scriptShopItemInfo);
				}
			}
		}
	}
	/// <summary>
	/// Same ordered insertion as the memory card list, for items on the ECan tab.
	/// </summary>
	private void ReadScriptECanPriceInfo() {
		ScriptShopItemInfo scriptShopItemInfo = null;
		bool findComplete = false;
		
		// 해당 탭에 있는 아이템 리스트를 추려냄
		for(int i = 0; i < m_listShopItemInfo.Count; i++) {
			scriptShopItemInfo = m_listShopItemInfo[i];
			if((int)ShopPanelTab.ETabType.eTT_ECan == scriptShopItemInfo.m_nShopTab) {
				findComplete = false;
				for(int j = 0; j < m_listECanPriceInfo.Count; j++) {
					if(scriptShopItemInfo.m_nShopPos < m_listECanPriceInfo[j].m_nShopPos) {
						m_listECanPriceInfo.Insert(j, scriptShopItemInfo);
						findComplete = true;
						break;
					}
				}
				
				if(false == findComplete) {
					m_listECanPriceInfo.Add(scriptShopItemInfo);
				}
			}
		}
	}
	
	/// <summary>
	/// Searches only the LCell tab subset, so an id from another tab returns null here even if
	/// FindShopItem would find it.
	/// </summary>
	public ScriptShopItemInfo FindLCellPriceInfo(int id) {
		for(int i = 0; i < m_listLCellPriceInfo.Count; i++) {
			if(m_listLCellPriceInfo[i].m_nID == id) {
				return m_listLCellPriceInfo[i];
			}
		}
		return null;
	}
	
	public ScriptShopItemInfo FindRCoinPriceInfo(int id) {
		for(int i = 0; i < m_listRCoinPriceInfo.Count; i++) {
			if(m_listRCoinPriceInfo[i].m_nID == id) {
				return m_listRCoinPriceInfo[i];
			}
		}
		return null;
	}

	public ScriptShopItemInfo FindECanPriceInfo(int id) {
		for(int i = 0; i < m_listECanPriceInfo.Count; i++) {
			if(m_listECanPriceInfo[i].m_nID == id) {
				return m_listECanPriceInfo[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Fixed layout of columns 0 to 6, one item per row, appended in file order.
	/// </summary>
	private void ReadScriptInstantItemInfo() {
		string[] arrLine = ReadFileCSV("InstantItem");
		if(arrLine == null) {
			return;
		}
		
		ScriptInstantItemInfo scriptInstantItemInfo = null;
		
		for(int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');
			
			scriptInstantItemInfo = new ScriptInstantItemInfo();
			
			// id
			scriptInstantItemInfo.m_nID = int.Parse(arrElement[0].Trim());
			
			// name
			scriptInstantItemInfo.m_sName = arrElement[1].Trim();
			
			// desc
			scriptInstantItemInfo.m_sDesc = arrElement[2].Trim();
			
			// price
			scriptInstantItemInfo.m_nPrice = int.Parse(arrElement[3].Trim());
			
			// spr
			scriptInstantItemInfo.m_sSprName = arrElement[4].Trim();

			// function type
			scriptInstantItemInfo.m_nFunctionType = int.Parse(arrElement[5].Trim());

			// function param
			scriptInstantItemInfo.m_nFunctionParam = int.Parse(arrElement[6].Trim());

			m_listInstantItemInfo.Add(scriptInstantItemInfo);
		}
	}
	
	/// <summary>
	/// Stores column 0 as key and column 1 as value. Because rows are split on every comma, a value
	/// containing a comma is cut at its first comma. A repeated key makes Dictionary.Add throw.
	/// </summary>
	private void ReadScriptLocalizeString() {
		string[] arrLine = ReadFileCSV("LocalizeString");
		if(arrLine == null) {
			return;
		}

		string key = string.Empty;
		string value = string.Empty;

		for(int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');
			
			key = arrElement[0].Trim();
			value = arrElement[1].Trim();
			
			m_dicLocalizeString.Add(key, value);
		}
	}
	
	/// <summary>
	/// Falls back to returning the key itself, so a missing entry shows the raw key instead of
	/// failing.
	/// </summary>
	public string GetLocalizeString(string localizeKey) {
		if(m_dicLocalizeString.ContainsKey(localizeKey)) {
			return m_dicLocalizeString[localizeKey];
		}
		return localizeKey;
	}
	
	/// <summary>
	/// Layout of 11 columns (0–10), shared with the daily and weekly quest readers.
	/// </summary>
	private void ReadScriptQuestInfo() {
		string[] arrLine = ReadFileCSV("Quest");
		if(arrLine == null) {
			return;
		}
		
		ScriptQuestInfo scriptQuestInfo = null;
		
		int nIndex = 0;
		
		for(int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');
			
			// Rows whose type column (3) is 0 are skipped, so such quests never enter the
			// dictionary.
			if(0 == int.Parse(arrElement[3].Trim())) {
				continue;
			}
			
			nIndex = 0;
			scriptQuestInfo = new ScriptQuestInfo();
			
			// id
			scriptQuestInfo.m_nID = int.Parse(arrElement[nIndex++].Trim());
			
			// name
			scriptQuestInfo.m_sName = arrElement[nIndex++].Trim();
			
			// desc
			scriptQuestInfo.m_sDesc = arrElement[nIndex++].Trim();

			// type
			scriptQuestInfo.m_nType = int.Parse(arrElement[nIndex++].Trim());
			
			// link id
			scriptQuestInfo.m_nLinkID = int.Parse(arrElement[nIndex++].Trim());
			
			// icon name
			scriptQuestInfo.m_sSprName = arrElement[nIndex++].Trim();
			
			// condition type
			scriptQuestInfo.m_nConditionType = int.Parse(arrElement[nIndex++].Trim());
			
			// condition param1
			scriptQuestInfo.m_nConditionParam1 = int.Parse(arrElement[nIndex++].Trim());
			
			// condition param 2
			scriptQuestInfo.m_nConditionParam2 = int.Parse(arrElement[nIndex++].Trim());
			
			// reward type
			scriptQuestInfo.m_nRewardType = int.Parse(arrElement[nIndex++].Trim());

			// reward param 1
			scriptQuestInfo.m_nRewardParam1 = int.Parse(arrElement[nIndex++].Trim());

			// Dictionary.Add throws on a repeated quest id, which ends this reader partway
			// through.
			m_listQuestInfo.Add(scriptQuestInfo.m_nID, scriptQuestInfo);
		}
	}

	/// <summary>
	/// Same columns, skip rule and duplicate-id behaviour as ReadScriptQuestInfo, reading
	/// QuestDaily into m_listTodayQuestInfo.
	/// </summary>
	private void ReadScriptTodayQuestInfo() {
		string[] arrLine = ReadFileCSV("QuestDaily");
		if(arrLine == null) {
			return;
		}
		
		ScriptQuestInfo scriptQuestInfo = null;
		
		int nIndex = 0;
		
		for(int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');
			
			if(0 == int.Parse(arrElement[3].Trim())) {
				continue;
			}
			
			nIndex = 0;
			scriptQuestInfo = new ScriptQuestInfo();
			
			// id
			scriptQuestInfo.m_nID = int.Parse(arrElement[nIndex++].Trim());
			
			// name
			scriptQuestInfo.m_sName = arrElement[nIndex++].Trim();
			
			// desc
			scriptQuestInfo.m_sDesc = arrElement[nIndex++].Trim();

			// type
			scriptQuestInfo.m_nType = int.Parse(arrElement[nIndex++].Trim());
			
			// link id
			scriptQuestInfo.m_nLinkID = int.Parse(arrElement[nIndex++].Trim());
			
			// icon name
			scriptQuestInfo.m_sSprName = arrElement[nIndex++].Trim();
			
			// condition type
			scriptQuestInfo.m_nConditionType = int.Parse(arrElement[nIndex++].Trim());
			
			// condition param1
			scriptQuestInfo.m_nConditionParam1 = int.Parse(arrElement[nIndex++].Trim());
			
			// condition param 2
			scriptQuestInfo.m_nConditionParam2 = int.Parse(arrElement[nIndex++].Trim());
			
			// reward type
			scriptQuestInfo.m_nRewardType = int.Parse(arrElement[nIndex++].Trim());

			// reward param 1
			scriptQuestInfo.m_nRewardParam1 = int.Parse(arrElement[nIndex++].Trim());

			m_listTodayQuestInfo.Add(scriptQuestInfo.m_nID, scriptQuestInfo);
		}		
	}
	
	/// <summary>
	/// Same columns, skip rule and duplicate-id behaviour as ReadScriptQuestInfo, reading QuestWeek
	/// into m_listWeekQuestInfo.
	/// </summary>
	private void ReadScriptWeekQuestInfo() {
		string[] arrLine = ReadFileCSV("QuestWeek");
		if(arrLine == null) {
			return;
		}
		
		ScriptQuestInfo scriptQuestInfo = null;
		
		int nIndex = 0;
		
		for(int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');
			
			if(0 == int.Parse(arrElement[3].Trim())) {
				continue;
			}
			
			nIndex = 0;
			scriptQuestInfo = new ScriptQuestInfo();
			
			// id
			scriptQuestInfo.m_nID = int.Parse(arrElement[nIndex++].Trim());
			
			// name
			scriptQuestInfo.m_sName = arrElement[nIndex++].Trim();
			
			// desc
			scriptQuestInfo.m_sDesc = arrElement[nIndex++].Trim();

			// type
			scriptQuestInfo.m_nType = int.Parse(arrElement[nIndex++].Trim());
			
			// link id
			scriptQuestInfo.m_nLinkID = int.Parse(arrElement[nIndex++].Trim());
			
			// icon name
			scriptQuestInfo.m_sSprName = arrElement[nIndex++].Trim();
			
			// condition type
			scriptQuestInfo.m_nConditionType = int.Parse(arrElement[nIndex++].Trim());
			
			// condition param1
			scriptQuestInfo.m_nConditionParam1 = int.Parse(arrElement[nIndex++].Trim());
			
			// condition param 2
			scriptQuestInfo.m_nConditionParam2 = int.Parse(arrElement[nIndex++].Trim());
			
			// reward type
			scriptQuestInfo.m_nRewardType = int.Parse(arrElement[nIndex++].Trim());

			// reward param 1
			scriptQuestInfo.m_nRewardParam1 = int.Parse(arrElement[nIndex++].Trim());

			m_listWeekQuestInfo.Add(scriptQuestInfo.m_nID, scriptQuestInfo);
		}
	}
	
	/// <summary>
	/// Keeps only column 0 of each row, trimmed, in file order. Duplicates are kept.
	/// </summary>
	private void ReadScriptUserNameFilter() {
		string[] arrLine = ReadFileCSV("UserNameFilter");
		if(arrLine == null) {
			return;
		}
		
		string filter = string.Empty;
		
		for(int i = 0; i < arrLine.Length - 1; i++) {
			string[] arrElement = arrLine[i].Split(',');
			
			filter = arrElement[0].Trim();
			
			m_listUserNameFilter.Add(filter);
		}
	}
	
	/// <summary>
	/// A missing file logs twice, once in ReadFileCSV and once here. Column 0 of each row is not
	/// read.
	/// </summary>
	private void ReadScriptAttendanceRewardInfo() {
		string[] arrLine = ReadFileCSV( "AttendReward" );
		if( arrLine == null ) {
			Debug.LogError( "AttendReward CSV Load Error !" );
			return;
		}
		
		AttendanceRewardInfo info = null;
		
		for( int i = 0 ; i < arrLine.Length - 1 ; i++ ) {
			string[] arrElement = arrLine[i].Split(',');
			
			info = new AttendanceRewardInfo();

			// Columns 1–2 fill the first reward's type and value, and columns 3–4 fill the
			// second's.
			info.m_rewardInfo[0].m_nType = int.Parse( arrElement[1].Trim() );
			info.m_rewardInfo[0].m_nValue = int.Parse( arrElement[2].Trim() );

			info.m_rewardInfo[1].m_nType = int.Parse( arrElement[3].Trim() );
			info.m_rewardInfo[1].m_nValue = int.Parse( arrElement[4].Trim() );

			// Entries are kept in row order, so a reward's list index equals its row index in the
			// file.
			m_listAttendanceRewardInfo.Add(info);
		}
	}
}
