// PanelManager.ShowSeq 로 등록되어 앞의 패널이 꺼지면 차례대로 보여줄 패널
public class SeqPanelInfo
{
	public CommonDef.EPanelID m_ePanelID;
	public float m_fStartDelayTime;
	public object m_obj1;				// Panel.SendMessageEx 로 전달
	public object m_obj2;
}
