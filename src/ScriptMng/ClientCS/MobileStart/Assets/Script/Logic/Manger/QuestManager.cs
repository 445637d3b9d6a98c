/*
 * Keeps quest progress in step with game events. Most event methods build a QuestSnapShot that
 * holds only that event's increments and pass it to UpdateQuest. UpdateQuest adds the snapshot to
 * the cumulative record in GlobalObj.myInfo.m_record, which GetCnt reads back for achievement
 * quests. It also adds it to the daily and weekly values, which are kept both in the login lists
 * and in the panel's quest items. GetValue is the one mapping from a condition type to a snapshot
 * field, and both paths use it. The class also counts quests that can be claimed, for notices, and
 * checks a finished game against sub-mission conditions.
 */
using UnityEngine;
using System.Collections.Generic;

// 퀘스트 진행 관리
// - 업적 퀘스트 : 누적 기록(myInfo.m_record, 로그인 때 서버가 내려줌)에서 조건값을 읽는다. (GetCnt)
// - 일일/주간 퀘스트 : 이벤트가 생길 때마다 그 증가분을 QuestSnapShot 으로 만들어 각 퀘스트 아이템에 더한다. (UpdateInfo)
// 퀘스트 조건 타입(m_nConditionType)은 CommonDef.QUEST_ID 이다.
public class QuestManager
{
    public void Init()
    {
        // 진행값은 myInfo.m_record 와 각 퀘스트 아이템이 들고 있으므로 따로 준비할 것이 없다.
    }

    // 로그인 완료 후 이벤트(출석, 이벤트 미션, 이벤트 퀘스트) 목록을 요청한다.
    public void RequestLoginEvent()
    {
        GlobalObj.networkBridge.send_CG_EVENT_LIST();
    }

    #region 퀘스트 이벤트

    /// <summary>
    /// Acquired and used amounts go into one snapshot, and a zero field adds nothing. A call with
    /// (10, 0) therefore raises only the acquire-type conditions.
    /// </summary>
    public void UpdateLCell(int nAcq, int nUse)
    {
        QuestSnapShot snap = new QuestSnapShot();
        snap.nLCellAcq = nAcq;
        snap.nLCellUse = nUse;
        UpdateQuest(snap);
    }

    public void UpdateRCoin(int nAcq, int nUse)
    {
        QuestSnapShot snap = new QuestSnapShot();
        snap.nRCoinAcq = nAcq;
        snap.nRCoinUse = nUse;
        UpdateQuest(snap);
    }

    public void UpdateECan(int nAcq, int nUse)
    {
        // E캔을 조건으로 하는 퀘스트는 없다. (CommonDef.QUEST_ID)
    }

    public void UpdateHeart(int nAcq, int nUse)
    {
        // 하트를 조건으로 하는 퀘스트는 없다. (CommonDef.QUEST_ID)
    }

    public void SendHeart(int nCnt)
    {
        QuestSnapShot snap = new QuestSnapShot();
        snap.nSendHeart = nCnt;
        UpdateQuest(snap);
    }

    public void AddMemoryCard(MemoryCardInfo cardInfo)
    {
        ScriptMemoryCardInfo scriptInfo = GlobalObj.scriptMng.GetMemoryCardInfo(cardInfo.nType);
        // A card type with no script entry is dropped entirely: neither the record nor the daily
        // or weekly quests count it.
        if (null == scriptInfo)
        {
            return;
        }

        // 누적 기록은 서버와 같이 획득한 카드 종류 수로 센다. (recv_CG_USER_DATA)
        if (!GlobalObj.myInfo.m_cardFlag.Get(scriptInfo.m_nID))
        {
            GlobalObj.myInfo.m_cardFlag.Set(scriptInfo.m_nID, true);
            // nCardAcq is recounted from the flag set rather than incremented, so it stays equal
            // to the number of distinct types. m_nGrade is 1-based, so a grade 3 card bumps index
            // 2.
            GlobalObj.myInfo.m_record.nCardAcq = GlobalObj.myInfo.m_cardFlag.Sum();
            GlobalObj.myInfo.m_record.nCardGradeCnt[scriptInfo.m_nGrade - 1]++;
        }

        // 일일/주간 퀘스트는 획득할 때마다 센다.
        QuestSnapShot snap = new QuestSnapShot();
        snap.nCardAcq = 1;
        snap.nCardGradeCnt[scriptInfo.m_nGrade - 1] = 1;
        // This calls UpdateQuestList rather than UpdateQuest because AddRecord has no card-acquire
        // fields, and the record was handled above. Getting the same type twice therefore counts 2
        // for a daily quest but only 1 for the achievement.
        UpdateQuestList(snap);
    }

