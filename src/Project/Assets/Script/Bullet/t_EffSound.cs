// 효과음 번호 : GameManager.m_sSoundList (SoundInfo 테이블 줄 순서)의 인덱스
public enum t_EffSound
{
    SFX_PLAYER_GUN_2 = 4,
    SFX_PLAYER_GUN_3 = 5,
};
