/*
 * Input device built on mouse button 0 and the cursor position. IsMove is always false, so drags
 * never report movement.
 */
using UnityEngine;

class XF_InputMouse : XF_IInputDevice
{
    public override bool IsDown()
    {
        return Input.GetMouseButtonDown(0);
    }

    public override bool IsUp()
    {
        return Input.GetMouseButtonUp(0);
    }

    public override Vector3 GetPos()
    {
        return Input.mousePosition;
    }

    public override bool IsMove()
    {
        return false;    
    }
}
