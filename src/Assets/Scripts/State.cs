// ElecMan의 상태 이름 : Character의 *_STATE 값과 같다 (ElecMan 자신의 상태는 17부터)
public enum State
{
	NONE			= Character.NONE_STATE,
	STANDING		= Character.IDLE_STATE,
	RUNNING			= Character.RUN_STATE,
	TURNING			= Character.MOVE_STATE,
	JUMPING			= Character.JUMPAPEX_STATE,
	FALLING			= Character.JUMPLAND_STATE,
	ATTACKING		= Character.ATTACK_STATE,
	DAMAGEING		= Character.STOP_STATE,
	ATTACKING_SKY	= Character.SKYATTACK_STATE,
};
