/*
 * One rank tab button. Init sets the localized label and stores a localized column header that
 * RankPanelTabList reads through GetColName. OnToggle plays the tab's tween in the direction of
 * the toggle state.
 */
using UnityEngine;

public class RankPanelTab : MonoBehaviour {
    [SerializeField] private UILabel m_nameLbl;

    private string m_sColName = string.Empty;

    public void Init(string name, string colName)
    {
        m_nameLbl.text = GlobalObj.GetLocalizeString(name);
        m_sColName = GlobalObj.GetLocalizeString(colName);
    }

    public void SetName(string name)
    {
        m_nameLbl.text = GlobalObj.GetLocalizeString(name);
    }

    public string GetColName()
    {
        return m_sColName;
    }

    public void OnToggle()
    {
        GetComponent<UIPlayTween>().Play(GetComponent<UIToggle>().value);
    }

    void OnClick()
    {
        // The tab itself is the payload, so listeners can compare it with the tab each list was
        // bound to.
        SwEventManager.instance.FireEvent(false, "EVENT_NOTIFY_CLICK_RANKPANELTAB", (Object)this);
    }
}
