/*
 * A menu button that opens its own panel in the home state and animates itself to match which
 * panel is current. Awake subscribes it to home-state changes and scene restarts. Each of these
 * sets the UIPlayTween direction and the BoxCollider, asks the object to refresh its image and
 * replays the tween.
 */
using UnityEngine;

public class MenuPanelBtn : MonoBehaviour
{
	public CommonDef.EPanelID m_eBtnType;
    public GameObject m_EventReceiver = null;
    public int m_nParam = 0;

	void Awake ()
    {
        SwEventManager.instance.AddListener("EVENT_NOTIFY_CHANGE_HOMESTATE", OnUpdateHomeState);
        SwEventManager.instance.AddListener("EVENT_NOTIFY_RESTARTSCENE", OnRestartScene);

	}

	/// <summary>
	/// Opens the panel named by m_eBtnType and passes m_nParam along. Unlike OnClick, calling it
	/// directly does not notify m_EventReceiver.
	/// </summary>
	public void Click()
	{
		GlobalObj.panelMng.ShowInHomeState(m_eBtnType, 0f, m_nParam);
	}

    void OnClick()
    {
        Click();

        // The receiver is optional, and DontRequireReceiver keeps the call silent when nothing on
        // it handles OnClickMenuButton.
        if(null != m_EventReceiver)
        {
            m_EventReceiver.SendMessage("OnClickMenuButton", SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnRestartScene()
    {
        UIPlayTween playTween = gameObject.GetComponent<UIPlayTween>();
        if (null != playTween)
        {
            // A restart always returns the button to its forward, clickable state, whatever the
            // home state is.
            playTween.playDirection = AnimationOrTween.Direction.Forward;
            if(gameObject.GetComponent<BoxCollider>().enabled == false)
            {
                gameObject.GetComponent<BoxCollider>().enabled = true;
            }
            gameObject.SendMessage("UpdateImage", SendMessageOptions.DontRequireReceiver);
            playTween.Play(true);
        }
    }

    void OnUpdateHomeState()
    {
        UIPlayTween playTween = gameObject.GetComponent<UIPlayTween>();
        if (null != playTween)
        {
            // When this button's panel is already the home state, the tween plays in reverse and
            // the collider is turned off, so the button cannot reopen the panel on show.
            if (GlobalObj.panelMng.IsHomeState(m_eBtnType))
            {   
                playTween.playDirection = AnimationOrTween.Direction.Reverse;
                gameObject.GetComponent<BoxCollider>().enabled = false;
            }

            else
            {
                playTween.playDirection = AnimationOrTween.Direction.Forward;

                if (gameObject.GetComponent<BoxCollider>().enabled == false)
                {
                    gameObject.GetComponent<BoxCollider>().enabled = true;
                }
            }

            gameObject.SendMessage("UpdateImage", SendMessageOptions.DontRequireReceiver);
            playTween.Play(true);
        }
    }
}
