// 패널 명령 (Panel.AddCmd 로 쌓이고 차례대로 실행된다)
public class PanelCmd
{
	public CommonDef.EPanelCmdType eType;
	public CommonDef.EPanelCmdState eState;
	public int nParam01;				// ePCT_Param
	public float fParam02;				// ePCT_Delay
}
