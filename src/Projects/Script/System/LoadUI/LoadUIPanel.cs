/*
 * Instantiates every UI panel prefab listed in m_pfbName as a child of this object when it wakes,
 * in list order.
 */
using UnityEngine;

public class LoadUIPanel : MonoBehaviour
{
    /// <summary>
    /// Resource paths loaded through ResourceManager; the panels are created and parented in this
    /// order, so later entries come later among this object's children.
    /// </summary>
    string[] m_pfbName = new string[]
        { "UI/Prefabs/LogoPanel"
        , "UI/Prefabs/CreateUserNamePanel"
        , "UI/Prefabs/TitlePanel"
        , "UI/Prefabs/DownMenuPanel"
        , "UI/Prefabs/AttendancePanel"
        , "UI/Prefabs/EventPanel"
        , "UI/Prefabs/ConditionPolicyPanel"
        , "UI/Prefabs/NoticePanel"
        , "UI/Prefabs/BroadcastPanel"
        , "UI/Prefabs/WebViewPanel"
        , "UI/Prefabs/ReadyPanel"
        , "UI/Prefabs/OptionPanel"
        , "UI/Prefabs/InfoDlgPanel"
        , "UI/Prefabs/QuestPanel"
        , "UI/Prefabs/ShopPanel"
        , "UI/Prefabs/DirectionPanel"
        , "UI/Prefabs/FriendInfoPanel"
        , "UI/Prefabs/FriendPanel"
        , "UI/Prefabs/HudPanel"
        , "UI/Prefabs/LoadingPanel"
        , "UI/Prefabs/MainFramePanel"
        , "UI/Prefabs/MemoryCardInfoPanel"
        , "UI/Prefabs/MemoryCardPanel"
        , "UI/Prefabs/MissionPanel"
        , "UI/Prefabs/MyInfoPanel"
        , "UI/Prefabs/PausePanel"
        , "UI/Prefabs/ProgressDlgPanel"
        , "UI/Prefabs/ResultPanel"
        , "UI/Prefabs/RobotShopPanel"
        , "UI/Prefabs/StatePanel"
        , "UI/Prefabs/MsgDepositoryPanel"
        , "UI/Prefabs/RankPanel"
        , "UI/Prefabs/TutorialPanel"};
    
    void Awake()
    {
        GameObject loadObj = null;
        GameObject spawnObj = null;

        foreach (string path in m_pfbName)
        {
            loadObj = ResourceManager.instance.Load<GameObject>(path);
            spawnObj = Instantiate(loadObj) as GameObject;
            // Parenting and then resetting position and scale puts each panel at this object's
            // origin at unit scale; the rotation is left as the prefab set it.
            spawnObj.transform.parent = this.gameObject.transform;
            spawnObj.transform.localPosition = Vector3.zero;
            
            spawnObj.transform.localScale = Vector3.one;
        }
    }
}
