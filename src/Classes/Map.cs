using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// マップ : ロードとBGの番号 (MapManager.m_sMapList)
/// </summary>
public struct Map
{
	public int		nRoad;			// ロード番号 (m_sRoadList のインデックス)
	public int		nBG;			// BG番号 (m_oBGList のインデックス)
	public float	fDis;			// 終わりの距離
}

/// <summary>
/// 距離とオブジェクト (ロード, 配置したオブジェクト)
/// </summary>
public struct DisMap
{
	public float		fDis;
	public GameObject	oModel;
}

/// <summary>
/// 作成したマップとその上のオブジェクト (MapManager.m_oMapList)
/// </summary>
public struct MapList
{
	public float			fDis;
	public GameObject		oModel;
	public List<DisMap>		sObjList;
}

/// <summary>
/// ステージファイルの1行 (MapManager.m_sObjList)
/// </summary>
public struct ObjList
{
	public int		nDis;			// 距離
	public int		nCnt;			// レーン数
	public Obj[]	sObj;
}

/// <summary>
/// ゲーム情報 : GameInfo の1行 (MapManager.m_sGameInfoList)
/// </summary>
public struct GameInfo
{
	public float	fDis;			// 開始距離
	public string	sEventFile;		// イベントスクリプト
	public string	sSkybox;		// スカイボックス
	public string	sBGSound;		// BGM
}
