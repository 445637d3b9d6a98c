/*
 * Queues profile image downloads keyed by id and runs them a few at a time. LoadImage records a
 * request. Update starts at most one download per frame while fewer than five are running.
 * LoadWWWTex stores the texture, or m_defaultProfileTex when the download fails, in
 * GlobalObj.profileMng and then calls the request's callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KakaoProfileLoader : MonoBehaviour
{
    public Texture m_defaultProfileTex;

    /// <summary>
    /// Pending requests by id. Together with m_dicRequest it forms a first-in-first-out queue: the
    /// list keeps the order and the dictionary holds the data.
    /// </summary>
    Dictionary<long, WWWRequestInfo> m_dicRequestInfo = new Dictionary<long, WWWRequestInfo>();
    List<long> m_dicRequest = new List<long>();

    /// <summary>
    /// Number of downloads currently running; Update raises it and each LoadWWWTex lowers it when
    /// it finishes.
    /// </summary>
    int m_nRequestCnt = 0;

    // Use this for initialization
    void Awake()
    {
        GlobalObj.profileLoader = this;
    }

    public void LoadImage(long lKakaoID, string url, delegate_OnKakaoProfileTex cb)
    {
		// A request still waiting under the same id is kept and the new one is dropped, callback
		// included. Started requests are removed from the queue, so the same id can be queued
		// again.
		if (m_dicRequestInfo.ContainsKey(lKakaoID) == true)
        {
            return;
        }

        WWWRequestInfo info = new WWWRequestInfo();
        info.m_lKakaoID = lKakaoID;
        info.m_profileUrl = url;
        info.m_cb = cb;

        m_dicRequest.Add(lKakaoID);
        m_dicRequestInfo.Add(lKakaoID, info);
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (m_nRequestCnt < 5)
        {
            if (0 < m_dicRequest.Count)
            {
                m_nRequestCnt++;

                WWWRequestInfo requestInfo = m_dicRequestInfo[m_dicRequest[0]];
                StartCoroutine(LoadWWWTex(requestInfo));

                m_dicRequestInfo.Remove(requestInfo.m_lKakaoID);
                m_dicRequest.RemoveAt(0);
            }
        }
	}
    
    IEnumerator LoadWWWTex(WWWRequestInfo info)
    {
        WWW www = new WWW(info.m_profileUrl);
        yield return www;

        // A failed or empty download still registers the default texture, so the id gets a picture
        // and the callback fires either way.
        if (!string.IsNullOrEmpty(www.error) || null == www.texture)
        {
            GlobalObj.profileMng.Add(info.m_lKakaoID, m_defaultProfileTex);
            if (null != info.m_cb)
            {
                info.m_cb();
            }
        }
        else
        {
            GlobalObj.profileMng.Add(info.m_lKakaoID, www.texture);
            if (null != info.m_cb)
            {
                info.m_cb();
            }
        }

        m_nRequestCnt--;
    }
}
