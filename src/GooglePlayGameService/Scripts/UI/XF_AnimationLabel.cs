/*
 * Types out a localized message on this object's UILabel. OnFadeIn localizes m_sMsg, clears the
 * text and starts a timer. Update then appends one character each time m_fSpeed seconds pass.
 */
using UnityEngine;

public class XF_AnimationLabel : MonoBehaviour
{
	public	float	m_fSpeed = 0.05f;
	
	public	string	m_sMsg = "";

    private float m_fTempSpeed;
    private int m_nMsgPos;

    private void OnFadeIn()
    {
        m_sMsg = GlobalObj.GetLocalizeString(m_sMsg);
        m_nMsgPos = 0;
        m_fTempSpeed = m_fSpeed;
        gameObject.GetComponent<UILabel>().text = "";
    }


    private void Update()
    {
        // Idle until OnFadeIn runs, and idle for good if m_fSpeed is zero or below.
        if (0 < m_fTempSpeed)
        {
            m_fTempSpeed -= Time.deltaTime;
            if (m_fTempSpeed <= 0)
            {
                m_fTempSpeed = m_fSpeed;			

                if( m_nMsgPos < m_sMsg.Length)
                {
                    gameObject.GetComponent<UILabel>().text += m_sMsg[m_nMsgPos].ToString();
                }
           
                m_nMsgPos++;
            }
        }
    }
}
