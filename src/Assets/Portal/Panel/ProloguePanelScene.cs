/*
 * Fades one scene panel in or out over m_fAlphaDuration seconds. FadeIn or FadeOut resets a
 * countdown and sends OnFadeIn or OnFadeOut to the panel and its active children. Each frame,
 * Update turns the remaining time into panel alpha. When the countdown ends, the callback given to
 * Init fires with the scene id, and a fade-out also hides the object.
 */
using UnityEngine;

public delegate void ProloguePanelSceneCallback(int id);

public class ProloguePanelScene : MonoBehaviour
{
	public float				m_fAlphaDuration;
	private	float				m_fTempAlphaDuration;
	private	bool				m_bFadeIn;
	private	ProloguePanelSceneCallback m_cbFadeIn;
	private	ProloguePanelSceneCallback m_cbFadeOut;
	private int					m_nID;

	public void Init(int id, ProloguePanelSceneCallback cbFadeIn, ProloguePanelSceneCallback cbFadeOut)
	{
		m_nID		= id;
		m_cbFadeIn	= cbFadeIn;
		m_cbFadeOut	= cbFadeOut;
	}

	public void FadeIn()
	{
		gameObject.GetComponent<UIPanel>().alpha	= 0.0f;
		gameObject.SetActive(true);
		m_fTempAlphaDuration	= m_fAlphaDuration;

		m_bFadeIn	= true;

		Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
		for (int i=0; i<allChildren.Length; i++)
		{
			allChildren[i].gameObject.SendMessage("OnFadeIn", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void FadeOut()
	{
		gameObject.GetComponent<UIPanel>().alpha	= 1.0f;
		m_fTempAlphaDuration	= m_fAlphaDuration;

		m_bFadeIn	= false;

		Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
		for (int i=0; i<allChildren.Length; i++)
		{
			allChildren[i].gameObject.SendMessage("OnFadeOut", SendMessageOptions.DontRequireReceiver);
		}
	}

	// Update is called once per frame
	void Update()
	{
		OnAlphaAnimation();
	}


	void OnAlphaAnimation()
	{
		// With a zero duration the countdown never starts, so neither callback fires and alpha
		// stays where FadeIn or FadeOut set it.
		if (0.0f < m_fTempAlphaDuration)
		{
			m_fTempAlphaDuration	-= Time.deltaTime;

			if (m_fTempAlphaDuration <= 0.0f)
			{
				// Clamped so the alpha set below ends at exactly 1 for a fade-in or 0 for a
				// fade-out.
				m_fTempAlphaDuration	= 0.0f;

				if (m_bFadeIn)
				{
					if (null != m_cbFadeIn)
					{
						m_cbFadeIn(m_nID);
					}
				}
				else
				{
					if (null != m_cbFadeOut)
					{
						m_cbFadeOut(m_nID);
					}

					gameObject.SetActive(false);
				}
			}

			if (m_bFadeIn)
			{
				// Example: duration 2 with 0.5 left gives alpha 0.75 while fading in and 0.25
				// while fading out.
				gameObject.GetComponent<UIPanel>().alpha	= 1.0f - (m_fTempAlphaDuration / m_fAlphaDuration);
			}
			else
			{
				gameObject.GetComponent<UIPanel>().alpha	= (m_fTempAlphaDuration / m_fAlphaDuration);
			}
		}
	}

}
