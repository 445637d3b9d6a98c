// OptionPanelTab 클릭 콜백
public delegate void OptionPanelTab_OnClickTabBtn();
