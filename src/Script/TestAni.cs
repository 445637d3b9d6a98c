/*
 * A test harness that plays a looping run at speed 0.1. Pressing Return layers the attack clip
 * over one bone subtree on layer 1 for one second. Update then crossfades back to the run and
 * removes the attack mix.
 */
using UnityEngine;

public class TestAni : MonoBehaviour
{
    protected Animation m_Animation;
    public AnimationClip m_RunAnimationClip;
    public AnimationClip m_AttackAnimationClip;

    private Transform m_tMixTransform;
    private int m_nCurState;
    /// <summary>
    /// Holds the Time.time at which the current attack ends.
    /// </summary>
    private float m_fAttTime;

    private void Awake()
    {
        m_Animation = GetComponent<Animation>();
        if(m_Animation == null)
        {
        }

        if(m_RunAnimationClip == null)
        {
        }

        if(m_AttackAnimationClip == null)
        {
        }

        if((m_tMixTransform = transform.Find("pl080_null/pl0000/pl0005")) == null)
        {
        }
    }

	// Use this for initialization
	void Start ()
    {
        SetState(0, false);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(Input.GetKeyDown(KeyCode.Return))
        {
            SetState(1, false);
        }

        // While in state 1, Update waits until m_fAttTime has passed, then returns to state 0 with
        // bFlag true.
        if(m_nCurState == 1)
        {
            if(m_fAttTime > Time.time)
            {
                return;
            }
            SetState(0, true);
            m_fAttTime = 0.0f;
        }
	}

    /// <summary>
    /// bFlag true with state 0 undoes the attack mix. Start passes false because nothing is mixed
    /// yet. Pressing Return mid-attack adds the mix again and resets the timer.
    /// </summary>
    private void SetState(int nNextState, bool bFlag)
    {
        if(nNextState == 0 && bFlag)
        {
            m_Animation[m_AttackAnimationClip.name].RemoveMixingTransform(m_tMixTransform);
            m_Animation[m_AttackAnimationClip.name].layer = 0;
        }

        switch(nNextState)
        {
            case 0:
                m_Animation[m_RunAnimationClip.name].wrapMode = WrapMode.Loop;
                m_Animation[m_RunAnimationClip.name].speed = 0.1f;
                m_Animation.CrossFade(m_RunAnimationClip.name, 0.2f);
                break;
            case 1:
                m_Animation[m_AttackAnimationClip.name].AddMixingTransform(m_tMixTransform);
                m_Animation[m_AttackAnimationClip.name].wrapMode = WrapMode.ClampForever;
                m_Animation[m_AttackAnimationClip.name].speed = 0.1f;
                m_Animation[m_AttackAnimationClip.name].layer = 1;
                m_Animation.CrossFade(m_AttackAnimationClip.name, 0.2f);
                // The attack lasts one second from the press.
                m_fAttTime = Time.time + 1.0f;
                break;
        }
        m_nCurState = nNextState;
    }
}