    public void AddMemoryCardExp(int nExp)
    {
        QuestSnapShot snap = new QuestSnapShot();
        snap.nCardExp = nExp;
        UpdateQuest(snap);
    }

    public void UpgradeMemoryCard(bool bUpgrade, MemoryCardInfo cardInfo)
    {
        QuestSnapShot snap = new QuestSnapShot();
        snap.nCardUpgrade = 1;
        // A failed upgrade still counts as one attempt, but it adds 0 to the success count.
        snap.nCardUpgradeSucc = bUpgrade ? 1 : 0;
        UpdateQuest(snap);
    }

    public void CombineMemoryCard()
    {
        QuestSnapShot snap = new QuestSnapShot();
        snap.nCardCombine = 1;
        UpdateQuest(snap);
    }

    // 게임 시작 정보 : 플레이 횟수, 사용한 로봇(메인, 파트너), 친구 카드 도움
    public void UpdateGameStartInfo(GameStartInfo info)
    {
        QuestSnapShot snap = new QuestSnapShot();
        // The play count is set only for daily and weekly quests; AddRecord does not add it, and
        // the achievement value comes from myInfo.nPlayCnt in GetCnt.
        snap.nPlayCnt = 1;

        for (int i = 0; i < info.nRobotSlot.Length; ++i)
        {
            // Slots hold 1-based robot numbers, so robot 1 goes to index 0. A 0 or a number past
            // the array is skipped. A robot placed in more than one slot still counts 1.
            int nIndex = info.nRobotSlot[i] - 1;
            if (0 <= nIndex && nIndex < snap.nRobotPlayCnt.Length)
            {
                snap.nRobotPlayCnt[nIndex] = 1;
            }
        }

        // Any card in slot 2 of lMemoryCardSlot counts as one received help for the game.
        if (null != info.lMemoryCardSlot[2])
        {
            snap.nRecvHelp = 1;
        }

        UpdateQuest(snap);
    }

    // 게임 결과 정보 : 플레이 시간, 획득 RCOIN, 처치한 적/보스, 속성 행동, 스킬 사용
    public void UpdateGameEndInfo(GameEndInfo info)
    {
        QuestSnapShot snap = new QuestSnapShot();
        // The whole result goes into one snapshot, so a single pass updates every matching quest.
        // RCoin earned in play adds to the same counter that UpdateRCoin uses.
        snap.nPlayTime = info.nSecond;
        snap.nRCoinAcq = info.nRCoin;
        snap.nEnemyKill = info.nEnemyKillCnt;
        snap.nBossKill = info.nBossKillCnt;
        snap.nAttrUse = info.nAttrActionCnt;
        snap.nSkillUse = info.nSkillCnt;
        UpdateQuest(snap);
    }

    // 증가분을 누적 기록과 일일/주간 퀘스트에 더한다.
    void UpdateQuest(QuestSnapShot snap)
    {
        AddRecord(snap);
        UpdateQuestList(snap);
    }

    // 플레이 횟수는 서버가 myInfo.nPlayCnt 로 내려주고, 카드 획득은 AddMemoryCard 가 종류 수로 센다.
    void AddRecord(QuestSnapShot snap)
    {
        GlobalObj.myInfo.m_record.nPlayTime += snap.nPlayTime;
        GlobalObj.myInfo.m_record.nLCellAcq += snap.nLCellAcq;
        GlobalObj.myInfo.m_record.nLCellUse += snap.nLCellUse;
        GlobalObj.myInfo.m_record.nRCoinAcq += snap.nRCoinAcq;
        GlobalObj.myInfo.m_record.nRCoinUse += snap.nRCoinUse;
        GlobalObj.myInfo.m_record.lCardExp += snap.nCardExp;
        GlobalObj.myInfo.m_record.nCardCombine += snap.nCardCombine;
        GlobalObj.myInfo.m_record.nCardUpgrade += snap.nCardUpgrade;
        GlobalObj.myInfo.m_record.nCardUpgradeSucc += snap.nCardUpgradeSucc;
        GlobalObj.myInfo.m_record.nEnemyKill += snap.nEnemyKill;
        GlobalObj.myInfo.m_record.nBossKill += snap.nBossKill;
        GlobalObj.myInfo.m_record.nAttrUse += snap.nAttrUse;
        GlobalObj.myInfo.m_record.nSkillUse += snap.nSkillUse;
        GlobalObj.myInfo.m_record.nRecvHelp += snap.nRecvHelp;
        GlobalObj.myInfo.m_record.nSendHeart += snap.nSendHeart;

        // The loop runs over the snapshot's array length, so m_record.nRobotPlayCnt must be at
        // least that long.
        for (int i = 0; i < snap.nRobotPlayCnt.Length; ++i)
        {
            GlobalObj.myInfo.m_record.nRobotPlayCnt[i] += snap.nRobotPlayCnt[i];
        }
    }

