// 游戏模式 (GameManager.m_ePlayerMode, SetMode / IsMode)
public enum PlayerMode
{
	STANDBY = 0,		// 开始前
	RUNNING,			// 跑步
	STANDING,			// 站立 (boss)
	EVENTING,			// 事件
};
