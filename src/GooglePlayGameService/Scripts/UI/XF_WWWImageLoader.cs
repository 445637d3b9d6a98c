using UnityEngine;

// WWW 이미지 로더 (GlobalObj.imageLoader 자리만 쓰인다)
public class XF_WWWImageLoader : MonoBehaviour
{
}
