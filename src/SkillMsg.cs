/*
 * Sets the text of its label when SetMsg is called.
 */
using UnityEngine;

public class SkillMsg : MonoBehaviour
{
    [SerializeField]
    UILabel m_msgLbl;

    public void SetMsg(string msg)
    {
        m_msgLbl.text = msg;
    }
}
