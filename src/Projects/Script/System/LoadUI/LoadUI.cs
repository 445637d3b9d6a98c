/*
 * Keeps a single persistent instance registered in GlobalObj and makes sure a UIRoot object exists
 * once it starts.
 */
using UnityEngine;

public class LoadUI : MonoBehaviour
{
    public GameObject UIRootPfbObj;

    [SerializeField]
    private GameObject UIRootLitePfbObj;

    private static GameObject UIRootObj = null;
    void Awake()
    {
        // A second copy destroys itself, so only the first stays registered and survives scene
        // loads.
        if (null != GlobalObj.loadUI)
        {
            Destroy(this.gameObject);
        }
        else
        {
            GlobalObj.loadUI = this;
            GameObject.DontDestroyOnLoad(this.gameObject);
        }
    }

	// Use this for initialization
	void Start ()
    {
        // Reuses any object already named UIRoot and instantiates the prefab only when none is
        // found.
        UIRootObj = GameObject.Find("UIRoot");

        if (UIRootObj == null)
        {
            UIRootObj = Instantiate(UIRootPfbObj) as GameObject;
        }
	}	
}
