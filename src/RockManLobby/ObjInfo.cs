using UnityEngine;

// 物件信息 : ObjectInfo 表的一行 (GameManager.LoadObjectFile)
public struct ObjInfo
{
	public int		nIndex;			// 0. 编号 (从1开始)
	public int		nModel;			// 1. 模型 (GameManager.m_oObjList 的索引, -1 = 无)
	public int		nType;			// 2. 类型 (1 事件, 2 障碍, 3 敌人, 4 道具, 5 BOSS)
	public float	fHP;			// 3.
	public float	fAT;			// 4.
	public float	fDE;			// 5.
	public int		nAI;			// 6.
	public int		nBullet;		// 7. 子弹 (BulletInfo 从1开始, 0 = 无)
	public int		nBulCnt;		// 8.
	public float	fAS;			// 9.
	public float	fPercent;		// 10. 道具掉落概率
	public int		nItem;			// 11.
	public int		nScore;			// 12.
}

// 模型 : 路径与读取的预制体 (GameManager.m_oObjList)
public struct ObjModel
{
	public string		sName;
	public GameObject	oModel;
}
