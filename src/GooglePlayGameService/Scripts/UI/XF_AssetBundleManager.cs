/*
 * Caches asset bundles downloaded through WWW, keyed by the URL with the version number appended.
 * downloadAssetBundle is a coroutine that must finish before getAssetBundle returns a bundle for
 * the same pair. A failed download stores its error, which GetLastError returns, and adds no
 * entry. Unload frees a bundle together with its loaded objects and drops the entry. Each call
 * first clears the last error.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class XF_AssetBundleManager
{
    private class AssetBundleRef
    {
        public AssetBundle assetBundle;
        public int version;
        public string url;

        public AssetBundleRef(string strUrlIn, int intVersionIn)
        {
            url = strUrlIn;
            version = intVersionIn;
        }
    }

    // |name| : url + verison
    private Dictionary<string, AssetBundleRef> m_dicAssetBundles = new Dictionary<string, AssetBundleRef>();

    private string m_sLastError = "";

    public AssetBundle getAssetBundle(string url, int version)
    {
        m_sLastError = "";

        // For url "a/b.unity3d" and version 3 the key is "a/b.unity3d3".
        string key = url + version.ToString();

        AssetBundleRef abRef;
        if(m_dicAssetBundles.TryGetValue(key, out abRef))
        {
            return abRef.assetBundle;
        }
		
        return null;
    }

    public IEnumerator downloadAssetBundle(string url, int version)
    {
        m_sLastError = "";

        string keyName = url + version.ToString();
        // Already cached, so the coroutine yields once and ends without downloading.
        if(m_dicAssetBundles.ContainsKey(keyName))
        {
            yield return null;
        }
        else
        {
            // Uses the local cache when a bundle with this URL and version is stored there. The
            // using block disposes the WWW after the bundle is taken.
            using(WWW www = WWW.LoadFromCacheOrDownload(url, version))
            {
                yield return www;

                if(www.error != null)
                {
                    m_sLastError = www.error;
                    yield break;
                }

                // |AssetBundleRef| : store |url| and |version|
                AssetBundleRef abRef = new AssetBundleRef(url, version);
                abRef.assetBundle = www.assetBundle;
                // Add throws if the same key was added while this download was in progress.
                m_dicAssetBundles.Add(keyName, abRef);
            }

        }
    }


    public void Unload(string url, int version)
    {
        m_sLastError = "";

        string key = url + version.ToString();
        AssetBundleRef abRef;

        if(m_dicAssetBundles.TryGetValue(key, out abRef))
        {
            // |true| : unload object forcefully
            abRef.assetBundle.Unload(true);
            abRef.assetBundle = null;
            m_dicAssetBundles.Remove(key);
        }
    }


    public string GetLastError()
    {
        return m_sLastError;
    }
}
