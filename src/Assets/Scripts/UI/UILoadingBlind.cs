/*
 * On each enable, sizes this object's UISprite to twice the current screen width and height in
 * pixels.
 */
using UnityEngine;

/// <summary>
/// UILoading画面のサイズを調整する
/// </summary>
public class UILoadingBlind : MonoBehaviour
{
    void OnEnable() 
    {
        this.GetComponent<UISprite>().width = Screen.width * 2;
        this.GetComponent<UISprite>().height = Screen.height * 2;
    }
}
