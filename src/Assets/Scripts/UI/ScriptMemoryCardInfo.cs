// 메모리카드 스크립트 정보 (Info/MemoryCardInfo)
// m_nLevel 은 사용하는 카드의 레벨 (MemoryCardInfoPanel, LoadingPanel 에서 설정) : 능력치, 스킬값은 레벨에 비례한다.
// 경험치는 레벨마다 0 부터 GetFixedExp(레벨) 까지 쌓인다.
public class ScriptMemoryCardInfo
{
	public int m_nID;
	public string m_sName;
	public int m_nType;
	public int m_nGrade;
	public int m_nMaxLevel;
	public int m_nMaxExp;
	public int m_nSellPrice;
	public int m_nUpgradeCost;

	public int m_nAttrMaxEnergy;
	public float m_fAttrAttack;
	public float m_fAttrDefence;
	public float m_fAttrAttackSpeed;
	public float m_fAttrMaxSpeed;
	public float m_fAttrAccelelation;
	public float m_fAttrJump;
	public float m_fAttrReactivity;
	public float m_fAttrPower;
	public float m_fAttrOverload;

	public int m_nSkillID;				// CommonDef.EMemoryCardSkillType
	public float m_fSkillParam;
	public int m_nRobotType;

	public int m_nLevel = 1;

	#region 레벨 적용 능력치
	public int nAttrMaxEnergy		{ get { return m_nAttrMaxEnergy * m_nLevel; } }
	public float fAttrAttack		{ get { return m_fAttrAttack * m_nLevel; } }
	public float fAttrDefence		{ get { return m_fAttrDefence * m_nLevel; } }
	public float fAttrAttackSpeed	{ get { return m_fAttrAttackSpeed * m_nLevel; } }
	public float fAttrMaxSpeed		{ get { return m_fAttrMaxSpeed * m_nLevel; } }
	public float fAttrAccelelation	{ get { return m_fAttrAccelelation * m_nLevel; } }
	public float fAttrJump			{ get { return m_fAttrJump * m_nLevel; } }
	public float fAttrReactivity	{ get { return m_fAttrReactivity * m_nLevel; } }
	public float fAttrPower			{ get { return m_fAttrPower * m_nLevel; } }
	public float fAttrOverload		{ get { return m_fAttrOverload * m_nLevel; } }
	public float fSkillParam		{ get { return m_fSkillParam * m_nLevel; } }
	#endregion

	#region 경험치, 비용
	// 해당 레벨을 채우는 경험치
	public int GetFixedExp(int nLevel)
	{
		return m_nMaxExp * nLevel;
	}

	// 1 레벨부터 해당 레벨이 될때까지 쌓은 경험치
	public int GetExpForLevel(int nLevel)
	{
		int nExp = 0;
		for (int i = 1; i < nLevel; i++)
		{
			nExp += GetFixedExp(i);
		}
		return nExp;
	}

	// 해당 레벨의 경험치 비율 (0 ~ 1)
	public float GetExpRate(int nLevel, int nExp)
	{
		return (float)nExp / GetFixedExp(nLevel);
	}

	// 레벨업(강화) 비용
	public int GetUpgradeLevelCost(int nLevel)
	{
		return m_nUpgradeCost * nLevel;
	}

	// 경험치 합성 비용 : 레벨을 채우는 비율만큼의 강화 비용
	public int GetUpgradeExpCost(int nLevel, int nAddExp)
	{
		return GetUpgradeLevelCost(nLevel) * nAddExp / GetFixedExp(nLevel);
	}

	// 판매 가격
	public int GetSellCost(int nLevel)
	{
		return m_nSellPrice * nLevel;
	}
	#endregion
}