    // 퀘스트 아이템은 퀘스트 창을 처음 열 때 로그인 값(todayQuestInfo, weekQuestInfo)으로 만들어지므로 그 값에도 더한다.
    void UpdateQuestList(QuestSnapShot snap)
    {
        // Each table's values are walked in enumeration order against the login list, so the two
        // must be in the same order.
        UpdateQuestInfo(GlobalObj.scriptMng.m_listTodayQuestInfo.Values, GlobalObj.todayQuestInfo, snap);
        UpdateQuestInfo(GlobalObj.scriptMng.m_listWeekQuestInfo.Values, GlobalObj.weekQuestInfo, snap);

        foreach (QuestPanelQuestItem item in GlobalObj.todayQuestList.m_list)
        {
            item.UpdateInfo(snap);
        }

        foreach (QuestPanelQuestItem item in GlobalObj.weekQuestList.m_list)
        {
            item.UpdateInfo(snap);
        }
    }

    // 표의 순서대로 1번 칸부터 읽는다. (QuestPanelQuestList.InitToday)
    void UpdateQuestInfo(IEnumerable<ScriptQuestInfo> listQuestInfo, List<TodayQuestInfo> listInfo, QuestSnapShot snap)
    {
        // Index 0 of the login list is skipped, and the n-th quest in the table maps to index n.
        // With 3 quests and a list of 4 entries, indexes 1 to 3 are updated. With a list of 3, the
        // third quest is left unchanged.
        int nCount = 1;
        foreach (ScriptQuestInfo questInfo in listQuestInfo)
        {
            if (nCount < listInfo.Count)
            {
                listInfo[nCount].m_nValue = UpdateInfo(questInfo, snap, listInfo[nCount].m_nValue);
            }
            ++nCount;
        }
    }

    #endregion

    #region 퀘스트 조건

    // 업적 퀘스트의 현재 값 (누적 기록)
    public int GetCnt(ScriptQuestInfo questInfo)
    {
        // The zone-master achievement is not a record counter. Its value is the number of cleared
        // missions in zone m_nConditionParam2, worked out afresh from the mission table.
        if ((int)CommonDef.QUEST_ID.QUEST_ID_ZONEMASTER == questInfo.m_nConditionType)
        {
            return GetClearMissionCnt(questInfo.m_nConditionParam2);
        }

        // The cumulative record is copied into a snapshot so that the same GetValue mapping serves
        // achievements. The play count comes from myInfo.nPlayCnt, not from the record.
        QuestSnapShot record = new QuestSnapShot();
        record.nPlayCnt = GlobalObj.myInfo.nPlayCnt;
        record.nPlayTime = GlobalObj.myInfo.m_record.nPlayTime;
        record.nLCellAcq = GlobalObj.myInfo.m_record.nLCellAcq;
        record.nLCellUse = GlobalObj.myInfo.m_record.nLCellUse;
        // These totals are narrowed to int because the snapshot fields are int.
        record.nRCoinAcq = (int)GlobalObj.myInfo.m_record.nRCoinAcq;
        record.nRCoinUse = (int)GlobalObj.myInfo.m_record.nRCoinUse;
        record.nCardExp = (int)GlobalObj.myInfo.m_record.lCardExp;
        record.nCardCombine = GlobalObj.myInfo.m_record.nCardCombine;
        record.nCardUpgrade = GlobalObj.myInfo.m_record.nCardUpgrade;
        record.nCardUpgradeSucc = GlobalObj.myInfo.m_record.nCardUpgradeSucc;
        record.nEnemyKill = GlobalObj.myInfo.m_record.nEnemyKill;
        record.nBossKill = GlobalObj.myInfo.m_record.nBossKill;
        record.nAttrUse = GlobalObj.myInfo.m_record.nAttrUse;
        record.nSkillUse = GlobalObj.myInfo.m_record.nSkillUse;
        record.nRecvHelp = GlobalObj.myInfo.m_record.nRecvHelp;
        record.nSendHeart = GlobalObj.myInfo.m_record.nSendHeart;
        record.nCardAcq = GlobalObj.myInfo.m_record.nCardAcq;
        // The two arrays are referenced, not copied; GetValue only reads them.
        record.nRobotPlayCnt = GlobalObj.myInfo.m_record.nRobotPlayCnt;
        record.nCardGradeCnt = GlobalObj.myInfo.m_record.nCardGradeCnt;

        return GetValue(questInfo.m_nConditionType, record);
    }

