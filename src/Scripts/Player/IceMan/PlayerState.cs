// IceMan의 상태 이름 : Character의 *_STATE 값과 같다 (IceMan 자신의 상태는 17부터)
public enum PlayerState
{
    NONE        = Character.NONE_STATE,
    WAIT        = Character.IDLE_STATE,
    RUN         = Character.RUN_STATE,
    SIDE        = Character.MOVE_STATE,
    SKYJUMP     = Character.JUMPAPEX_STATE,
    SKYFALL     = Character.JUMPLAND_STATE,
    ATTACK      = Character.ATTACK_STATE,
    HOVERING    = Character.STOP_STATE,
    SKYATTACK   = Character.SKYATTACK_STATE,
    DEAD        = Character.DEAD_STATE,
};
