/*
 * A list of quest panel items with a linear search by quest ID that returns the first match, or
 * null.
 */
using System.Collections.Generic;

// 퀘스트 목록 (GlobalObj.questList, todayQuestList, weekQuestList)
public class QuestList
{
    public List<QuestPanelQuestItem> m_list = new List<QuestPanelQuestItem>();

    public QuestPanelQuestItem Find(int nID)
    {
        for (int i = 0; i < m_list.Count; i++)
        {
            if (nID == m_list[i].m_questInfo.m_nID)
            {
                return m_list[i];
            }
        }
        return null;
    }
}
