// Stand-in for the phone's native plug-in com.xf.api.AndroidBridge: the Java class (Kakao and Google sign-in, push id,
// in-app purchase) that AndroidBridge.cs reaches through AndroidJavaClass/AndroidJavaObject.
// Install() sets the engine's AndroidJavaObject.NativeHandler. Like the Java plug-in, it answers each request later,
// by a Unity message (Engine.UnitySendMessage) to the GameObject named ReceiverName ("PlatformBridge").
//
// Calls: "Instance" (static) gives the plug-in object; every other call "Req<Name>" is answered by the message
// "On<Name>" whose string argument is a JSON object with "result" (0 = success) and what PlatformBridge reads:
//   GetGateInfo                  -> OnGetGateInfo              {"result":0}
//   LoginKakao, GetKakaoUserInfo -> OnLoginKakao, OnGetKakaoUserInfo {"result":0,"userId":"<digits>","profileImageUrl":""}
//                                   (result -1 after LogoutKakao, until LoginKakao)
//   GetKakaoFriendList           -> OnGetKakaoFriendList       {"result":0,"appFriends":[],"friends":[]}
//   LogoutKakao                  -> OnLogoutKakao              {"result":0}
//   KakaoSendMessageForFriend(id), KakaoSendMessageForAppFriend(id) -> On<same> {"result":0}
//   LoginGoogle, GetGoogleUserInfo -> OnLoginGoogle, OnGetGoogleUserInfo {"result":0}
//   RegisterPushID               -> OnRegisterPushID           {"result":0,"pushId":...}
//   IAP(shopItemId)              -> OnIAP                      {"result":1}: unpaid, always
// The account is a fixed test account derived from Engine.DeviceUniqueIdentifier.
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

public static class AndroidNativePlugin
{
	const string ClassName = "com.xf.api.AndroidBridge";

	// The GameObject the answers are sent to.
	const string ReceiverName = "PlatformBridge";

	static bool s_kakaoSignedIn = true;

	public static void Install() { AndroidJavaObject.NativeHandler = Handle; }

	static object Handle(string className, string method, object[] args)
	{
		if (className != ClassName || method.StartsWith("<")) return null;   // another class, or the constructor

		if (method == "Instance") return new AndroidJavaObject(ClassName);

		string name = method.Substring(3);   // "Req<Name>"
		switch (name)
		{
			case "GetGateInfo":
				Answer(name, new { result = 0 });
				return null;
			case "LoginKakao":
				s_kakaoSignedIn = true;
				Answer(name, KakaoUser());
				return null;
			case "GetKakaoUserInfo":
				Answer(name, s_kakaoSignedIn ? KakaoUser() : (object)new { result = -1 });
				return null;
			case "GetKakaoFriendList":
				Answer(name, s_kakaoSignedIn ? (object)new { result = 0, appFriends = new object[0], friends = new object[0] } : new { result = -1 });
				return null;
			case "LogoutKakao":
				s_kakaoSignedIn = false;
				Answer(name, new { result = 0 });
				return null;
			case "KakaoSendMessageForFriend":
			case "KakaoSendMessageForAppFriend":
				Answer(name, new { result = s_kakaoSignedIn ? 0 : -1 });
				return null;
			case "LoginGoogle":
			case "GetGoogleUserInfo":
				Answer(name, new { result = 0 });
				return null;
			case "RegisterPushID":
				Answer(name, new { result = 0, pushId = "push-" + Hash(DeviceId + "/push").ToString("x16") });
				return null;
			case "IAP":
				Answer(name, new { result = 1 });
				return null;
			default:
				Debug.LogWarning(ClassName + ": no method " + method);
				return null;
		}
	}

	static void Answer(string name, object payload)
	{
		Engine.UnitySendMessage(ReceiverName, "On" + name, JsonConvert.SerializeObject(payload));
	}

	static string DeviceId { get { return Engine.DeviceUniqueIdentifier ?? ""; } }

	// The test account: a Kakao user number (12 digits) derived from the device id.
	static long AccountNumber { get { return 100000000000L + (long)(Hash(DeviceId) % 900000000000UL); } }

	static object KakaoUser()
	{
		return new { result = 0, userId = AccountNumber.ToString(), profileImageUrl = "" };
	}

	static ulong Hash(string s)
	{
		ulong h = 14695981039346656037UL;   // FNV-1a
		foreach (byte b in Encoding.UTF8.GetBytes(s)) { h ^= b; h *= 1099511628211UL; }
		return h;
	}
}
