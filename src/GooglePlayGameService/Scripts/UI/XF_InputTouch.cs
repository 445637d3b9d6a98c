/*
 * Input device that reads only the first touch: Began counts as down, Ended as up and Moved as
 * move. With no touches, every check is false and GetPos returns XF_InputDef.vecZero.
 */
using UnityEngine;

class XF_InputTouch : XF_IInputDevice
{
    public override bool IsDown()
    {
        if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).phase == TouchPhase.Began;
        }
        return false;
    }

    /// <summary>
    /// A Canceled touch is not reported as up.
    /// </summary>
    public override bool IsUp()
    {
        if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).phase == TouchPhase.Ended;
        }
        return false;
    }

    public override Vector3 GetPos()
    {
        if (Input.touchCount > 0)
        {
            Vector2 vec2 = Input.GetTouch(0).position;
            return new Vector3(vec2.x, vec2.y, 0.0f);
        }
        return XF_InputDef.vecZero;
    }

    public override bool IsMove()
    {
        if (Input.touchCount > 0)
        {
            return Input.GetTouch(0).phase == TouchPhase.Moved;
        }

        return false;
    }
}
