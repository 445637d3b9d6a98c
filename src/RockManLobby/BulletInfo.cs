// 子弹信息 : BulletInfo 表的一行 (GameManager.LoadBulletFile)
public struct BulletInfo
{
	public int		nIndex;			// 0. 编号
	public int		nModel;			// 1. 模型 (GameManager.m_oObjList 的索引)
	public int		nType;			// 2. 类型
	public int		nSkill;			// 3. 1 技能, 2 BOSS
	public int		nEffect;		// 4. 命中/结束时的子弹 (从1开始, 0 = 无)
	public int		nFloor;			// 5. 碰到地面时的子弹 (从1开始, 0 = 无)
	public int		nPro;			// 6. 属性 (SkillProperty)
	public float	fAT;			// 7.
	public float	fSP;			// 8.
	public float	fLen;			// 9.
	public float	fApex;			// 10.
	public float	fATime;			// 11.
	public float	fETime;			// 12.
}
