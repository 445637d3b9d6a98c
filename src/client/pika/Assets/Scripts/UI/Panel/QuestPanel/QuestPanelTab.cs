/*
 * Holds one quest-panel tab's label, category and reset state, and forwards clicks to the callback
 * given in Init, which must run before the first click.
 */
using UnityEngine;

public delegate void QuestPanelTab_OnClickTabBtn(QuestPanelTab tab);

public class QuestPanelTab : MonoBehaviour
{
    public UILabel m_nameLbl;

    QuestPanelTab_OnClickTabBtn m_OnClickTabBtn;
    CommonDef.EQuestCategory m_category;
    bool m_bQuestReset = false;

    public void Init(string name, QuestPanelTab_OnClickTabBtn function, CommonDef.EQuestCategory category)
    {
        m_OnClickTabBtn = function;
        m_nameLbl.text = name;

        m_category = category;
    }

    public void OnToggle()
    {
        // Plays the tween forward or backward to match the toggle's current value.
        gameObject.GetComponent<UIPlayTween>().Play(gameObject.GetComponent<UIToggle>().value);
    }

    void OnClick()
    {
        m_OnClickTabBtn(this);
    }

    public void SetQuestReset(bool state)
    {
        m_bQuestReset = state;
    }

    public bool IsQuestReset()
    {
        return m_bQuestReset;
    }

    public CommonDef.EQuestCategory GetCategory()
    {
        return m_category;
    }
}
