// 상점 패널 콜백
public delegate void ShopPanelItem_OnClick();
public delegate void ShopPanelTab_OnClickTabBtn(ShopPanelTab tab);
