/// <summary>
/// One queued profile image request for KakaoProfileLoader: URL, id key and completion callback.
/// </summary>
public class WWWRequestInfo
{
    public string m_profileUrl = string.Empty;
    public long m_lKakaoID = 0;
    public delegate_OnKakaoProfileTex m_cb = null;
}
