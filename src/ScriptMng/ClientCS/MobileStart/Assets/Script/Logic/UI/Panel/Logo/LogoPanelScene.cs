/*
 * Shows one logo: Play fades it in by playing its UIPlayTween forward, waits m_fDuration seconds,
 * then plays the same tween in reverse to fade out. OnAnimationEnd calls the callback given to
 * Init only after the reverse play, so the end of the fade-in is ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogoPanelScene : MonoBehaviour 
{
    #region Member

    [SerializeField]
    private float m_fDuration = 4.0f;
    private delegate_void m_dg;
    private UIPlayTween m_tween;

    #endregion Member

    #region Method

    void Awake()
    {
        m_tween = gameObject.GetComponent<UIPlayTween>();
    }

    public void Init(delegate_void dg)
    {
        m_dg = dg;

        // Alpha 0 keeps the logo invisible until its fade-in starts.
        gameObject.GetComponent<UIPanel>().alpha = 0;             
    }

    public void Play()
    {
        FadeIn();
        StartCoroutine(CoPlay());
    }

    IEnumerator CoPlay()
    {
        yield return new WaitForSeconds(m_fDuration);
        FadeOut();

    }

    void FadeIn()
    {
        m_tween.playDirection = AnimationOrTween.Direction.Forward;
        m_tween.Play(true); 
    }

    void FadeOut()
    {
        m_tween.playDirection = AnimationOrTween.Direction.Reverse;
        m_tween.Play(true); 

    }

    public void OnAnimationEnd()
    {
        if (m_tween.playDirection == AnimationOrTween.Direction.Reverse)
        {
            m_dg();
        }
    }


    #endregion Method
	
}
