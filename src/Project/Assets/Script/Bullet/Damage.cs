// 데미지 정보 : SendMessage("RecvDamage")로 넘긴다 (Character, Enemy, Obstacle)
public struct Damage
{
    public float    fDamage;        // 데미지
    public int      nPro;           // 속성 (SkillProperty)
    public float    fAlpha;         // 깜빡임 시간
    public bool     bDot;           // 지속 데미지
    public bool     bSkip;          // 무적 시간 없음
    public bool     bSkill;         // 스킬 총알
    public bool     bCritical;      // 크리티컬
}
