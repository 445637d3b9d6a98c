// CutMan의 상태 이름 : Character의 *_STATE 값과 같다 (CutMan 자신의 상태는 17부터)
public enum CharState
{
	NONE		= Character.NONE_STATE,
	IDLE		= Character.IDLE_STATE,
	RUN			= Character.RUN_STATE,
	JUMP_H		= Character.MOVE_STATE,			// 옆으로 이동 (STANDING)
	JUMP_V		= Character.JUMPAPEX_STATE,
	FALL		= Character.JUMPLAND_STATE,
	RUN_ATTACK	= Character.ATTACK_STATE,
	DAMAGE		= Character.DAMAGE_STATE,
	FREEZE		= Character.STOP_STATE,
	JUMP_ATTACK	= Character.SKYATTACK_STATE,
	DEAD		= Character.DEAD_STATE,
};