    // 일일/주간 퀘스트의 값에 증가분을 더해서 돌려준다.
    public int UpdateInfo(ScriptQuestInfo questInfo, QuestSnapShot snap, int nValue)
    {
        // For example, 4 kills stored plus a game with 3 kills gives 7. A condition type with no
        // matching field adds 0.
        return nValue + GetValue(questInfo.m_nConditionType, snap);
    }

    public string GetConditionString(ScriptQuestInfo questInfo, int nValue)
    {
        // The current value is shown before the slash and m_nConditionParam1 after it, for example
        // "(7/10)". The value is not capped.
        return GlobalObj.GetLocalizeString("#UI_QUESTPAENL_PROGRESSING") + " (" + nValue + "/" + questInfo.m_nConditionParam1 + ")";
    }

    // 조건 타입에 해당하는 값
    int GetValue(int nConditionType, QuestSnapShot snap)
    {
        CommonDef.QUEST_ID eID = (CommonDef.QUEST_ID)nConditionType;

        // This relies on the robot IDs being consecutive in QUEST_ID: PLAYROCKMAN reads index 0,
        // the next ID reads index 1, and so on.
        if (CommonDef.QUEST_ID.QUEST_ID_PLAYROCKMAN <= eID && eID <= CommonDef.QUEST_ID.QUEST_ID_PLAYOILMAN)
        {
            return snap.nRobotPlayCnt[eID - CommonDef.QUEST_ID.QUEST_ID_PLAYROCKMAN];
        }

        if (CommonDef.QUEST_ID.QUEST_ID_CARDGRADE_1 <= eID && eID <= CommonDef.QUEST_ID.QUEST_ID_CARDGRADE_5)
        {
            // Grades map the same way: CARDGRADE_1 reads index 0 and CARDGRADE_5 reads index 4.
            return snap.nCardGradeCnt[eID - CommonDef.QUEST_ID.QUEST_ID_CARDGRADE_1];
        }

        switch (eID)
        {
            case CommonDef.QUEST_ID.QUEST_ID_PLAYCOUNT:         return snap.nPlayCnt;
            case CommonDef.QUEST_ID.QUEST_ID_CASHACQUIRE:       return snap.nLCellAcq;
            case CommonDef.QUEST_ID.QUEST_ID_CASHCONSUME:       return snap.nLCellUse;
            case CommonDef.QUEST_ID.QUEST_ID_MONEYACQUIRE:      return snap.nRCoinAcq;
            case CommonDef.QUEST_ID.QUEST_ID_MONEYCONSUME:      return snap.nRCoinUse;
            case CommonDef.QUEST_ID.QUEST_ID_CARDEXP:           return snap.nCardExp;
            case CommonDef.QUEST_ID.QUEST_ID_CARDUPGRADE:       return snap.nCardUpgrade;
            case CommonDef.QUEST_ID.QUEST_ID_CARDUPGRADE_SUCC:  return snap.nCardUpgradeSucc;
            case CommonDef.QUEST_ID.QUEST_ID_CARDCOMBINE:       return snap.nCardCombine;
            case CommonDef.QUEST_ID.QUEST_ID_KILLENEMY:         return snap.nEnemyKill;
            case CommonDef.QUEST_ID.QUEST_ID_KILLBOSS:          return snap.nBossKill;
            case CommonDef.QUEST_ID.QUEST_ID_USEATTR:           return snap.nAttrUse;
            case CommonDef.QUEST_ID.QUEST_ID_USESKILL:          return snap.nSkillUse;
            case CommonDef.QUEST_ID.QUEST_ID_RECVHELP:          return snap.nRecvHelp;
            case CommonDef.QUEST_ID.QUEST_ID_SENDPOINT:         return snap.nSendHeart;
            case CommonDef.QUEST_ID.QUEST_ID_CARDACQUIRE:       return snap.nCardAcq;
        }

        // Any type not matched above gives 0, so such quests never advance through snapshots.
        return 0;
    }

