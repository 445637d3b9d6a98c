/*
 * Friend panel with one list per tab that remembers the selected tab across enable cycles and
 * shows the friend invitation count with three milestone checkmarks. Start hides the first two
 * tabs, moves tabs 2 and 3 into their places and selects tab 2. Each enable refreshes the
 * invitation count and reopens the remembered tab. During the tutorial, while the saved
 * friend-panel key reads 0, each enable also queues the tutorial panel. SendMessageEx switches to
 * tab 2 whatever its int argument is.
 */
using UnityEngine;

public class FriendPanel : Panel
{
    public GameObject[] m_tabObjs;
    public GameObject[] m_listObjs;

    [SerializeField]
    private FriendPanelKakaoFriendList m_kakaoFriendList;

    [SerializeField]
    private FriendPanelGameFriendList m_GameFriendList;

    [SerializeField]
    private UILabel m_invitationCntLbl;

    [SerializeField]
    private GameObject[] m_listCheckObjs;

    GameObject m_selectedTab;

    protected override void Awake()
    {
        base.Awake();
        // Lets other code refresh the invitation label through the event while this panel exists.
        SwEventManager.instance.AddListener("EVENT_UPDATE_INVITATION_EVENT", new SwEvent_void(this.UpdateInvitationEvent));
    }


    protected override void Start()
    {
        base.Start();

        for (int i = 0; i < m_tabObjs.Length; ++i)
        {
            m_tabObjs[i].GetComponent<FriendPanelTabBtn>().SetEventOnClick(this.OnClickTabBtn);
        }

        // The bound is m_tabObjs.Length but the index goes into m_listObjs, so m_listObjs needs at
        // least as many entries as m_tabObjs.
        for (int i = 0; i < m_tabObjs.Length; ++i)
        {
            m_listObjs[i].SetActive(false);
        }

        // Hides tabs 0 and 1 and shifts tabs 2 and 3 left into the first two slots; this needs at
        // least four tabs.
        m_tabObjs[0].SetActive(false);
        
        m_tabObjs[1].SetActive(false);

        m_tabObjs[2].transform.localPosition = new Vector3( -178.0f, 0.0f, 0.0f );   

        m_tabObjs[3].transform.localPosition = new Vector3( -59.0f, 0.0f, 0.0f );

        m_selectedTab = m_tabObjs[2];
    }

    protected override void OnPanelEnable()
    {
        base.OnPanelEnable();

        this.UpdateInvitationEvent();
        OnClickTabBtn(m_selectedTab);
        if(MobileDef.bTutorial ==true &&   ResourceManager.instance.LoadInt("TUTORIAL_FRIENDPANEL_KEY")==0)
        {
            GlobalObj.panelMng.ShowSeq( CommonDef.EPanelID.ePID_Tutorial,
                                        "TUTORIAL_FRIENDPANEL_KEY",
                                        null );  
        }
        
    }

    protected override void OnPanelDisable()
    {
        base.OnPanelDisable();
    }


    /// <summary>
    /// Activates only the list whose index matches the clicked tab and turns that tab's toggle on.
    /// An object that matches no tab hides every list but is still remembered as selected.
    /// </summary>
    void OnClickTabBtn(GameObject tabBtnObj)
    {
        m_selectedTab = tabBtnObj;
        for (int i = 0; i < m_tabObjs.Length; ++i)
        {
            if (tabBtnObj == m_tabObjs[i])
            {
                m_listObjs[i].SetActive(true);
                m_tabObjs[i].gameObject.GetComponent<UIToggle>().value = true;
            }
            else
            {
                m_listObjs[i].SetActive(false);
            }
        } 
    }

    public override void SendMessageEx(object obj1, object obj2)
    {
        // obj1 must be a boxed int or the cast throws; obj2 is ignored.
        this.OnPanelParam((int)obj1);
    }

    private void OnPanelParam(int param)
    {
        OnClickTabBtn(m_tabObjs[2]);
    }

    public void  UpdateInvitationEvent()
    {
        // The "#0" format prints at least one digit, so a count of zero shows "0" rather than an
        // empty string.
        m_invitationCntLbl.text = GlobalObj.myInfo.nFriendInvitationCnt.ToString("#0") + GlobalObj.GetLocalizeString("#UI_PEOPLE");
        // Milestone checkmarks light up at 10, 20 and 30 invitations; a count of 25 shows the
        // first two.
        m_listCheckObjs[0].SetActive(10 <= GlobalObj.myInfo.nFriendInvitationCnt);
        m_listCheckObjs[1].SetActive(20 <= GlobalObj.myInfo.nFriendInvitationCnt);
        m_listCheckObjs[2].SetActive(30 <= GlobalObj.myInfo.nFriendInvitationCnt);
    }
}
