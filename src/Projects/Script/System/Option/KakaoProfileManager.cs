/*
 * Caches profile textures by id for lookups elsewhere.
 */
using System.Collections.Generic;
using UnityEngine;

public class KakaoProfileManager
{
    Dictionary<long, Texture> m_dicTex = new Dictionary<long, Texture>();

    /// <summary>
    /// Returns null for an id that was never added.
    /// </summary>
    public Texture Get(long lKakaoID)
    {
        if (m_dicTex.ContainsKey(lKakaoID) == true)
        {
            return m_dicTex[lKakaoID];
        }

        return null;
    }

    /// <summary>
    /// Adding an existing id replaces its texture instead of throwing.
    /// </summary>
    public void Add(long lKakaoID, Texture profileTex)
    {
        if (m_dicTex.ContainsKey(lKakaoID) == true)
        {
            m_dicTex[lKakaoID] = profileTex;
        }
        else
        {
            m_dicTex.Add(lKakaoID, profileTex);
        }
    }
}
