using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XF_ResourceManager : MonoBehaviour
{
    XF_AssetBundleManager mng = new XF_AssetBundleManager();

    private Dictionary<string, UnityEngine.Object> m_dicResources = new Dictionary<string, UnityEngine.Object>();
    
	/// <summary>
	/// Cached by path; a failed load is not cached, so it is retried on the next call.
	/// </summary>
	public T Load<T>(string path) where T : UnityEngine.Object
	{
        UnityEngine.Object obj = null;
        if (!m_dicResources.TryGetValue(path, out obj))
        {
            // if not exists, then load it
            obj = Resources.Load(path, typeof(T));
            if (null != obj)
            {
                m_dicResources.Add(path, obj);
            }
        }
        // The cache is keyed by path only, so an object cached under another type yields null
        // here.
        return obj as T;
	}
	
	/// <summary>
	/// Never downloads; returns null until DownloadAssetBundle has finished for the same path and
	/// version.
	/// </summary>
	public T Load<T>(string path, int version, string file) where T : UnityEngine.Object
	{
        // check if |url| already exists
        // yes,		|mng.getAssetBundle| the object

        AssetBundle ab = mng.getAssetBundle(path, version);
        if (null != ab)
        {
            return ab.Load(file) as T;
        }
        return null;
	}
	
	protected IEnumerator DownloadAssetBundle(string path, int version)
	{
        // |IEnumerator| : in |Cofunction|, we can control multi-function with |Coroutine| or |yield return StartCoroutine()| contain |yield return| has real connection between two function
        yield return StartCoroutine(mng.downloadAssetBundle(path, version));
	}
	
	protected bool IsError()
	{
        // Any error text left by the latest manager call counts as failure.
        return (0 == mng.GetLastError().CompareTo(""))? false:true;
	}
}
