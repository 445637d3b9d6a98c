/*
 * Result tab for event stages. Init rebuilds the rows for the stage type: clear time, a
 * clear-stage count for type 1 only, and score. Result fills in the values, starts ShowResult and
 * sends the result to the server. ShowResult reveals the rows half a second apart and counts the
 * score up, then unlocks the info dialog and fires EVENT_NOTIFY_GAMERESULT_ANIMATION_END. Init
 * must run before Result, because Result uses the rows that Init created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ResultPanelEventTab : MonoBehaviour
{
    public UIGrid                   m_resultGrid;
    public GameObject				m_resultItemPfb;

    private ResultPanelResultItem	m_clearTime;
    private ResultPanelResultItem m_score;
    private ResultPanelResultItem m_clearStage;

    private int                     m_nStageType;
    private XF_ListControl          m_listResult = new XF_ListControl();

    private static Color            successColor = new Color(0.34117648f, 1.0f, 0.0f, 255.0f);

	void Awake()
    {
        m_listResult.Init(gameObject, m_resultGrid.gameObject);
    }

    public void Init(int type)
    {
        GameObject item = null;
        m_nStageType = type;

        m_listResult.RemoveAll();

        item = (GameObject)Instantiate(m_resultItemPfb);
        m_clearTime = item.GetComponent<ResultPanelResultItem>();
        m_clearTime.Init(successColor, GlobalObj.GetLocalizeString("#UI_RESULTPANEL_CLEARTIME_LITE"), string.Empty);
        m_listResult.AddItem(item);

        // Type 2 adds no extra row; type 1 adds the clear-stage row between clear time and score.
        if(2 == m_nStageType)
        {

        }
        else if(1 == m_nStageType )
        {
            item = (GameObject)Instantiate(m_resultItemPfb);
            m_clearStage = item.GetComponent<ResultPanelResultItem>();
            m_clearStage.Init(successColor, GlobalObj.GetLocalizeString("#UI_RESULTPANEL_CLEARSTAGE"), string.Empty);
            m_listResult.AddItem(item);
        }

        // 점수
        item = (GameObject)Instantiate(m_resultItemPfb);
        m_score = item.GetComponent<ResultPanelResultItem>();
        m_score.Init(successColor, GlobalObj.GetLocalizeString("#UI_RESULTPANEL_SCORE"), string.Empty);
        m_listResult.AddItem(item);

        m_listResult.Reposition();
    }

    public void Result()
    {
        GameEndInfo info = GlobalObj.gameEndInfo;
        // The shared game end info is marked unsuccessful before it is sent.
        info.bMissionResult = false;

        m_clearTime.gameObject.SetActive(false);
        m_score.gameObject.SetActive(false);

        // Example: 125 seconds gives 2 and 05, shown as minutes then seconds with their localized
        // units.
        m_clearTime.SetValue((info.nSecond / 60).ToString("#0") + GlobalObj.GetLocalizeString("#UI_MINUTE") +
            " " + (info.nSecond % 60).ToString("0#") + GlobalObj.GetLocalizeString("#UI_SECOND"));

        if(2 == m_nStageType)
        {

        }
        else if(1 == m_nStageType)
        {
            m_clearStage.gameObject.SetActive(false);
            m_clearStage.SetValue(info.nClearStageCnt.ToString());
        }

        StartCoroutine(ShowResult());

        // The saved end info is deleted only when the send returns true; otherwise an error dialog
        // is shown, and its OK button fires EVENT_QUIT_GAME.
        if (GlobalObj.networkBridge.send_CG_GAME_RESULT(info))
        {
            ResourceManager.instance.DelKey("GAMEENDINFO_KEY");
        }
        else
        {
            GlobalObj.infoDlgMng.ShowDialog("#UI_INFODLG_MSG_ERROR_CONNECT_TIMEOUT_CLOSE", InfoDlgPanel.EBtnStyle.eST_Ok, OnQuitOk, null, null);
        }
    }

    private void OnQuitOk()
    {
        SwEventManager.instance.FireEvent(true, "EVENT_QUIT_GAME");
    }

    private IEnumerator ShowResult()
    {
        GameEndInfo endInfo = GlobalObj.gameEndInfo;

        // Result hid these rows; they are shown one at a time here, and the grid is re-laid as
        // each appears.
        m_clearTime.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        if(2 == m_nStageType)
        {

        }
        else if(1 == m_nStageType)
        {
            m_clearStage.gameObject.SetActive(true);
            m_listResult.Reposition();

            StartCoroutine(StartValueAnimation(m_score, endInfo.nScore, 1.5f));
            yield return new WaitForSeconds(0.5f);
        }

        m_score.gameObject.SetActive(true);
        m_listResult.Reposition();

        StartCoroutine(StartValueAnimation(m_score, endInfo.nScore, 1.5f));
        yield return new WaitForSeconds(0.5f);

        // The dialog lock is released, and the close button enabled, only after the reveal has
        // finished.
        GlobalObj.infoDlgMng.SetLock(false);

        SwEventManager.instance.FireEvent(false, "EVENT_NOTIFY_GAMERESULT_ANIMATION_END");

        yield break;
    }

    private IEnumerator StartValueAnimation(ResultPanelResultItem valueObj, float fValue, float fDurationSec)
    {
        float fStartTime = Time.time;

        int nCurValue = 0;
        valueObj.SetValue(nCurValue.ToString("#0"));

        while (nCurValue < fValue)
        {
            // The value rises linearly from 0 and is truncated to an int. Example: a score of 1000
            // over 1.5 s shows 500 at 0.75 s and 1000 at 1.5 s, where the loop ends; a score of 0
            // shows 0 at once.
            nCurValue = (int)Mathf.Lerp(0, fValue, (Time.time - fStartTime) / fDurationSec);
            valueObj.SetValue(nCurValue.ToString("#0"));
            yield return true;
        }
    }
}
