// 출석 보상 정보 (Info/AttendReward) : 하루에 보상 2개
public class AttendanceRewardInfo
{
	public RewardInfo[] m_rewardInfo = new RewardInfo[] { new RewardInfo(), new RewardInfo() };
}
