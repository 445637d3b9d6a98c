// 상점 아이템 스크립트 정보 (Info/ShopItem)
public class ScriptShopItemInfo
{
	public int m_nID;
	public string m_sUpDesc;
	public string m_sDownDesc;
	public bool m_bPresent;
	public int m_nPriceType;			// CommonDef.EPriceType
	/// <summary>
	/// The price is counted in the currency named by m_nPriceType.
	/// </summary>
	public int m_nPrice;
	public int m_nShopTab;				// ShopPanelTab.ETabType
	public int m_nShopPos;
	public string m_sSprName;
	public int m_nBuyType;				// CommonDef.EBuyType
	/// <summary>
	/// The four buy parameters are read according to m_nBuyType.
	/// </summary>
	public int m_nBuyParam1;
	public int m_nBuyParam2;
	public int m_nBuyParam3;
	public int m_nBuyParam4;
}
