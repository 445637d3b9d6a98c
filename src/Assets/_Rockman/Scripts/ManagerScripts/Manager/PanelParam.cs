// EVENT_SHOW_PANEL 로 전달되는 패널 표시 정보 (PanelManager.OnShowPanel)
public class PanelParam
{
	public bool bShow;					// true : Show(ePanelID, fStartTime, nParam), false : Show(ePanelID)
	public CommonDef.EPanelID ePanelID;
	public float fStartTime;
	public int nParam;

	public PanelParam(bool bShow, CommonDef.EPanelID ePanelID, float fStartTime, int nParam)
	{
		this.bShow = bShow;
		this.ePanelID = ePanelID;
		this.fStartTime = fStartTime;
		this.nParam = nParam;
	}
}
