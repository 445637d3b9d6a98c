// Stand-in for the phone's native plug-in com.xf.api.AndroidBridge: the Java class (Kakao and Google sign-in, push id,
// in-app purchase, review) that AndroidBridge.cs reaches through AndroidJavaClass/AndroidJavaObject.
// Install() sets the engine's AndroidJavaObject.NativeHandler. Like the Java plug-in, it answers each request later,
// by a Unity message (Engine.UnitySendMessage) to the GameObject named ReceiverName ("PlatformBridge").
//
// Calls: "Instance" (static) gives the plug-in object; every other call "Req<Name>" (or "<Name>", "_Req<Name>") is
// answered by the message "On<Name>" whose string argument is a JSON object with "result" (0 = success):
//   GetGateInfo                 -> OnGetGateInfo              {"result":0,"market":"google","deviceId":...}
//   LoginKakao, GetKakaoUserInfo -> OnLoginKakao, OnGetKakaoUserInfo {"result":0,"userId":"<digits>","nickname":...,
//                                  "profileImageUrl":"","messageBlocked":false}  (result -1 after LogoutKakao or
//                                  UnregisterKakao, until LoginKakao)
//   GetKakaoFriendList          -> OnGetKakaoFriendList       {"result":0,"appFriends":[],"friends":[]}
//   LogoutKakao, UnregisterKakao -> OnLogoutKakao, OnUnregisterKakao {"result":0}
//   KakaoSendMessage(id), KakaoSendMessageForFriend(id), KakaoSendMessageForAppFriend(id)
//                               -> On<same> {"result":0,"userId":"<id>"}
//   LoginGoogle, GetGoogleUserInfo -> OnLoginGoogle, OnGetGoogleUserInfo {"result":0,"accountId":...,"email":...,
//                                  "displayName":...}
//   RegisterPushID              -> OnRegisterPushID           {"result":0,"pushId":...}
//   IAP(shopItemId)             -> OnIAP {"result":1,"shopItemId":n,"purchaseInfo":"","signature":""}: unpaid,
//                                  unless a test called SetPurchaseAnswer(true, ...): then result 0 with them
//   Review                      -> OnReview                   {"result":0}
// "SetReceiver"/"Init" with a string argument change ReceiverName. The account is a fixed test account derived from
// Engine.DeviceUniqueIdentifier. Calls of other classes go to the handler that was there before Install.
using System;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

public static class AndroidNativePlugin
{
	public const string ClassName = "com.xf.api.AndroidBridge";

	// The GameObject the answers are sent to.
	public static string ReceiverName = "PlatformBridge";

	// Every call received ("Method" plus its arguments), for tests.
	public static readonly List<string> Calls = new List<string>();

	static Func<string, string, object[], object> s_previous;
	static bool s_installed;
	static bool s_purchasePaid;
	static string s_purchaseInfo = "";
	static string s_signature = "";
	static bool s_kakaoSignedIn = true;

	public static void Install()
	{
		if (s_installed && AndroidJavaObject.NativeHandler == (Func<string, string, object[], object>)Handle) return;
		s_previous = AndroidJavaObject.NativeHandler;
		AndroidJavaObject.NativeHandler = Handle;
		s_installed = true;
	}

	// Back to the defaults: purchases unpaid, Kakao signed in, receiver "PlatformBridge", no calls recorded.
	public static void ResetState()
	{
		lock (Calls) Calls.Clear();
		ReceiverName = "PlatformBridge";
		s_purchasePaid = false;
		s_purchaseInfo = "";
		s_signature = "";
		s_kakaoSignedIn = true;
	}

	// For tests only: how the store answers the next purchases. paid = false (the default) answers unpaid.
	public static void SetPurchaseAnswer(bool paid, string purchaseInfo = null, string signature = null)
	{
		s_purchasePaid = paid;
		s_purchaseInfo = paid ? (purchaseInfo ?? "") : "";
		s_signature = paid ? (signature ?? "") : "";
	}

	static object Handle(string className, string method, object[] args)
	{
		if (className != ClassName)
			return s_previous != null ? s_previous(className, method, args) : null;
		if (string.IsNullOrEmpty(method) || method.StartsWith("<")) return null;   // constructor
		args = args ?? new object[0];
		lock (Calls) Calls.Add(method + (args.Length > 0 ? "(" + string.Join(",", Array.ConvertAll(args, a => Convert.ToString(a))) + ")" : ""));

		if (method == "Instance") return new AndroidJavaObject(ClassName);

		string name = method.TrimStart('_');
		if (name.StartsWith("Req")) name = name.Substring(3);

		switch (name)
		{
			case "SetReceiver":
			case "Init":
				if (args.Length > 0 && args[0] is string receiver && receiver.Length > 0) ReceiverName = receiver;
				return null;
			case "GetGateInfo":
				Answer(name, new { result = 0, market = "google", deviceId = DeviceId });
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
			case "UnregisterKakao":
				s_kakaoSignedIn = false;
				Answer(name, new { result = 0 });
				return null;
			case "KakaoSendMessage":
			case "KakaoSendMessageForFriend":
			case "KakaoSendMessageForAppFriend":
				Answer(name, new { result = s_kakaoSignedIn ? 0 : -1, userId = args.Length > 0 ? Convert.ToString(args[0]) : "" });
				return null;
			case "LoginGoogle":
			case "GetGoogleUserInfo":
				Answer(name, new { result = 0, accountId = "g" + AccountNumber, email = "tester" + AccountNumber % 1000000 + "@example.com", displayName = Nickname });
				return null;
			case "RegisterPushID":
				Answer(name, new { result = 0, pushId = "push-" + Hash(DeviceId + "/push").ToString("x16") });
				return null;
			case "IAP":
			{
				int shopItemId = args.Length > 0 ? Convert.ToInt32(args[0]) : 0;
				if (s_purchasePaid) Answer(name, new { result = 0, shopItemId, purchaseInfo = s_purchaseInfo, signature = s_signature });
				else Answer(name, new { result = 1, shopItemId, purchaseInfo = "", signature = "" });
				return null;
			}
			case "Review":
				Answer(name, new { result = 0 });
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
	static string Nickname { get { return "Tester" + (AccountNumber % 10000).ToString("0000"); } }

	static object KakaoUser()
	{
		return new { result = 0, userId = AccountNumber.ToString(), nickname = Nickname, profileImageUrl = "", messageBlocked = false };
	}

	static ulong Hash(string s)
	{
		ulong h = 14695981039346656037UL;   // FNV-1a
		foreach (byte b in Encoding.UTF8.GetBytes(s)) { h ^= b; h *= 1099511628211UL; }
		return h;
	}
}
