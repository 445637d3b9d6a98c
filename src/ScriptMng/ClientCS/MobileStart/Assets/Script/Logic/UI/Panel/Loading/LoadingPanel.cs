/*
 * Builds GlobalObj.gameStartInfo and resets GlobalObj.gameEndInfo from the player's current data,
 * then loads the RockMan scene asynchronously while a filled sprite shows its progress.
 * OnPanelEnable does the setup and ends by calling StartLoading, which starts LoadingProc once;
 * m_bLoading blocks repeat starts until OnPanelDisable clears it. In the Development scene the
 * memory-card slot reset, the stage list and the mission start-time update are skipped, while
 * robots, friend card, instant items and the end-info reset still happen. UseFriendMemoryCard
 * stamps the current local time on the friend whose card was borrowed.
 */
using UnityEngine;
using System.Collections;

public class LoadingPanel : MonoBehaviour 
{
    #region Member
    /// <summary>
    /// Sprite whose fillAmount, from 0 to 1, mirrors the scene-load progress.
    /// </summary>
    public UISprite m_filledSpr;
    /// <summary>
    /// Set while a load is running; cleared only by OnPanelDisable.
    /// </summary>
    public bool m_bLoading;

    #endregion Member

    #region Mono UnityFunctions

    public void Start()
    {
        m_filledSpr.fillAmount = 0f;
    }
    #endregion Mono UnityFunctions

    public void StartLoading()
    {
        if (false == m_bLoading)
        {
            m_bLoading = true;
            m_filledSpr.fillAmount = 0f;
            // Started by name, so the string must match the LoadingProc method; the scene name is
            // passed as its argument.
            StartCoroutine("LoadingProc", "RockMan");
        }
    }

    public IEnumerator LoadingProc(string sSceneName)
    {
        AsyncOperation Async = Application.LoadLevelAsync(sSceneName);

        // Copies the progress into the sprite and yields, which waits one frame, until the load
        // reports isDone.
        while (!Async.isDone)
        {
            m_filledSpr.fillAmount = Async.progress;
            yield return true;
        }
    }

    public void OnPanelEnable()
    {
        //stage start info copy
        GlobalObj.gameStartInfo.nRobotSlot[0] = GlobalObj.myInfo.nMyRobotType;
        GlobalObj.gameStartInfo.nRobotSlot[1] = GlobalObj.myInfo.nPartnerRobotType;

        if (Application.loadedLevelName == "Development")
        {
            //개발환경
            
        }
        else
        {
            // All three card slots are cleared first, so a slot whose card or script entry is not
            // found stays null instead of keeping the previous game's card.
            GlobalObj.gameStartInfo.lMemoryCardSlot[0] = null;
            GlobalObj.gameStartInfo.lMemoryCardSlot[1] = null;
            GlobalObj.gameStartInfo.lMemoryCardSlot[2] = null;

            MemoryCardInfo memoryCardInfo = null;
            ScriptMemoryCardInfo scriptMemoryCardInfo = null;

            //나의 메모리카드
            memoryCardInfo = GlobalObj.memoryCardList.Find(GlobalObj.myInfo.lMyMemoryCardID);
            if (null != memoryCardInfo)
            {
                scriptMemoryCardInfo = GlobalObj.scriptMng.GetMemoryCardInfo(memoryCardInfo.nType);
                if (null != scriptMemoryCardInfo)
                {
                    GlobalObj.gameStartInfo.lMemoryCardSlot[0] = scriptMemoryCardInfo;
                    GlobalObj.gameStartInfo.lMemoryCardSlot[0].m_nLevel = memoryCardInfo.nLevel;
                }
            }


            //파트너 메모리카드
            memoryCardInfo = GlobalObj.memoryCardList.Find(GlobalObj.myInfo.lPartnerMemoryCardID);
            if (null != memoryCardInfo)
            {
                scriptMemoryCardInfo = GlobalObj.scriptMng.GetMemoryCardInfo(memoryCardInfo.nType);
                if (null != scriptMemoryCardInfo)
                {
                    GlobalObj.gameStartInfo.lMemoryCardSlot[1] = scriptMemoryCardInfo;
                    GlobalObj.gameStartInfo.lMemoryCardSlot[1].m_nLevel = memoryCardInfo.nLevel;

                }
            }
        }
        //친구 메모리카드
        if (GlobalObj.uiShareInfo.m_startFriend != null)
        {
            // The friend slot is filled in every scene, Development included; UseFriendMemoryCard
            // runs only when the friend's card type has a script entry.
            ScriptMemoryCardInfo friendMemoryCardInfo = GlobalObj.scriptMng.GetMemoryCardInfo(GlobalObj.uiShareInfo.m_startFriend.m_nMemoryCardType);

            if (null != friendMemoryCardInfo)
            {
                GlobalObj.gameStartInfo.lMemoryCardSlot[2] = friendMemoryCardInfo;
                GlobalObj.gameStartInfo.lMemoryCardSlot[2].m_nLevel = GlobalObj.uiShareInfo.m_startFriend.m_nMemoryCardLevel;
                UseFriendMemoryCard();
            }
        }
        else
        {
        }

        //미션클리어물품
        GlobalObj.gameStartInfo.m_listInstantItem.Clear();
        // Clear followed by InsertRange at 0 replaces the list contents with the instant items
        // chosen in the UI.
        GlobalObj.gameStartInfo.m_listInstantItem.InsertRange(0, GlobalObj.uiShareInfo.m_listInstantItem);

        //--------------------------------------
        GlobalObj.gameStartInfo.nMission = GlobalObj.myInfo.nCurMission;

        int selectedMission = GlobalObj.gameStartInfo.nMission;
        ScriptMissionInfo missionInfo = GlobalObj.scriptMng.GetMissionInfo(selectedMission);

        if(Application.loadedLevelName == "Development")
        {
            //개발환경

        }
        else
        {
          
            GlobalObj.gameStartInfo.m_listStage.Clear();

            // A mission beyond the cleared one plays its single fixed stage, while a replay takes
            // the mission's random stage list: with nClearMission 5, mission 6 gets
            // missionInfo.m_nStage and mission 5 gets every entry of GetRandomStageInfo(5).
            if (GlobalObj.myInfo.nClearMission < selectedMission)
            {
                GlobalObj.gameStartInfo.m_listStage.Add(missionInfo.m_nStage);
    
            }
            else
            {
                ScriptRandomStageInfo randomStageInfo = GlobalObj.scriptMng.GetRandomStageInfo(selectedMission);

                for (int iCnt = 0; iCnt < randomStageInfo.m_listStage.Count; iCnt++)
                {
                    GlobalObj.gameStartInfo.m_listStage.Add(randomStageInfo.m_listStage[iCnt]);
                }
            }

            // The start time, as the current Unix timestamp, is recorded only for a mission that
            // has been cleared before.
            if (missionInfo.m_nID <= GlobalObj.myInfo.nClearMission)
            {
                GlobalObj.dbMng.UpdateMissionStartTime(GlobalObj.myInfo.lUserID, selectedMission, GlobalObj.DateTimeToUnixTimeStamp());
            }
        }
        //--------------------------------------

        //게임결과 정보 초기화
        GlobalObj.gameEndInfo.Reset();

        // Reset runs first, so the result record starts clean and then carries this play's
        // mission, play count and stage type.
        GlobalObj.gameEndInfo.nMission = GlobalObj.gameStartInfo.nMission;
        GlobalObj.gameEndInfo.nPlayCnt = GlobalObj.myInfo.nPlayCnt;
        GlobalObj.gameEndInfo.nStageType = GlobalObj.scriptMng.GetStageType(selectedMission);

        //HUD 초기화
        GlobalObj.hud.Init();

        // If a load is already running this call does nothing, although the setup above has
        // already been redone.
        StartLoading();
    }

