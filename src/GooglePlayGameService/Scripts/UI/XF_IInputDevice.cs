/*
 * Abstract pointer source reporting press, release, position and movement.
 */
using UnityEngine;

abstract class XF_IInputDevice
{
    public abstract bool IsDown();
    public abstract bool IsUp();

    public abstract Vector3 GetPos();

    public abstract bool    IsMove();
}
