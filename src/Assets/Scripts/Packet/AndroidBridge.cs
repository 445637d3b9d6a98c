/*
 * Fetches a Java singleton once through Unity's JNI wrappers and forwards named method calls to
 * it, with no argument or with one long or int argument. The object is static and shared by all
 * instances, so Init must run before any Call.
 */
using UnityEngine;


public class AndroidBridge : MonoBehaviour 
{
	private static AndroidJavaObject JavaObj = null;

    public void Init()
    {
        if (JavaObj == null)
        {
            AndroidJavaClass NDKClass = new AndroidJavaClass("com.xf.api.AndroidBridge");
            JavaObj = NDKClass.CallStatic<AndroidJavaObject>("Instance");
        }
    }

    public void Call(string str)
    {
        JavaObj.Call(str);
    }

    public void CallParams(string str , long param1 )
    {
        JavaObj.Call(str , param1);
    }

	public void CallParams(string str , int param  )
	{
		JavaObj.Call(str , param );
	}
}
