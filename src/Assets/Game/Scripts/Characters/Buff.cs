// 캐릭터 버프 : Character.m_nBuff의 비트 번호이자 m_fBuff[16]의 인덱스.
// STOP~FIRE는 EnemyBuff와 같은 값 (WIND = 3은 없음), 5~15는 카드 스킬 번호 (Character.CardSkill: SetBuff((Buff)nCard),
// FriendKey: CardSkill(13) = ADDABILITY, HUD 카드는 5~15번에 지속시간 표시)
public enum Buff
{
	STOP			= 0,
	FREEZE			= 1,
	SHOCK			= 2,
	FIRE			= 4,
	ATTACKUP		= 5,
	JUMPBOOSTER		= 6,
	INVINCIBLE		= 7,
	ENEMYKILL		= 8,
	ENEMYCOIN		= 9,
	COINMAGNET		= 10,
	TIMESLEEP		= 11,
	RUSHATTACK		= 12,
	ADDABILITY		= 13,
	ATTACKUP40		= 14,
	ATTACKUP60		= 15,
};
