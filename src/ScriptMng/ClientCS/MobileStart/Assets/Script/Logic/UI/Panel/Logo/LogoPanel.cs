/*
 * Plays the logo scenes in array order, one at a time: each LogoPanelScene calls NextScene when it
 * finishes, which hides it and plays the next. After the last one the UI switches to the title
 * state and login starts at eLS_GetGateInfo.
 */
using UnityEngine;

public class LogoPanel : Panel 
{
    #region Member

    [SerializeField]
    private LogoPanelScene[] m_logoList;

    /// <summary>
    /// Index of the scene playing; it is never reset, so once every scene has played, enabling the
    /// panel again goes straight to the title step.
    /// </summary>
    private int m_nIndex = 0;

    #endregion Member

    #region Method

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        foreach (LogoPanelScene logoScene in m_logoList)
        {
            logoScene.Init(NextScene);
            logoScene.gameObject.SetActive(false);
        }
    }

    protected override void OnPanelEnable()
    {
        base.OnPanelEnable();
        PlayScene();
    }

    protected override void OnPanelDisable()
    {
        base.OnPanelDisable();
    }

    void PlayScene()
    {
        if (m_nIndex < m_logoList.Length)
        {
            m_logoList[m_nIndex].gameObject.SetActive(true);
            m_logoList[m_nIndex].Play();
        }
        else
        {
            GlobalObj.panelMng.SetNextState(CommonDef.EUIState.eUIS_Title);
            GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_GetGateInfo);
        }
    }

    void NextScene()
    {
        m_logoList[m_nIndex].gameObject.SetActive(false);
        m_nIndex += 1;
        PlayScene();
    }

    #endregion Method
}
