///
/// MissionPanelMissionList의 2013.07.26 개선안
/// 
/// * XF_ListControl 보다 스무스한 애니메이션 감각이 필요합니다.
/// 
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission list variant that stores only script mission data. It lets XF_UIScrollView fill each of
/// its rows by index through ChangeIndexDelegate.
/// </summary>
public class MissionPanelMissionListEx : MonoBehaviour
{
    private MissionPanel m_missionPanel;

    private MissionPanelMissionTab m_tab;

    private List<ScriptMissionInfo> m_listMission = new List<ScriptMissionInfo>();

    public void Init(MissionPanel panel, MissionPanelMissionTab tab)
    {
        m_missionPanel = panel;
        m_tab = tab;

        // 레이어에 맞는 아이콘들을 찾아서 순차적으로 나열
        ScriptMissionInfo info = null;
        for (int i = 0; i < GlobalObj.scriptMng.m_listMissionInfo.Count; i++)
        {
            info = GlobalObj.scriptMng.m_listMissionInfo[i];

            // Mission 1 goes only into tab 100. Otherwise the same-hundred rule applies, skipping
            // the tab's own ID.
            if (1 == info.m_nID && 100 == tab.m_missionInfo.m_nID)
            {
                m_listMission.Add(info);
            }
            else if (info.m_nID != tab.m_missionInfo.m_nID && info.m_nID / 100 == tab.m_missionInfo.m_nID / 100)
            {
                m_listMission.Add(info);
            }
        }

        // The scroll view gets only the row count. Rows receive their data when it calls
        // ChangeIndexDelegate with an item and an index into m_listMission.
        gameObject.GetComponent<XF_UIScrollView>().Init(m_listMission.Count, ChangeIndexDelegate);
    }

    private void ChangeIndexDelegate(XF_UIListItem item, int index)
    {
        MissionPanelMissionItem go = item.Target.GetComponent<MissionPanelMissionItem>();
        // The index must lie in 0 to m_listMission.Count - 1, matching the count given at Init.
        go.Init(m_listMission[index]);
    }

    public bool IsTab(MissionPanelMissionTab tab)
    {
        return m_tab == tab;
    }

    public void CheckMission()
    {
    }
}
