/*
 * Builds a scrolling course out of text resources and keeps it moving as GameManager.m_fDistance
 * grows. Start reads one GameInfo row per stage and queues its parts: segment entries go into
 * m_sMapList, object rows into m_sObjList and settings into m_sGameInfoList, and road and
 * background templates are loaded the first time they are needed. InitMap, and later
 * RecvAddGameInfo or LoadGameInfo, turn each queued segment into a container joined end to end
 * with the previous one. Each container holds its placed objects inactive and chains navigation
 * colliders across the joins. Update destroys segments left behind, activates segments and reveals
 * objects ahead, scrolls the skybox and applies stage settings once their distance is reached. The
 * join fields m_vPos, m_vRot, m_qRot and m_tPreNavi persist between builds, so stages added later
 * continue the same chain.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

/// <summary>
/// マップマネージャー
/// background map の作成
/// </summary>
public class MapManager : MonoBehaviour 
{	
	/// <summary>
	/// Look-ahead in course units: Update activates built segments up to and including the first
	/// whose end lies more than this far beyond the current distance. LoadRandomMap also uses this
	/// value as the road number of its closing segment.
	/// </summary>
	const int MAP_DISTANCE = 150;
	/// <summary>
	/// Look-ahead for placed objects: Update reveals a queued object once its distance is at most
	/// this far ahead. AddObj uses fNum modulo this value as a copy count and fNum divided by it to
	/// choose an arched layout.
	/// </summary>
	const int OBJ_DISTANCE = 100;

    /// <summary>
    /// Parallel to m_oBGList: index i holds the number of the template at m_oBGList[i], so IndexOf
    /// on a number gives the index stored in Map.nBG.
    /// </summary>
    private List<int> m_nBGList;				// BG番号
	/// <summary>
	/// Parallel to m_sRoadList in the same way; Map.nRoad indexes both lists.
	/// </summary>
	private List<int> m_nRoadList;				// ロード番号

    private List<GameObject> m_oBGList;			// backgroundマップリスト
	/// <summary>
	/// Road templates, each with its summed navigation path length in fDis; CreateMap copies oModel
	/// for every segment.
	/// </summary>
	private List<DisMap> m_sRoadList;			// ロードリスト

	/// <summary>
	/// Queue of segments still to build, in course order; each fDis is the cumulative distance at
	/// the segment's end, and CreateMap consumes the front entry.
	/// </summary>
	private List<Map> m_sMapList;				// マップリスト
	/// <summary>
	/// Extra entries expanded by AddObj, kept in ascending nDis so that CreateAddList can consume
	/// them from the front.
	/// </summary>
	private List<Obj> m_sAddList;				// 追加リスト
	/// <summary>
	/// Object rows from stage files, with distances already shifted by the stage start;
	/// CreateObjList consumes them from the front.
	/// </summary>
	private List<ObjList>m_sObjList;			// map objリスト
	/// <summary>
	/// Pending stage settings, applied in order by Update once the course distance reaches each
	/// entry's fDis.
	/// </summary>
	private List<GameInfo> m_sGameInfoList;		// ゲーム情報リスト
	/// <summary>
	/// Built segments in course order, each holding its inactive objects; Update removes old
	/// segments from the front and reveals objects along the list.
	/// </summary>
	private List<MapList> m_oMapList;			// マップオブジェクトリスト
	
	/// <summary>
	/// Join point for the next segment: the world position of the last built Out marker.
	/// </summary>
	private Vector3 m_vPos;						// ゲームオブジェクトの座標
	/// <summary>
	/// Sum of the Out markers' local Euler angles so far; the next segment container takes this
	/// rotation.
	/// </summary>
	private Vector3 m_vRot;						// ゲームオブジェクトの角度
	/// <summary>
	/// Direction carried over from the last navigation span of one segment; FindObjList applies it
	/// to the first collider of the next segment.
	/// </summary>
	private Quaternion m_qRot;					// ゲームオブジェクトの向き
	/// <summary>
	/// Incremented for each built container so that every container gets a distinct Map_ name.
	/// </summary>
	private int m_nIndex;						// ゲームオブジェクト名番号
	private float m_fSkySpeed;					// 空のテクスチャ速さ
	/// <summary>
	/// Last NaviCollider created; the next collider links to it, even across segment boundaries.
	/// </summary>
	private Transform m_tPreNavi;				// 前のナビゲーションコライダーのポインタ

    private void Awake()
    {
        // The lists are created here, before Start, so LoadGameInfoFile can read their counts.
        m_nBGList = new List<int>();
		m_nRoadList = new List<int>();
        m_oBGList = new List<GameObject>();
		m_sRoadList = new List<DisMap>();
		m_sMapList = new List<Map>();
		m_sAddList = new List<Obj>();
		m_sObjList = new List<ObjList>();
		m_sGameInfoList = new List<GameInfo>();
		m_oMapList = new List<MapList>();
        m_tPreNavi = null;
    }

	private void Start()
	{
        // マップ情報
        for (int i = 0; i < GlobalObj.gameStartInfo.m_listStage.Count; i++)
        {
            // Each stage queues its segments, objects and settings after those of the earlier
            // stages, because LoadGameInfoFile continues from the last queued distance.
            LoadGameInfoFile("GameInfo", GlobalObj.gameStartInfo.m_listStage[i]);
        }

		m_vPos = Vector3.zero;
		m_vRot = Vector3.zero;
		m_qRot = Quaternion.Euler(Vector3.zero);
		m_nIndex = 0;
		m_fSkySpeed = 0.01f;

		// InitMap reads m_sMapList[0] and the road templates, so it needs at least one stage
		// loaded first.
		InitMap();
	}

	private void Update()
	{
		// Nothing advances while paused or in standby, including the skybox scroll.
		if (GameManager.IsPause())
		{
			return;
		}
		
		if (GameManager.IsMode(PlayerMode.STANDBY))
		{
			return;
		}
		
		// Segments are appended in course order, so only the front needs checking. A segment whose
		// end is more than 20 behind is destroyed with its children. Example: at distance 300 a
		// segment ending at 270 is removed (270 < 280), while one ending at 285 stays.
		while (0 < m_oMapList.Count && m_oMapList[0].fDis < GameManager.m_fDistance - 20.0f)
		{
			Destroy(m_oMapList[0].oModel);
			m_oMapList.RemoveAt(0);
		}
		
		for (int i = 0; i < m_oMapList.Count; i++)
		{
			if (!m_oMapList[i].oModel.activeSelf)
			{
				m_oMapList[i].oModel.SetActive(true);
			}
			
			// Objects are taken from the front while they lie within OBJ_DISTANCE ahead, and the
			// loop stops at the first one beyond that. Example: at distance 300 an object at 400
			// is revealed and one at 401 waits.
			while (0 < m_oMapList[i].sObjList.Count && m_oMapList[i].sObjList[0].fDis <= GameManager.m_fDistance + OBJ_DISTANCE)
			{
				// Event colliders are shown directly. Any other object is passed through RecvInit
				// to a copy of effect prefab 6 and stays inactive here, unless that copy could not
				// be created.
				if (m_oMapList[i].sObjList[0].oModel.CompareTag("Event_Collider"))
				{
					m_oMapList[i].sObjList[0].oModel.SetActive(true);
				}
				else
				{
                    GameObject oEffect = Instantiate(GameManager.m_oEffectList[6], m_oMapList[i].sObjList[0].oModel.transform.position, m_oMapList[i].sObjList[0].oModel.transform.rotation) as GameObject;
                    if (oEffect != null)
					{
						oEffect.SendMessageUpwards("RecvInit", m_oMapList[i].sObjList[0].oModel, 
							SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						m_oMapList[i].sObjList[0].oModel.SetActive(true);
					}
				}
				
				m_oMapList[i].sObjList.RemoveAt(0);
			}
			
			// This test comes after activation, so the first segment ending more than MAP_DISTANCE
			// ahead is still activated and has its objects checked; the segments after it wait.
			if ((GameManager.m_fDistance + MAP_DISTANCE) < m_oMapList[i].fDis)
			{
				break;
			}
		}
		
		if (RenderSettings.skybox != null)
		{
            // オフセットを決める
			Vector2 vSkyOffset = new Vector2(m_fSkySpeed * Time.time, 0);
			
			// The offset grows with elapsed time (at 50 s it is 0.5). Repeat wrap lets it pass 1
			// and keep tiling.
			RenderSettings.skybox.SetTextureOffset("_FrontTex", vSkyOffset);
			RenderSettings.skybox.GetTexture("_FrontTex").wrapMode = TextureWrapMode.Repeat;
			
			RenderSettings.skybox.SetTextureOffset("_BackTex", vSkyOffset);
			RenderSettings.skybox.GetTexture("_BackTex").wrapMode = TextureWrapMode.Repeat;
			
			RenderSettings.skybox.SetTextureOffset("_RightTex", vSkyOffset);
			RenderSettings.skybox.GetTexture("_RightTex").wrapMode = TextureWrapMode.Repeat;
			
			RenderSettings.skybox.SetTextureOffset("_LeftTex", vSkyOffset);
			RenderSettings.skybox.GetTexture("_LeftTex").wrapMode = TextureWrapMode.Repeat;
		}
		
		//ゲーム情報
		if (!(0 < m_sGameInfoList.Count && m_sGameInfoList[0].fDis <= GameManager.m_fDistance))
		{
			return;
		}
		
		// An event file can start only while no script event runs. On false the entry stays queued
		// and the whole check repeats next frame.
		if (!LoadEventFile(m_sGameInfoList[0].sEventFile))
		{
			return;
		}
		
		// The skybox is reloaded only when the current material's name is not a substring of the
		// configured name, so stages naming the same skybox keep the current material.
		if (RenderSettings.skybox == null || m_sGameInfoList[0].sSkybox.IndexOf(RenderSettings.skybox.name) == -1)
		{
			RenderSettings.skybox = Resources.Load("Skybox/" + m_sGameInfoList[0].sSkybox, 
			                                       typeof(Material)) as Material;
		}
		
		GameManager.m_sCameraManager.PlayBGSound(m_sGameInfoList[0].sBGSound);
		// At most one entry is applied per frame; a second entry at the same distance is applied
		// on a following frame.
		m_sGameInfoList.RemoveAt(0);
	}

    // マネージャー開放
	private void OnDestroy()
	{
		// The templates in m_oBGList and m_sRoadList and the containers in m_oMapList are
		// destroyed; the number, queue and settings lists are only cleared.
		if (m_sMapList != null)
		{
			m_sMapList.Clear();
			m_sMapList = null;
		}
		
		if (m_nBGList != null)
		{
			m_nBGList.Clear();
			m_nBGList = null;
		}
		
		if (m_nRoadList != null)
		{
			m_nRoadList.Clear();
			m_nRoadList = null;
		}
		
		if (m_oBGList != null)
		{
			for (int i = 0; i < m_oBGList.Count; i++)
			{
				Destroy(m_oBGList[i]);
			}
			
			m_oBGList.Clear();
			m_oBGList = null;
		}
		
		if (m_sRoadList != null)
		{
			for (int i = 0; i < m_sRoadList.Count; i++)
			{
				Destroy(m_sRoadList[i].oModel);
			}
			
			m_sRoadList.Clear();
			m_sRoadList = null;
		}
		
		if (m_sObjList != null)
		{
			m_sObjList.Clear();
			m_sObjList = null;
		}

		if (m_sAddList != null)
		{
			m_sAddList.Clear();
			m_sAddList = null;
		}

		if (m_sGameInfoList != null)
		{
			m_sGameInfoList.Clear();
			m_sGameInfoList = null;
		}

		if (m_oMapList != null)
		{
			for (int i = 0; i < m_oMapList.Count; i++)
			{
				// Destroying the container also removes the BG and road copies parented to it.
				// Queued objects are not parented, so they are destroyed one by one.
				Destroy(m_oMapList[i].oModel);
				
				if (m_oMapList[i].sObjList != null)
				{
					for (int j = 0; j < m_oMapList[i].sObjList.Count; j++)
					{
						Destroy(m_oMapList[i].sObjList[j].oModel);
					}
					
					m_oMapList[i].sObjList.Clear();
				}
			}
			
			m_oMapList.Clear();
			m_oMapList = null;
		}
	}
	
    /// <summary>
    /// キャラの後ろにmapをつなげる
    /// </summary>
	private void InitMap()
	{
		// Puts a copy of the first queued segment, with distance 0, in front of the course start.
		// Because fDis is 0, FindObjList places no objects on it, and Update removes it once the
		// distance passes 20.
		Map sMap;
		sMap.nRoad = m_sMapList[0].nRoad;
		sMap.nBG = m_sMapList[0].nBG;
		sMap.fDis = 0;
		m_sMapList.Insert(0, sMap);

		// Templates are built with their In marker at the origin, so In minus Out starts this copy
		// such that its Out marker, and so the next segment's start, lands at the origin.
		m_vPos = m_sRoadList[sMap.nRoad].oModel.transform.FindChild("In").position 
			- m_sRoadList[sMap.nRoad].oModel.transform.FindChild("Out").position;

		// Builds every queued segment now; CreateMap removes the front entry each time, which ends
		// the loop.
		while (0 < m_sMapList.Count)
		{
			CreateMap(m_sMapList[0], ref m_vPos, ref m_vRot, ref m_qRot, ref m_tPreNavi);
		}
		
		// Same activation rule as in Update, applied before the first frame.
		for (int i = 0; i < m_oMapList.Count; i++)
		{
			m_oMapList[i].oModel.SetActive(true);
			
			if ((GameManager.m_fDistance + MAP_DISTANCE) < m_oMapList[i].fDis)
			{
				break;
			}
		}
		
		//ゲーム情報
		if (!(0 < m_sGameInfoList.Count && m_sGameInfoList[0].fDis <= GameManager.m_fDistance))
		{
			return;
		}
		
		// Same settings step as in Update, so a stage whose settings start at distance 0 takes
		// effect at once; if an event is already running, Update retries.
		if (!LoadEventFile(m_sGameInfoList[0].sEventFile))
		{
			return;
		}
		
		if (RenderSettings.skybox == null || m_sGameInfoList[0].sSkybox.IndexOf(RenderSettings.skybox.name) == -1)
		{
			RenderSettings.skybox = Resources.Load("Skybox/" + m_sGameInfoList[0].sSkybox, 
			                                       typeof(Material)) as Material;
		}
		
		GameManager.m_sCameraManager.PlayBGSound(m_sGameInfoList[0].sBGSound);
		m_sGameInfoList.RemoveAt(0);
	}
	
    // Mapを読み込む
	private void CreateMap(Map sMap, ref Vector3 vPos, ref Vector3 vRot, ref Quaternion qRot, ref Transform tPre)
	{
		MapList sList;
		StringBuilder sb = new StringBuilder();
		// BG and road copies are placed at the join height with x and z at zero while the
		// container still sits at the origin, so after parenting they carry only a vertical
		// offset. The container then takes x and z with y cleared.
		GameObject oBG = (Instantiate(m_oBGList[sMap.nBG], 
			                                new Vector3(0.0f, vPos.y, 0.0f), Quaternion.Euler(Vector3.zero))) as GameObject;
		
		DisMap sMapData = m_sRoadList[sMap.nRoad];
		GameObject oMap = (Instantiate(sMapData.oModel, 
			                                new Vector3(0.0f, vPos.y, 0.0f), Quaternion.Euler(Vector3.zero))) as GameObject;
		
		GameObject oList = (Instantiate(Resources.Load("Prefab/Map/Map", 
		      typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.Euler(Vector3.zero))) as GameObject;
		
		oBG.transform.parent = oList.transform;
		// Names reuse the source numbers; FindObjList later finds the road copy under its
		// container by this name.
		oBG.name = sb.AppendFormat("BG_{0}", m_nBGList[sMap.nBG]).ToString();
		
		oMap.transform.parent = oList.transform;
		sb.Remove(0, sb.Length);
		oMap.name = sb.AppendFormat("Road_{0}", m_nRoadList[sMap.nRoad]).ToString();
		
		vPos.y = 0;
		
		sb.Remove(0, sb.Length);
		oList.name = sb.AppendFormat("Map_{0}", m_nIndex++).ToString();
		oList.transform.position = vPos;
		oList.transform.rotation = Quaternion.Euler(vRot);

		Transform oNavi = null;
		StringBuilder oNaviName = new StringBuilder();
		
		// MoveChild numbers the road copy's colliders from 0 without gaps, so the scan stops at
		// the first missing number, with 80 at most.
		for(int i = 0; i < 80; i++)
		{
			oNaviName.AppendFormat("Navi_Collider_{0}", i);
			
			if ((oNavi = oMap.transform.FindChild(oNaviName.ToString())) == null)
			{
				break;
			}

            oNavi.gameObject.AddComponent<NaviCollider>();

            // 始り
            if (tPre == null)
			{
				// The first collider of the course has no predecessor, so its previous position is
				// set 20 units behind the segment start, against the collider's forward direction.
				oNavi.GetComponent<NaviCollider>().m_vPrePos = vPos + (oNavi.forward * - 20);
			}
			else
			{	
				// The previous collider may belong to the previous segment; linking both ways
				// keeps the chain unbroken over joins.
				tPre.GetComponent<NaviCollider>().m_vNextPos = oNavi.position;
				oNavi.GetComponent<NaviCollider>().m_vPrePos = tPre.position;
			}
				
			oNaviName.Remove(0, oNaviName.Length);
			
			tPre = oNavi;
		}
		
		// The Out marker becomes the next segment's start, and its local angles add to the running
		// rotation. Example: two segments whose Out turns 30 degrees in y leave m_vRot.y at 60.
		vPos = oMap.transform.FindChild("Out").transform.position;
		vRot += oMap.transform.FindChild("Out").transform.localEulerAngles;

        // アウトの時のナビゲーションコライダーの位置
		tPre.GetComponent<NaviCollider>().m_vNextPos = vPos;

		oBG.SetActive(true);
		oMap.SetActive(true);
		// The container starts inactive; InitMap or Update activates it when it comes within
		// range.
		oList.SetActive(false);

        // 距離
		sList.fDis = sMap.fDis;
		sList.oModel = oList;
		sList.sObjList = new List<DisMap>();
		
		// Places objects along this segment's navigation spans; the road length lets FindObjList
		// work back from the end distance to the start.
		FindObjList(sList, oMap.name, m_sRoadList[sMap.nRoad].fDis, ref qRot);
		
		m_oMapList.Add(sList);
		// Removing the front entry here is what moves the build loops in InitMap, RecvAddGameInfo
		// and LoadGameInfo forward.
		m_sMapList.RemoveAt(0);
	}
	
	// map objをリストに積む
	private void FindObjList(MapList sMapList, string sRoad, float fSubDis, ref Quaternion qRot)
	{
		// The zero-distance copy made by InitMap gets no objects.
		if (sMapList.fDis <= 0)
		{
			return;
		}
		
		int i = 0; float fDis = 0; Vector3 vStart = Vector3.zero, vEnd = Vector3.zero;
		StringBuilder sb = new StringBuilder();
		Transform oNavi = null;

		// マップの距離を求める
		if ((oNavi = sMapList.oModel.transform.FindChild(sRoad)) == null)
		{
			return;
		}
		
		// Walks the segment span by span: each span runs between consecutive colliders, and the
		// last one runs from the final collider to Out. A span starts at the segment start (end
		// distance minus fSubDis) plus the lengths already walked. Example: end 500, road length
		// 120 and spans of 40 give starts 380, 420 and 460.
		for (i = 0; i < 80; i++)
		{
			if (oNavi.FindChild(sb.AppendFormat("Navi_Collider_{0}", i).ToString()) != null)
			{
				// Collider 0 only opens the first span, and it takes the direction handed over
				// from the previous segment.
				if (vStart == Vector3.zero && i == 0)
				{
					vStart = oNavi.FindChild(sb.ToString()).transform.position;
					oNavi.FindChild(sb.ToString()).rotation = qRot;
				}
				else
				{
					vEnd = oNavi.FindChild(sb.ToString()).transform.position;
					CreateObjList(sMapList, sMapList.fDis - fSubDis + fDis, vStart, vEnd);
					CreateAddList(sMapList, sMapList.fDis - fSubDis + fDis, vStart, vEnd);
					
					fDis += Vector3.Distance(vStart, vEnd);
					vStart = vEnd;
				}
			}
			else if (oNavi.FindChild("Out") != null)
			{
				// When the collider numbers run out, the span to Out closes the segment. qRot then
				// records the direction from that span's end back to its start, for the next
				// segment's first collider.
				vEnd = oNavi.FindChild("Out").transform.position;
				CreateObjList(sMapList, sMapList.fDis - fSubDis + fDis, vStart, vEnd);
				CreateAddList(sMapList, sMapList.fDis - fSubDis + fDis, vStart, vEnd);
				
				qRot = Quaternion.LookRotation(vStart - vEnd);
				
				break;
			}
			
			sb.Remove(0, sb.Length);
		}
	}
	
	/// <summary>
	/// Consumes stage rows that lie before this span's end. Rows before the span's start are taken
	/// too: Vector3.Lerp clamps the fraction, so they land at vStart. Each row is removed once
	/// processed, so it is placed on one span only.
	/// </summary>
	private void CreateObjList(MapList sMapList, float fDis, Vector3 vStart, Vector3 vEnd)
	{
		int j = 0, nIndex = -1; byte nLane = 0;
		DisMap sMap; Quaternion qRot; Transform oRigidBody;
		Vector3 vPos = Vector3.zero;

		// マップオブジェクトリストの作成
		while (0 < m_sObjList.Count && m_sObjList[0].nDis < fDis + Vector3.Distance(vStart, vEnd))
		{
			// マップオブジェクトに車線を反映
			nLane = 0;
			
			// First pass builds a lane mask: bit j is set when slot j has type -1 or an ObjInfo
			// index among the listed values. Example: such slots 0 and 2 give 5. Type-3 objects
			// receive this mask through RecvLane.
			for (j = 0; j < m_sObjList[0].nCnt; j++)
			{
				if (m_sObjList[0].sObj[j].nType == 0)
				{
					continue;
				}
				
				// 全ての車線を封じる
				if (m_sObjList[0].sObj[j].nType == -1)
				{
					nLane |= (byte)(1 << j);
					continue;
				}
				
				if ((nIndex = GameManager.FindObject(m_sObjList[0].sObj[j].nType)) == -1)
				{
					continue;
				}

				switch (GameManager.m_sObjInfo[nIndex].nIndex)
				{
				case 7:
				case 8:
				case 12:
				case 15:
				case 16:
				case 29:
				case 32:
				case 45:
				case 46:
				case 47:
				case 48:
				case 23:
				case 24:
					nLane |= (byte)(1 << j);
				break;
				}
			}
			
			for(int i = 0; i < m_sObjList[0].nCnt; i++)
			{
				if (m_sObjList[0].sObj[i].nType == 0)
				{
					continue;
				}
				
				if ((nIndex = GameManager.FindObject(m_sObjList[0].sObj[i].nType)) == -1)
				{
					continue;
				}
				
				// 配置するオブジェクトを作成
				ObjInfo sObjInfo = GameManager.m_sObjInfo[nIndex];
				// Entries whose ObjInfo has no model are skipped.
				if (sObjInfo.nModel == -1)
				{
					continue;
				}					
				
				// 座標計算
				qRot = Quaternion.LookRotation(vEnd - vStart);
				// The position is interpolated by the row's distance within the span. Example: a
				// span starting at 380 with length 40 and a row at 400 give t = 0.5, the midpoint.
				// The height is the span end's height plus the slot's fY.
				vPos = Vector3.Lerp(vStart, vEnd, (m_sObjList[0].nDis - fDis) / Vector3.Distance(vStart, vEnd));
				vPos.y = vEnd.y + m_sObjList[0].sObj[i].fY;
				
				sMap.fDis = m_sObjList[0].nDis;
				sMap.oModel = Instantiate(GameManager.m_oObjList[sObjInfo.nModel].oModel, vPos, qRot) as GameObject;
				
				// The type decides the setup: types 1, 2 and 4 get RecvInit with the Obj, and type
				// 3 also gets RecvLane. Type 5 also has its Character enabled and its CastCollider
				// child moved to the EnemyCastCollider layer. Other types get no message.
				switch (sObjInfo.nType)
				{
				case 1:
				case 2:
				case 4:
					sMap.oModel.SendMessage("RecvInit", m_sObjList[0].sObj[i], SendMessageOptions.DontRequireReceiver);
					break;
					
				case 3:
					sMap.oModel.SendMessage("RecvInit", m_sObjList[0].sObj[i], SendMessageOptions.DontRequireReceiver);
					sMap.oModel.SendMessage("RecvLane", nLane, SendMessageOptions.DontRequireReceiver);
					break;

				case 5:
					Character pCharacter = null;
					if ((pCharacter = sMap.oModel.GetComponent<Character>()) != null)
					{
						pCharacter.enabled = true;
						if ((oRigidBody = sMap.oModel.transform.FindChild("CastCollider")) != null)
						{
							oRigidBody.gameObject.layer = LayerMask.NameToLayer("EnemyCastCollider");
						}
					}
					sMap.oModel.SendMessage("RecvInit", m_sObjList[0].sObj[i], SendMessageOptions.DontRequireReceiver);
					break;
				}
				
				// Kept inactive until Update reaches its distance.
				sMap.oModel.SetActive(false);
				sMapList.sObjList.Add(sMap);
			}
			
			// The whole row is removed after its slots are processed, even when every slot was
			// skipped.
			m_sObjList.RemoveAt(0);
		}
	}
	
	private void CreateAddList(MapList sMapList, float fDis, Vector3 vStart, Vector3 vEnd)
	{
		// Places single entries from m_sAddList the same way as CreateObjList. Each skipped entry
		// is removed on its own so the loop advances, and type 3 gets only RecvInit here.
		int nIndex = -1;
		DisMap sMap; Quaternion qRot; Transform oRigidBody;
		Vector3 vPos = Vector3.zero;
		
		while (0 < m_sAddList.Count && m_sAddList[0].nDis < fDis + Vector3.Distance(vStart, vEnd))
		{
			if (m_sAddList[0].nType == 0)
			{
				m_sAddList.RemoveAt(0);
				continue;
			}
			
			if ((nIndex = GameManager.FindObject(m_sAddList[0].nType)) == -1)
			{
				m_sAddList.RemoveAt(0);
				continue;
			}
			
			// 配置するオブジェクトを作成
			ObjInfo sObjInfo = GameManager.m_sObjInfo[nIndex];
			if (sObjInfo.nModel == -1)
			{
				m_sAddList.RemoveAt(0);
				continue;
			}					
			
			// 座標計算
			qRot = Quaternion.LookRotation(vEnd - vStart);
			vPos = Vector3.Lerp(vStart, vEnd, (m_sAddList[0].nDis - fDis) / Vector3.Distance(vStart, vEnd));
			vPos.y = vEnd.y + m_sAddList[0].fY;
			
			sMap.fDis = m_sAddList[0].nDis;
			sMap.oModel = Instantiate(GameManager.m_oObjList[sObjInfo.nModel].oModel, vPos, qRot) as GameObject;
			
			switch (sObjInfo.nType)
			{
			case 1:
			case 2:
			case 3:
			case 4:
				sMap.oModel.SendMessage("RecvInit", m_sAddList[0], SendMessageOptions.DontRequireReceiver);
				break;
				
			case 5:
				Character pCharacter = null;
				if ((pCharacter = sMap.oModel.GetComponent<Character>()) != null)
				{
					pCharacter.enabled = true;
					if ((oRigidBody = sMap.oModel.transform.FindChild("CastCollider")) != null)
					{
						oRigidBody.gameObject.layer = LayerMask.NameToLayer("EnemyCastCollider");
					}
				}
				sMap.oModel.SendMessage("RecvInit", m_sAddList[0], SendMessageOptions.DontRequireReceiver);
				break;
			}
			
			sMap.oModel.SetActive(false);
			sMapList.sObjList.Add(sMap);
			
			m_sAddList.RemoveAt(0);
		}
	}

    // ゲーム情報をロード
	private bool LoadGameInfoFile(string sFileName, int nNum)
	{
		// Reads the GameInfo resource as comma-separated rows and uses only the first row whose
		// column 0 equals nNum. It returns false when no row matches or a later load fails. The
		// last element of the read array is not examined.
		float fDistance = 0.0f;
        Debug.LogError("MapManager.cs LoadGameInfoFile() : " + sFileName + " / " + nNum);
        string[] sBuff = null, sData, sRoadInfo, sBGInfo;
		
		if ((sBuff = GameManager.LoadResFile(sFileName)) == null)
		{
			return false;
		}
		
		for (int i = 0; i < sBuff.Length - 1; i++)
		{
			sData = sBuff[i].Split(',');
			
			if (!sData[0].Equals(nNum.ToString()))
			{
				continue;
			}
			
			// Start distance of this stage: 0 before any template exists, otherwise the end of the
			// last queued segment, or of the last built one when the queue is empty. Each stage
			// therefore follows the previous one on a single course.
			if (0 < m_sRoadList.Count && 0 < m_oBGList.Count)
			{
				if (m_sMapList.Count <= 0)
				{
					fDistance = m_oMapList[m_oMapList.Count - 1].fDis;
				}
				else
				{
					fDistance = m_sMapList[m_sMapList.Count - 1].fDis;
				}
			}
			
			// Column 1 names the stage object file, and column 2 is a level added to some objects'
			// values. Object distances are shifted by the same start distance, so they line up
			// with the segments.
			if (!LoadStageFile(sData[1].Trim(), fDistance, float.Parse(sData[2].Trim(), CultureInfo.InvariantCulture)))
			{
				return false;
			}
			
			GameInfo sInfo;
			// These settings take effect at the stage's start distance: column 3 is the event
			// file, 4 the skybox and 5 the background sound.
			sInfo.fDis = fDistance;
			sInfo.sEventFile = sData[3].Trim();
			sInfo.sSkybox = sData[4].Trim();
			sInfo.sBGSound = sData[5].Trim();
			
			if ((sRoadInfo = GameManager.LoadResFile("RoadInfo")) == null)
			{
				return false;
			}
			
			if ((sBGInfo = GameManager.LoadResFile("BGInfo")) == null)
			{
				return false;
			}
			
			// デフォルトで条件分岐で呼ぶ
			if (999 == int.Parse(sData[7].Trim()))
			{
				// A 999 in column 7 selects LoadRandomMap, which reads its segment count from
				// column 8. Otherwise column 6 holds a count, followed by that many road numbers
				// from column 7 onward.
				if (!LoadRandomMap(sData, sRoadInfo, sBGInfo, fDistance))
				{
					return false;
				}
			}
			else
			{
				if (!LoadMap(sData, sRoadInfo, sBGInfo, fDistance))
				{
					return false;
				}
			}
			
			m_sGameInfoList.Add(sInfo);
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Each road number selects both a road template and a BG template of the same number, loading
	/// either on first use. Each segment's fDis is the running total of road lengths. Example:
	/// start 0 with lengths 100 and 120 gives 100, then 220.
	/// </summary>
	private bool LoadMap(string[] sData, string[] sRoadInfo, string[] sBGInfo, float fDistance)
	{
		Map sMap;
		int nBGIndex = 0, nRoadIndex = 0, nRoadNum = 0, nBuff = 0;
		
		nBuff = int.Parse(sData[6].Trim());
		
		for (int i = 0; i < nBuff; i++)
		{
			nRoadNum = int.Parse(sData[7 + i].Trim());
			
			if ((nRoadIndex = m_nRoadList.IndexOf(nRoadNum)) == -1)
			{
				if (!LoadRoadInfo(sRoadInfo, nRoadNum))
				{
					return false;
				}

                // 再度探す
				nRoadIndex = m_nRoadList.IndexOf(nRoadNum);
			}
			
			if ((nBGIndex = m_nBGList.IndexOf(nRoadNum)) == -1)
			{
				if (!LoadBGInfo(sBGInfo, nRoadNum))
				{
					return false;
				}

                // 再度探す
				nBGIndex = m_nBGList.IndexOf(nRoadNum);
			}

			sMap.nRoad = nRoadIndex;
            sMap.nBG = nBGIndex;
			sMap.fDis = fDistance + m_sRoadList[sMap.nRoad].fDis;
			fDistance = sMap.fDis;
			
			m_sMapList.Add(sMap);
		}
		
		return true;
	}

    // ランダムにマップを呼ぶ
	private bool LoadRandomMap(string[] sData, string[] sRoadInfo, string[] sBGInfo, float fDistance)
	{
		// Builds nBuff segments plus one closing segment. Road numbers cycle through three picks
		// from nIntervalList and then one from nLaneBySplitList, and the closing segment uses the
		// number MAP_DISTANCE. Example with nBuff 5: 110, 110, 110, then 145 or 146, then a pick
		// from nIntervalList, then 150.
		Map sMap;
		int nBGIndex = 0, nRoadIndex = 0, nBuff = 0, nRandomOneSetting = 0, nRandomLength = 0;
		
		int nLaneBySplit = 1;
		int nIntervalTimes = 3;
		int[] nIntervalList = {110, 110, 110 ,110};
		int[] nLaneBySplitList = {145, 146};

		
		nBuff = int.Parse(sData[8].Trim());
		
		for (int i = 0; i < nBuff + nLaneBySplit; i++)
		{
			if(nBuff <= i)
			{
				nRandomOneSetting = MAP_DISTANCE;
			}
			else
			{
				if(0 < nIntervalTimes)
				{
					nIntervalTimes--;

					// The first three picks always take nIntervalList[0].
					if (i < 3)
					{
						// 最初は必ず間挿1
						nRandomOneSetting = nIntervalList[0];
					}
					else
					{
						// Integer Random.Range excludes the upper bound, so any index of the array
						// can be drawn.
						nRandomOneSetting = nIntervalList[UnityEngine.Random.Range(0, nIntervalList.Length)];
					}
				}
				else
				{
					nIntervalTimes = 3;

					nRandomOneSetting = nLaneBySplitList[UnityEngine.Random.Range(0, nLaneBySplitList.Length)];
				}
			}

			if ((nRoadIndex = m_nRoadList.IndexOf(nRandomOneSetting)) == -1)
			{
				if (!LoadRoadInfo(sRoadInfo, nRandomOneSetting))
				{
					return false;
				}
				
				nRoadIndex = m_nRoadList.IndexOf(nRandomOneSetting);
			}
			
			if ((nBGIndex = m_nBGList.IndexOf(nRandomOneSetting)) == -1)
			{
				if (!LoadBGInfo(sBGInfo, nRandomOneSetting))
				{
					return false;
				}
				
				nBGIndex = m_nBGList.IndexOf(nRandomOneSetting);
			}
			
			sMap.nRoad = nRoadIndex;
			sMap.nBG = nBGIndex;
			sMap.fDis = fDistance + m_sRoadList[sMap.nRoad].fDis;
			fDistance = sMap.fDis;
			
			m_sMapList.Add(sMap);
		}
		
		return true;
	}
	
	private bool LoadStageFile(string sFileName, float fDistance, float fLevel)
	{
		// Each row holds the distance in column 1, the slot count in column 2, then a triple of
		// type, fY and fNum per slot from column 3 on. Example: slot 1 reads columns 6, 7 and 8.
		// Types are 1-based, so ObjInfo is read at type - 1. Rows without slots are skipped.
		int nIndex = 0;
		string[] sBuff, sData;
		
		// ファイルから取得
		if ((sBuff = GameManager.LoadResFile(sFileName)) == null)
		{
			return false;
		}
		
		ObjList sMapObj = new ObjList();
		for (int i = 0; i < sBuff.Length - 1; i++)
		{
            sData = sBuff[i].Split(',');

			// The rounded start distance keeps nDis whole. Example: start 220.6 and a row at 40
			// give 261.
			sMapObj.nDis = int.Parse(sData[1].Trim()) + Mathf.RoundToInt(fDistance);
			sMapObj.nCnt = int.Parse(sData[2].Trim());
			
			if (sMapObj.nCnt <= 0)
			{
				continue;
			}
			
			sMapObj.sObj = new Obj[sMapObj.nCnt];
			for (int j = 0; j < sMapObj.nCnt; j++)
			{
				// Slots with type 0 or below store only the type.
				if ((nIndex = int.Parse(sData[3 * j + 3].Trim())) <= 0)
				{
					sMapObj.sObj[j].nType = nIndex;
					continue;
				}
				
				sMapObj.sObj[j].nType = nIndex;
				sMapObj.sObj[j].fY = float.Parse(sData[3 * j + 4].Trim(), CultureInfo.InvariantCulture);
				sMapObj.sObj[j].fNum = float.Parse(sData[3 * j + 5].Trim(), CultureInfo.InvariantCulture);
				sMapObj.sObj[j].nPos = j;
				sMapObj.sObj[j].nDis = sMapObj.nDis;
				
				// Types 2 and 3 get the stage level added to fNum. Type 4 with nAI 0 and a rounded
				// fNum above 0 is expanded into extra entries by AddObj, while the slot itself
				// stays in the row. Any other type-4 slot gets the level added.
				if ((GameManager.m_sObjInfo[nIndex - 1].nType == 3) 
					|| (GameManager.m_sObjInfo[nIndex - 1].nType == 2))
				{
					sMapObj.sObj[j].fNum += fLevel;
				}
				else if (GameManager.m_sObjInfo[nIndex - 1].nType == 4)
				{
					if (GameManager.m_sObjInfo[nIndex - 1].nAI == 0)
					{
						if (0 < Mathf.RoundToInt(sMapObj.sObj[j].fNum))
						{
							AddObj(sMapObj.sObj[j]);
						}
					}
					else
					{
						sMapObj.sObj[j].fNum += fLevel;
					}
				}
			}
			
			m_sObjList.Add(sMapObj);
		}
		
		return true;
	}
	
    /// <summary>
    /// backgroundに置くオブジェクトを追加する
    /// </summary>
	private void AddObj(Obj sObj)
	{
		// fNum packs two values: the remainder modulo OBJ_DISTANCE is the number of copies, spaced
		// 3 apart after the source distance, and a quotient of 1 or more puts the copies on an
		// arc. Example: fNum 5 gives five copies at +3 to +15 at the source height, fNum 105 gives
		// the same five on an arc, and fNum 100 gives none.
		int nLoop = Mathf.RoundToInt(sObj.fNum);
		
		for (int i = 0; i < nLoop % OBJ_DISTANCE; i++)
		{
			Obj sOne;
			
			// 座標計算
			float fHei = 0; int nPos = (i + 1) * 3, nCurrent = 0;
			
			if ((nLoop / OBJ_DISTANCE) > 0)
			{
				// The height follows tan40·x − x²/(2·3n·cos²40) for n copies, which returns to 0
				// near x = 3n·sin80. Example with n 5: about 2.0 at x 3 and about −0.2 at x 15.
				fHei = Mathf.Tan(40.0f * Mathf.Deg2Rad) * nPos 
					- nPos * nPos / (2 * (nLoop % OBJ_DISTANCE) * 3 * Mathf.Cos(40.0f * Mathf.Deg2Rad) * Mathf.Cos(40.0f * Mathf.Deg2Rad));
			}
			
			sOne.fNum = 0;
			sOne.nPos = sObj.nPos;
			sOne.nType = sObj.nType;
			sOne.nDis = sObj.nDis + nPos;
			sOne.fY = sObj.fY + fHei;
			sOne.bSummon = false;
			
			nCurrent = 0;
			// Scans from the back for the last entry with a smaller distance and inserts after it,
			// which keeps the list ascending; a new entry goes before existing entries of equal
			// distance.
			for(int j = m_sAddList.Count - 1; 0 <= j; j--)
			{
				if (sOne.nDis > m_sAddList[j].nDis)
				{
					nCurrent = j + 1;
					break;
				}
			}
			
			m_sAddList.Insert(nCurrent, sOne);
		}
	}

    // イベント
	private bool LoadEventFile(string sFileName)
	{
		// An empty name means there is no event, and it counts as done.
		if (sFileName.Equals(string.Empty))
		{
			return true;
		}
		
		// While ScriptManager reports a running event, false tells the caller to keep the settings
		// queued and retry.
		if (ScriptManager.m_bEvent)
		{
			return false;
		}
		
		GameManager.m_oScriptManager.SendMessage("LoadScript", sFileName, SendMessageOptions.DontRequireReceiver);
		
		return true;
	}
	
	/// <summary>
	/// Builds a road template from the first RoadInfo row for nNum: column 1 is the part count, and
	/// the columns after it are resource paths. Parts are chained In to Out inside a new container
	/// at the origin, their colliders are merged with one continuous numbering, and fDis sums the
	/// path length. Returns false when no row matches or a part fails to load.
	/// </summary>
	private bool LoadRoadInfo(string[] sBuff, int nNum)
	{
		string[] sData;
		int nColl = 0, nData = 0;
		float fDis = 0;
		GameObject oRoad = null, oPart = null;
		Vector3 vPos = Vector3.zero, vRot = Vector3.zero;
		StringBuilder sb = new StringBuilder("Road_");
		
		for (int i = 0; i < sBuff.Length - 1; i++)
		{
			sData = sBuff[i].Split(',');
			if (!sData[0].Equals(nNum.ToString()))
			{
                continue;
			}
			
			oRoad = Instantiate(Resources.Load("Prefab/Map/Map", typeof(GameObject)) as GameObject, 
				vPos, Quaternion.Euler(vRot)) as GameObject;
			
			oRoad.name = sb.Append(nNum).ToString();
			
			nData = int.Parse(sData[1].Trim());

			for (int j = 0; j < nData; j++)
			{
				// パーツ作成
				if ((oPart = CreateModel(oRoad, sData[2 + j].ToString(), ref vPos, ref vRot)) == null)
				{
					return false;
				}

				// ナビゲーションコライダーをロード
				MoveChild(oRoad, oPart, ref nColl, ref fDis);
			}
			
			DisMap sList;
			sList.fDis = fDis;
			sList.oModel = oRoad;
			m_nRoadList.Add(nNum);
			// Number and template are added together so both lists stay parallel.
			m_sRoadList.Add(sList);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Works like LoadRoadInfo but on BGInfo rows, and the summed path length is not kept.
	/// </summary>
	private bool LoadBGInfo(string[] sBuff, int nNum)
	{
		string[] sData;
		int nColl = 0, nData = 0;
		float fDis = 0;
		GameObject oBG = null, oPart = null;
		Vector3 vPos = Vector3.zero, vRot = Vector3.zero;
		StringBuilder sb = new StringBuilder("BG_");
		for (int i = 0; i < sBuff.Length - 1; i++)
		{
			sData = sBuff[i].Split(',');
			
			if (!sData[0].Equals(nNum.ToString()))
			{
				continue;
			}
			
			oBG = Instantiate(Resources.Load("Prefab/Map/Map", typeof(GameObject)) as GameObject, 
				vPos, Quaternion.Euler(vRot)) as GameObject;
			
			oBG.name = sb.Append(nNum).ToString();
			
			nData = int.Parse(sData[1].Trim());
			
			for (int j = 0; j < nData; j++)
			{
				// パーツ作成
				if ((oPart = CreateModel(oBG, sData[2 + j].ToString(), ref vPos, ref vRot)) == null)
				{
					return false;
				}

				// ナビゲーションコライダーをロード
				MoveChild(oBG, oPart, ref nColl, ref fDis);
			}
			
			m_nBGList.Add(nNum);
			m_oBGList.Add(oBG);
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Loads a part prefab rotated by the angles so far and moves it so its In marker sits on vPos;
	/// vPos and vRot then advance to its Out marker for the next part. The part is named after the
	/// fourth '/'-separated element of the path.
	/// </summary>
	private GameObject CreateModel(GameObject oMap, string sFileName, ref Vector3 vPos, ref Vector3 vRot)
	{
		GameObject oModel = null;

        oModel = Instantiate(Resources.Load(sFileName, typeof(GameObject)) as GameObject, 
            vPos, Quaternion.Euler(vRot)) as GameObject;
		
		// Unity's bool conversion is false for a null or destroyed object.
		if (oModel)
		{
			oModel.transform.position += vPos - oModel.transform.FindChild("In").transform.position;
			vRot += oModel.transform.FindChild("Out").transform.localEulerAngles;
			vPos = oModel.transform.FindChild("Out").transform.position;
			oModel.transform.parent = oMap.transform;
			oModel.name = sFileName.Split('/')[3];
		}
		return oModel;
	}
	
	/// <summary>
	/// Moves the part's Navi_Collider_1, _2 and so on into the container, renamed to continue the
	/// container's 0-based count. Example: a first part with 1 to 3 gives 0 to 2, and a second part
	/// with 1 to 2 gives 3 to 4. At most 80 colliders are taken per container.
	/// </summary>
	private bool MoveChild(GameObject oParent, GameObject oChild, ref int nColl, ref float fDis)
	{
		int i = 0;
		StringBuilder sb = new StringBuilder();
		Transform oNavi = null;
		Vector3 vPos = Vector3.zero, vNextPos = Vector3.zero;
		
		while (nColl < 80 && i < 80)
		{
			sb.AppendFormat("Navi_Collider_{0}", ++i);
			
			if ((oNavi = oChild.transform.FindChild(sb.ToString())) == null)
			{
				break;
			}
			
			// The first collider only sets the starting point; each later collider adds its
			// distance from the one before.
			if (vNextPos == Vector3.zero && i == 1)
			{
				vNextPos = oNavi.position;
			}
			else
			{
				vPos = oNavi.position;
				fDis += Vector3.Distance(vNextPos, vPos);
				
				vNextPos = vPos;
			}
			
			if (i != nColl)
			{
				sb.Remove(0, sb.Length);
				oNavi.name = sb.AppendFormat("Navi_Collider_{0}", nColl).ToString();
			}
			
			oNavi.parent = oParent.transform;
			nColl++;
			
			sb.Remove(0, sb.Length);
		}
		
		// The container keeps the first part's In marker and only the newest Out, so it ends with
		// one of each. DestroyImmediate removes the old markers at once, so a later FindChild on
		// the container cannot return them.
		if (oParent.transform.FindChild("In") == null)
		{
			oChild.transform.FindChild("In").transform.parent = oParent.transform;
		}
		else
		{
			DestroyImmediate(oChild.transform.FindChild("In").gameObject);
		}
		
		if (oParent.transform.FindChild("Out") != null)
		{
			DestroyImmediate(oParent.transform.FindChild("Out").gameObject);
		}
		
		// The part's length ends with the span from its last collider to its Out marker.
		fDis += Vector3.Distance(vNextPos, oChild.transform.FindChild("Out").transform.position);
		
		oChild.transform.FindChild("Out").transform.parent = oParent.transform;
		return true;
	}

    /// <summary>
    /// ゲーム情報を追加
    /// </summary>
    private bool RecvAddGameInfo(int nNum)
    {
        // Appends one more stage and builds its segments at once, continuing from the stored join
        // state; returns true whatever the loading result.
        LoadGameInfoFile("GameInfo", nNum);

        while (0 < m_sMapList.Count)
        {
            CreateMap(m_sMapList[0], ref m_vPos, ref m_vRot, ref m_qRot, ref m_tPreNavi);
        }

        return true;
    }

    public IEnumerator LoadGameInfo(int nNum)
    {
        // All loading and building happen before the single yield, in the coroutine's first step.
        LoadGameInfoFile("GameInfo", nNum);

        while (0 < m_sMapList.Count)
        {
            CreateMap(m_sMapList[0], ref m_vPos, ref m_vRot, ref m_qRot, ref m_tPreNavi);
        }

        yield return null;
    }
}
