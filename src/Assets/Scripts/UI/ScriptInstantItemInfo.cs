// 미션 시작 아이템 스크립트 정보 (Info/InstantItem)
public class ScriptInstantItemInfo
{
	public int m_nID;
	public string m_sName;
	public string m_sDesc;
	public int m_nPrice;
	public string m_sSprName;
	public int m_nFunctionType;
	public int m_nFunctionParam;
}
