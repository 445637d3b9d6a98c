using UnityEngine;

/// <summary>
/// 自動Aspectの設定
/// </summary>
public class UIReSizeOthor : MonoBehaviour 
{
    [SerializeField]
    private Vector2 size;
    // Use this for initialization
	void Start () 
    {
        Camera tmp_Camera = this.GetComponent<Camera>();
        float aspect = (float)Screen.width / (float)Screen.height;
        // The serialized size sets the aspect, e.g. 16x9 gives 1.78, whatever the screen is;
        // size.y must be nonzero.
        aspect = size.x / size.y;

        tmp_Camera.aspect = aspect;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