    // 지역(미션 번호 / 100)에서 클리어한 미션 수
    int GetClearMissionCnt(int nZone)
    {
        int nCnt = 0;
        ScriptMissionInfo info = null;
        for (int i = 0; i < GlobalObj.scriptMng.m_listMissionInfo.Count; i++)
        {
            info = GlobalObj.scriptMng.m_listMissionInfo[i];
            // A mission counts when its ID / 100 is the zone, its ID % 100 is not 0, and its ID is
            // at or below nClearMission. For example, zone 3 with nClearMission 305 counts those
            // of 301 to 305 that are in the table. Clearing is thus taken to follow ID order.
            if (nZone == info.m_nID / 100 && 0 != info.m_nID % 100 && info.m_nID <= GlobalObj.myInfo.nClearMission)
            {
                nCnt++;
            }
        }
        return nCnt;
    }

    #endregion

    #region 알림 수

    // 보상을 받을 수 있는 퀘스트 수
    public int GetNoticeCnt()
    {
        // Each category counts the items whose NeedNotice is true.
        return GetNoticeCnt(CommonDef.EQuestCategory.eQC_Achievement)
             + GetNoticeCnt(CommonDef.EQuestCategory.eQC_Today)
             + GetNoticeCnt(CommonDef.EQuestCategory.eQC_Week);
    }

    public int GetNoticeCnt(CommonDef.EQuestCategory eCategory)
    {
        QuestList list = null;
        switch (eCategory)
        {
            case CommonDef.EQuestCategory.eQC_Achievement:  list = GlobalObj.questList;         break;
            case CommonDef.EQuestCategory.eQC_Today:        list = GlobalObj.todayQuestList;    break;
            case CommonDef.EQuestCategory.eQC_Week:         list = GlobalObj.weekQuestList;     break;
            default:                                        return 0;   // 이벤트 퀘스트는 알리지 않는다. (QuestPanelQuestItem.NeedNotice)
        }

        int nCnt = 0;
        // Only items in the panel lists are counted, so a quest with no item adds nothing.
        foreach (QuestPanelQuestItem item in list.m_list)
        {
            if (item.NeedNotice())
            {
                nCnt++;
            }
        }
        return nCnt;
    }

    #endregion

    #region 서브 미션

    // 게임 결과가 서브 미션 조건을 만족하는지
    public bool CheckSubMission(ScriptSubMission subMission, GameEndInfo endInfo)
    {
        switch ((CommonDef.ESubMissionType)subMission.m_nType)
        {
            // The timer passes when the game took at most m_nValue seconds. The other counts pass
            // when they reach at least m_nValue.
            case CommonDef.ESubMissionType.eSMT_Timer:          return endInfo.nSecond <= subMission.m_nValue;
            case CommonDef.ESubMissionType.eSMT_FireAction:     return subMission.m_nValue <= endInfo.nAttrActionCnt;
            // A whole-number percentage is compared: 45 of 120 HP gives 4500 / 120 = 37, which
            // fails a requirement of 40. A max HP of 0 fails rather than dividing by zero.
            case CommonDef.ESubMissionType.eSMT_LastHP:         return 0 < endInfo.nMaxHP && subMission.m_nValue <= endInfo.nLastHP * 100 / endInfo.nMaxHP;
            // Bosses and ordinary enemies count together.
            case CommonDef.ESubMissionType.eSMT_KillEnemy:      return subMission.m_nValue <= endInfo.nBossKillCnt + endInfo.nEnemyKillCnt;
            case CommonDef.ESubMissionType.eSMT_GetRCoin:       return subMission.m_nValue <= endInfo.nRCoin;
            case CommonDef.ESubMissionType.eSMT_BumpObstacle:   return subMission.m_nValue <= endInfo.nObstacleCnt;
            case CommonDef.ESubMissionType.eSMT_Jump:           return subMission.m_nValue <= endInfo.nJumpCnt;
            case CommonDef.ESubMissionType.eSMT_UseCharacter:
                // This passes when the required robot number is in either of the first two start
                // slots. It reads the global gameStartInfo, not the game result.
                return subMission.m_nValue == GlobalObj.gameStartInfo.nRobotSlot[0]
                    || subMission.m_nValue == GlobalObj.gameStartInfo.nRobotSlot[1];
        }

        // Unknown sub-mission types never pass.
        return false;
    }

    #endregion
}
