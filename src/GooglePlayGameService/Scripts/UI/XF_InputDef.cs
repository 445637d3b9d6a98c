/*
 * Shared input values: the states of buffered events and a zero vector.
 */
using UnityEngine;

class XF_InputDef
{
    public enum EState
    {
        eS_None     = 0,
        eS_IN       = 1,
        eS_OUT      = 2,
        eS_Move     = 3,
    }
    public static Vector3 vecZero = new Vector3(0.0f, 0.0f, 0.0f);
}
