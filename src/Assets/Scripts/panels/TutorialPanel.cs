/*
 * Shows a paged tutorial chosen by key. SendMessageEx maps the key to one of six page arrays.
 * Enabling the panel then shows page 0, or hides the panel at once if no known key was sent. Next
 * steps through the pages. After the last page, or on Skip, the key is saved as 1 through
 * ResourceManager and the panel hides. For the in-game tutorial, finishing also resumes a stopped
 * game and calls SetDisableTouchTime(5).
 */
using UnityEngine;

public class TutorialPanel : Panel {

    [SerializeField]
    private GameObject[] m_missionTex;    //ミッション画面のチュートリアルテクスチャリング
    [SerializeField]
    private GameObject[] m_friendTex;    //フレンド画面のチュートリアルテクスチャリング
    [SerializeField]
    private GameObject[] m_memoryCardTex;    //メモリーカード画面のチュートリアルテクスチャリング
    [SerializeField]
    private GameObject[] m_robotTex;    //ロボット画面のチュートリアルテクスチャリング
    [SerializeField]
    private GameObject[] m_shopTex;    //ショップ画面のチュートリアルテクスチャリング
    [SerializeField]
    private GameObject[] m_inGameTex;    //ゲーム内のチュートリアルテクスチャリング

    /// <summary>
    /// Page array picked by SendMessageEx; null means there is nothing to show.
    /// </summary>
    private GameObject[] m_activeTutorial = null;  //活性Tutorial
    /// <summary>
    /// Index of the visible page in m_activeTutorial.
    /// </summary>
    private int m_nIndex = 0; //索引
    /// <summary>
    /// Key saved as 1 when the tutorial ends; it also decides whether the game is resumed.
    /// </summary>
    private string m_sTutorialKey = string.Empty;    //チュートリアルキー


    /// <summary>
    /// Must run before the panel is enabled. obj1 is cast to string, so a non-string value throws.
    /// An unknown key nulls the page array but leaves the previous key in place. obj2 is ignored.
    /// </summary>
    public override void SendMessageEx(object obj1, object obj2) 
    {
        if("TUTORIAL_MISSIONPANEL_KEY" == (string)obj1)
        {
            m_sTutorialKey = "TUTORIAL_MISSIONPANEL_KEY";
            m_activeTutorial = m_missionTex;
        }
        else if("TUTORIAL_FRIENDPANEL_KEY" == (string)obj1)
        {
            m_sTutorialKey = "TUTORIAL_FRIENDPANEL_KEY";
            m_activeTutorial = m_friendTex;
        }
        else if("TUTORIAL_MEMORYCARDPANEL_KEY" == (string)obj1)
        {
            m_sTutorialKey = "TUTORIAL_MEMORYCARDPANEL_KEY";
            m_activeTutorial = m_memoryCardTex;
        }
        else if("TUTORIAL_ROBOTPANEL_KEY" == (string)obj1)
        {
            m_sTutorialKey = "TUTORIAL_ROBOTPANEL_KEY";
            m_activeTutorial = m_robotTex;
        }
        else if("TUTORIAL_SHOPPANEL_KEY" == (string)obj1)
        {
            m_sTutorialKey = "TUTORIAL_SHOPPANEL_KEY";
            m_activeTutorial = m_shopTex;
        }
        else if("TUTORIAL_INGAMEPANEL_KEY" == (string)obj1)
        {
            m_sTutorialKey = "TUTORIAL_INGAMEPANEL_KEY";
            m_activeTutorial = m_inGameTex;
        }
        else
        {
            m_activeTutorial = null; 
        }
    }

    /// <summary>
    /// Hides every page of every tutorial at start, so only the page chosen later is visible. Each
    /// array has to be assigned, or its loop throws.
    /// </summary>
    protected override void Awake()
    {
        base.Awake(); 
        foreach (var temp in m_missionTex)
        {
            temp.SetActive(false);
        }

        foreach (var temp in m_friendTex)
        {
            temp.SetActive(false);
        }

        foreach (var temp in m_memoryCardTex)
        {
            temp.SetActive(false);
        }

        foreach (var temp in m_robotTex)
        {
            temp.SetActive(false);
        }

        foreach (var temp in m_shopTex)
        {
            temp.SetActive(false);
        }

        foreach (var temp in m_inGameTex)
        {
            temp.SetActive(false);
        }
    }


    protected override void OnPanelEnable()
    {
        base.OnPanelEnable();

        if (m_activeTutorial != null)
        {
            // Restarts at page 0 on every enable; an empty array throws here.
            m_nIndex = 0;
            m_activeTutorial[m_nIndex].SetActive(true);
        }
        else
        {
            // No tutorial was selected, so the panel closes as soon as it opens.
            GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Tutorial);
        } 
    }

    /// <summary>
    /// パネル消す
    /// </summary>
    private void Skip()
    {
            // Hides the current page only while the index is still inside the array.
            if (m_activeTutorial != null && m_nIndex < m_activeTutorial.Length)
            {
                m_activeTutorial[m_nIndex].SetActive(false);
            }
            // Marks the tutorial as seen even when pages were skipped.
            ResourceManager.instance.SaveInt(m_sTutorialKey,1);
            GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Tutorial);
            if (m_sTutorialKey == "TUTORIAL_INGAMEPANEL_KEY" && GameManager.IsStop())
            {
                GameManager.SetStop(false);
                GlobalObj.rockManUIMain.SetDisableTouchTime(5);
            }
    }

    /// <summary>
    /// 次へ
    /// </summary>
    private void Next()
    {
        // The post-increment hides the current page and then advances. With 3 pages at index 2,
        // page 2 hides and m_nIndex becomes 3. That equals Length, so the tutorial completes.
        m_activeTutorial[m_nIndex++].SetActive(false);
        if (m_nIndex < m_activeTutorial.Length)
        {
            m_activeTutorial[m_nIndex].SetActive(true);
        }
        else
        {
            ResourceManager.instance.SaveInt(m_sTutorialKey, 1);
            GlobalObj.panelMng.Hide(CommonDef.EPanelID.ePID_Tutorial);
            if (m_sTutorialKey == "TUTORIAL_INGAMEPANEL_KEY" && GameManager.IsStop())
            { 
                GameManager.SetStop(false); 
                GlobalObj.rockManUIMain.SetDisableTouchTime(5);
            }
        }
    }

    private void OnClick_Next()
    {
        Next();
    }
}
