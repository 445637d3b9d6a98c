/*
 * One buffered input event: its state, screen position and Time.time.
 */
using UnityEngine;

class XF_InputEventInfo
{
    public XF_InputDef.EState eEvent;

    public Vector3 pos = new Vector3(0.0f, 0.0f, 0.0f);

    public float fHitTime;
}