    public void OnPanelDisable()
    {
        m_bLoading = false;
    }

    //----------------------------------
    // 메모리카드 사용한 친구 기루막
    //----------------------------------
    public void UseFriendMemoryCard()
    {
        // A non-zero Kakao ID takes priority; the user ID is used only when the Kakao ID is 0, and
        // nothing is stamped if both are 0. Each search stops at the first matching entry.
        if (GlobalObj.uiShareInfo.m_startFriend.m_lKakaoID != 0L)
        {
            //카카오 게임 친구
            FriendGameInfo info = null;
            long lKakaoID = GlobalObj.uiShareInfo.m_startFriend.m_lKakaoID;

            for (int index = 0; index < GlobalObj.friendGameInfoList.m_list.Count; index++)
            {
                info = GlobalObj.friendGameInfoList.m_list[index];

                if (lKakaoID == info.m_lKakaoID)
                {
                    info.m_dtUseTime = GlobalObj.GetLocalTime();
                    break;
                }
            }
        }
        else if (GlobalObj.uiShareInfo.m_startFriend.m_lUserID != 0L)
        {
            //시스템 게임 친구

            //글로벌게임친구리스트 에서 설정
            FriendGameInfo friendGameInfo = null;
            GameFriendInfo gameFriendInfo = null;

            long lUserID = GlobalObj.uiShareInfo.m_startFriend.m_lUserID;

            // A user-ID friend is stamped in both friendGameInfoList and gameFriendList, in
            // whichever of them it appears.
            for (int index = 0; index < GlobalObj.friendGameInfoList.m_list.Count; index++)
            {
                friendGameInfo = GlobalObj.friendGameInfoList.m_list[index];

                if (lUserID == friendGameInfo.m_lUserID)
                {
                    friendGameInfo.m_dtUseTime = GlobalObj.GetLocalTime();
                    break;
                }
            }


            //시스템 게임 친구에서 설정.
            for (int index = 0; index < GlobalObj.gameFriendList.m_list.Count; index++)
            {
                gameFriendInfo = GlobalObj.gameFriendList.m_list[index];

                if (lUserID == gameFriendInfo.m_lUserID)
                {
                    gameFriendInfo.m_dtUseTime = GlobalObj.GetLocalTime();
                    break;
                }
            }
        }
    }
}
