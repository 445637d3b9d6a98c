/*
 * Gives static C# entry points to native functions linked into the iOS app, covering gate info,
 * Kakao account and social requests, in-app purchase and review prompts. Each public method calls
 * its extern counterpart directly and keeps no state or return value.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class IOSBridge : MonoBehaviour
{
    /// <summary>
    /// "__Internal" tells the runtime to resolve the symbol from code linked into the app binary
    /// itself rather than from a separate library file.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ReqGetGateInfo();

    [DllImport("__Internal")]
    private static extern void _ReqGetKakaoUserInfo();

    [DllImport("__Internal")]
    private static extern void _ReqLoginKakao();

    [DllImport("__Internal")]
    private static extern void _ReqLogoutKakao();

    [DllImport("__Internal")]
    private static extern void _ReqGetKakaoFriendList();

    /// <summary>
    /// The user id is marshalled as a 64-bit integer, so the native function must take a 64-bit
    /// parameter.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ReqKakaoSendMessageForFriend(long kakaoUserID);

	[DllImport("__Internal")]
	private static extern void _ReqKakaoSendMessageForAppFriend(long kakaoUserID);
	
	[DllImport("__Internal")]
	private static extern void _ReqKakaoSendMessage(long kakaoUserID);

    /// <summary>
    /// buyIndex is passed to the native side unchanged as a 32-bit integer.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ReqIAP(int buyIndex);

    [DllImport("__Internal")]
    private static extern void _ReqUnregisterKakao();

    [DllImport("__Internal")]
    private static extern void _ReqReview();

    public static void ReqGetGateInfo()
    {
        _ReqGetGateInfo();
    }

    public static void ReqGetKakaoUserInfo()
    {
        _ReqGetKakaoUserInfo();
    }

    public static void ReqLoginKakao()
    {
        _ReqLoginKakao();
    }

    public static void ReqLogoutKakao()
    {
        _ReqLogoutKakao();
    }

    public static void ReqGetKakaoFriendList()
    {
        _ReqGetKakaoFriendList();
    }

    public static void ReqKakaoSendMessageForFriend(long kakaoUserID)
    {
        _ReqKakaoSendMessageForFriend(kakaoUserID);
    }
	
	public static void ReqKakaoSendMessageForAppFriend(long kakaoUserID)
	{
		_ReqKakaoSendMessageForAppFriend(kakaoUserID);
	}
	
	public static void ReqKakaoSendMessage(long kakaoUserID, int msgType, int param01, int param02)
	{
		_ReqKakaoSendMessage(kakaoUserID);
	}

    public static void ReqIAP(int buyIndex)
    {
        _ReqIAP(buyIndex);
    }

    public static void ReqUnregisterKakao()
    {
        _ReqUnregisterKakao();
    }

    public static void ReqReview()
    {
        _ReqReview();
    }
}
