using UnityEngine;

public class SetCameraSize : MonoBehaviour {

	private float m_fScreenWidth = 480f;
    private float m_fScreenHeight = 854f;

	// Use this for initialization
	void Start () 
    {
        SetUICameraSize();
	}
	
	// Update is called once per frame
	void Update () 
    {
		//화면 사이즈가 바뀌면 카메라 크기를 다시 맞춘다.
		if(Screen.height != m_fScreenHeight || Screen.width != m_fScreenWidth)
		{
            SetUICameraSize();
        }
	}

    private void SetUICameraSize()
    {
        //현재 화면 사이즈를 저장한다.
        m_fScreenWidth = Screen.width;
        m_fScreenHeight = Screen.height;

        // Size varies inversely with pixel height; an 800-pixel-tall screen gives 1. Width changes
        // trigger a recalculation but do not affect the size.
        GlobalObj.camera2D.orthographicSize = 800f / m_fScreenHeight;
    }
}
