using System.Collections.Generic;

// 게임 시작 정보 (LoadingPanel 에서 채워서 인게임에서 사용)
public class GameStartInfo
{
	public int nMission;											// 미션 ID
	public int[] nRobotSlot = new int[2];							// 0 : 내 로봇, 1 : 파트너 로봇
	public ScriptMemoryCardInfo[] lMemoryCardSlot = new ScriptMemoryCardInfo[3];	// 0 : 내 카드, 1 : 파트너 카드, 2 : 친구 카드
	public List<int> m_listInstantItem = new List<int>();			// 미션 시작 아이템
	public List<int> m_listStage = new List<int>();				// 플레이할 스테이지
}
