// Enemy의 상태 (Enemy.m_eCurState / m_ePreState, SetState, SetAnimationEnabled)
public enum EnemyState
{
	NONE		= 0x00,
	IDLE,
	MOVE,
	JUMP,
	STOP,
	START,
	ATTACK,
	DAMAGE,
	DEAD,
	SKILL,
	SUMMON,
	BREAK,
};
