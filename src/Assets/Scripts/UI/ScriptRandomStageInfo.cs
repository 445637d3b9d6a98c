using System.Collections.Generic;

// 클리어한 미션의 랜덤 스테이지 (Info/RandomStageInfo)
public class ScriptRandomStageInfo
{
	public List<int> m_listStage = new List<int>();
}
