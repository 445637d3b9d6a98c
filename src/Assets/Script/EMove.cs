// 로봇 목록 이동 방향 (EVENT_MOVE_ROBOTLIST)
public enum EMove
{
	eMove_Left,
	eMove_Right,
}
