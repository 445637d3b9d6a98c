/*
 * Builds the mission rows for one tab into an XF_ListControl, then shows or hides each row by its
 * validity. Init creates an item from the prefab for every matching script mission and calls its
 * Init before adding it. CheckMission re-evaluates the lock state of valid rows and repositions
 * the list.
 */
using UnityEngine;

public class MissionPanelMissionList : MonoBehaviour
{
    private MissionPanel m_missionPanel;

    public GameObject m_GridObj = null;
    public GameObject m_ItemPfb = null;

    private MissionPanelMissionTab m_tab;

    private XF_ListControl m_listCtrl = new XF_ListControl();

    public void Init(MissionPanel panel, MissionPanelMissionTab tab)
    {
        m_missionPanel = panel;
        m_tab = tab;

        // 레이어에 맞는 아이콘들을 찾아서 순차적으로 나열
        m_listCtrl.Init(gameObject, m_GridObj);
        GameObject goItem = null;

        ScriptMissionInfo info = null;
        for (int i = 0; i < GlobalObj.scriptMng.m_listMissionInfo.Count; i++)
        {
            info = GlobalObj.scriptMng.m_listMissionInfo[i];

            // IDs of 10000 or more match on the hundreds of their last four digits. For tab 100,
            // ID 10101 gives 101 / 100 = 1 = 100 / 100, so it joins. Other IDs join when they
            // share the tab's hundred but are not the tab ID itself, such as 101 and 102 for tab
            // 100.
            if((0 < (info.m_nID / 10000)) 
                && ((info.m_nID % 10000) / 100) == tab.m_missionInfo.m_nID / 100)
            {
                goItem = (GameObject)Instantiate(m_ItemPfb);
                goItem.GetComponent<MissionPanelMissionItem>().Init(info);
                m_listCtrl.AddItem(goItem);
            }
            else if (info.m_nID != tab.m_missionInfo.m_nID && info.m_nID / 100 == tab.m_missionInfo.m_nID / 100)
            {
                goItem = (GameObject)Instantiate(m_ItemPfb);
                goItem.GetComponent<MissionPanelMissionItem>().Init(info);
                m_listCtrl.AddItem(goItem);
            }
        }

        m_listCtrl.Reposition();        
    }

    public bool IsTab(MissionPanelMissionTab tab)
    {
        return m_tab == tab;
    }

    public void CheckMission()
    {
        MissionPanelMissionItem item = null;
        for(int i = 0; i < m_listCtrl.Count; i++ )
        {
            item = m_listCtrl.GetInfo(i).GetComponent<MissionPanelMissionItem>();
            // Invalid rows are hidden rather than destroyed, so a later check can bring them back.
            if(true == item.IsValid())
            {
                item.CheckMission();
                m_listCtrl.Show(m_listCtrl.GetInfo(i));
            }
            else
            {
                m_listCtrl.Hide(m_listCtrl.GetInfo(i));
            }
        }
        m_listCtrl.Reposition();
    }
}
