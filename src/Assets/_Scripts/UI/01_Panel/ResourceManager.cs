/*
 * Lazily created singleton that downloads pending asset bundle versions, loads info assets from
 * the newest bundle that has them before falling back to built-in resources, and stores per-user
 * values in PlayerPrefs. The download coroutine walks each version above the installed one up to
 * the server's and reports progress through the callback given to LoadAssetBundle. Every stored
 * key is the caller's key with the user id appended, passed through GoToHell.Encrypt, and values
 * also pass through GoToHell. GlobalObj.myInfo.lUserID must therefore be set before any save or
 * load.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ResourceManager : XF_ResourceManager
{
    static ResourceManager mInstance = null;

    public static ResourceManager instance
    {
        get
        {
            // If no instance exists in the scene, a new object is created and kept across scene
            // loads.
            if (mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(ResourceManager)) as ResourceManager;
                if (mInstance == null)
                {
                    var mObj = new GameObject("_ResourceManager");
                    DontDestroyOnLoad(mObj);
                    mInstance = mObj.AddComponent<ResourceManager>();
                }
            }
            return mInstance;
        }
    }

    private float           m_fLoadRate = 0.0f;
    public float fLoadRate { get { return m_fLoadRate; } }

    private OnAssetBundleCompleted cb;
    public void LoadAssetBundle(OnAssetBundleCompleted _cb)
    {
        cb = _cb;
        StartCoroutine(_LoadAssetBundle());
    }

    public virtual IEnumerator _LoadAssetBundle()
    {
        m_fLoadRate = 0.0f;

        int nCurVersion = MobileDef.ADVersion.nAssetBundle;
        cb(XF_Def.EAssetBundleDownloadState.eABS_Start, null, m_fLoadRate);

        // Example: installed 3 and server 5 downloads versions 4 then 5; equal versions download
        // nothing.
        for (int i = nCurVersion + 1; i <= MobileDef.svrVersion.nAssetBundle; ++i )
        {
            string fullpath = MobileDef.sWebAssetBundleRoot + "/" + MobileDef.sResourceInfoPath + i + MobileDef.sResourceInfoPathPost;
            yield return StartCoroutine(DownloadAssetBundle(fullpath, i));
        }

        cb(XF_Def.EAssetBundleDownloadState.eABS_Done, null, 0.5f);

        // Errors are checked only after every version has been attempted.
        if (IsError())
        {
            cb(XF_Def.EAssetBundleDownloadState.eABS_Error, null, m_fLoadRate);
            yield break;
        }

        m_fLoadRate = 1.0f;
        cb(XF_Def.EAssetBundleDownloadState.eABS_Done, null, m_fLoadRate);

    }

    public T Load_Info<T>(string path) where T : UnityEngine.Object
    {
        int nCurVersion = MobileDef.ADVersion.nAssetBundle;
        T obj = null;

        // Searches from newest to oldest, so the latest bundle holding the path wins. Example:
        // installed 3 and server 5 tries 5, then 4, then Resources under Info/.
        for (int i = MobileDef.svrVersion.nAssetBundle; i > nCurVersion; --i)
        {
            string fullpath = MobileDef.sWebAssetBundleRoot + "/" + MobileDef.sResourceInfoPath + i + MobileDef.sResourceInfoPathPost;
            obj = this.Load<T>(fullpath, i, path);
            if (null != obj) return obj;
        }

        return Resources.Load("Info/" + path, typeof(T)) as T;
    }


    public void SaveInt(string key, int _value)
    {
        key = GoToHell.Encrypt(key + GlobalObj.myInfo.lUserID);
        _value = GoToHell.Encrypt(_value);

        PlayerPrefs.SetInt(key, _value);
    }

    public int LoadInt(string key)
    {
        key = GoToHell.Encrypt(key + GlobalObj.myInfo.lUserID);

        // A missing key returns 0, so an unset value and a stored 0 look the same to callers.
        if (PlayerPrefs.HasKey(key))
            return GoToHell.Decrypt(PlayerPrefs.GetInt(key));

        return 0;
    }

    public void SaveFloat(string key, float _value)
    {
        key = GoToHell.Encrypt(key + GlobalObj.myInfo.lUserID);
        _value = GoToHell.Encrypt(_value);

        PlayerPrefs.SetFloat(key, _value);
    }

    public float LoadFloat(string key)
    {
        key = GoToHell.Encrypt(key + GlobalObj.myInfo.lUserID);

        if (PlayerPrefs.HasKey(key))
            return GoToHell.Decrypt(PlayerPrefs.GetFloat(key));

        return 0.0f;
    }

    public void SaveString(string key, string _value)
    {
        key = GoToHell.Encrypt(key + GlobalObj.myInfo.lUserID);
        _value = GoToHell.Encrypt(_value);

        PlayerPrefs.SetString(key, _value);
    }

    public string LoadString(string key)
    {
        key = GoToHell.Encrypt(key + GlobalObj.myInfo.lUserID);

        if (PlayerPrefs.HasKey(key))
            return GoToHell.Decrypt(PlayerPrefs.GetString(key));

        return string.Empty;
    }

    public void DelKey(string key)
    {
        PlayerPrefs.DeleteKey(GoToHell.Encrypt(key + GlobalObj.myInfo.lUserID));
    }
}
