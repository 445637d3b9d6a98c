/*
 * Forwards its click to m_eventListener as an OnClick message, which is ignored if nothing there
 * handles it.
 */
using UnityEngine;

public class MissionPanelMissionStartBtn : MonoBehaviour
{
    public GameObject m_eventListener;

    void OnClick()
    {
        m_eventListener.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);		
    }
}
