/*
 * Carries login, Kakao friend, push and purchase requests to native code, and turns the native
 * JSON replies into login state changes and shared data. Each request picks its route by runtime
 * platform: Android through the AndroidBridge component added in Awake, iPhone through static
 * IOSBridge calls; elsewhere it does nothing or feeds a fallback into the matching handler. Native
 * code reaches the On* handlers by name, so renaming one loses its reply. Handlers check "result",
 * move GlobalObj.loginMng from gate info through the Kakao or Google branch to eLS_WaitTouch, and
 * pass push IDs and receipts to the game and billing servers.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json.Linq;

// 폰 네이티브(카카오, 구글, 푸시, 결제)와의 다리.
// 요청(Req*)은 플랫폼에 따라 AndroidBridge / IOSBridge 로 보내고,
// 응답은 네이티브가 이 게임오브젝트("PlatformBridge")에 보내는 메시지(On*)로 받는다.
public class PlatformBridge : MonoBehaviour
{
    /// <summary>
    /// Created only on Android in Awake, so it stays null elsewhere; every use below sits behind an
    /// Android check.
    /// </summary>
    private AndroidBridge m_androidBridge = null;

    void Awake()
    {
        // Registers itself in GlobalObj first, so other objects can reach the bridge as soon as
        // Awake has run.
        GlobalObj.platformBridge = this;

        if (Application.platform == RuntimePlatform.Android)
        {
            // Added as a component on this same object and initialised before any request can go
            // through it.
            m_androidBridge = gameObject.AddComponent<AndroidBridge>();
            m_androidBridge.Init();
        }
    }

    #region Request

    public void ReqGetGateInfo()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:       m_androidBridge.Call("ReqGetGateInfo"); break;
            case RuntimePlatform.IPhonePlayer:  IOSBridge.ReqGetGateInfo(); break;
            // Calls the reply handler directly and synchronously, so without native code the login
            // moves on within the same call as the request.
            default:                            OnGetGateInfo(string.Empty); break;    // 네이티브가 없으면 받을 게이트 정보도 없다.
        }
    }

    public void ReqGetKakaoUserInfo()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:       m_androidBridge.Call("ReqGetKakaoUserInfo"); break;
            case RuntimePlatform.IPhonePlayer:  IOSBridge.ReqGetKakaoUserInfo(); break;
        }
    }

    public void ReqLoginKakao()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:       m_androidBridge.Call("ReqLoginKakao"); break;
            case RuntimePlatform.IPhonePlayer:  IOSBridge.ReqLoginKakao(); break;
        }
    }

    public void ReqLogoutKakao()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:       m_androidBridge.Call("ReqLogoutKakao"); break;
            case RuntimePlatform.IPhonePlayer:  IOSBridge.ReqLogoutKakao(); break;
        }
    }

    public void ReqGetKakaoFriendList()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:       m_androidBridge.Call("ReqGetKakaoFriendList"); break;
            case RuntimePlatform.IPhonePlayer:  IOSBridge.ReqGetKakaoFriendList(); break;
        }
    }

    public void ReqKakaoSendMessageForFriend(long lKakaoID)
    {
        switch (Application.platform)
        {
            // CallParams passes the Kakao ID as an argument, where the requests without arguments
            // use Call.
            case RuntimePlatform.Android:       m_androidBridge.CallParams("ReqKakaoSendMessageForFriend", lKakaoID); break;
            case RuntimePlatform.IPhonePlayer:  IOSBridge.ReqKakaoSendMessageForFriend(lKakaoID); break;
        }
    }

    public void ReqKakaoSendMessageForAppFriend(long lKakaoID)
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:       m_androidBridge.CallParams("ReqKakaoSendMessageForAppFriend", lKakaoID); break;
            case RuntimePlatform.IPhonePlayer:  IOSBridge.ReqKakaoSendMessageForAppFriend(lKakaoID); break;
        }
    }

    // 구글 로그인은 안드로이드에만 있다.
    public void ReqGetGoogleUserInfo()
    {
        // On every other platform, iPhone included, this does nothing and no reply ever comes.
        if (Application.platform == RuntimePlatform.Android)
        {
            m_androidBridge.Call("ReqGetGoogleUserInfo");
        }
    }

    public void ReqLoginGoogle()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            m_androidBridge.Call("ReqLoginGoogle");
        }
    }

    // 푸시 ID 는 안드로이드(GCM)만 받는다. 다른 플랫폼은 빈 ID 로 등록해서 로그인을 마친다.
    public void ReqRegisterPushID()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            m_androidBridge.Call("ReqRegisterPushID");
        }
        else
        {
            // No native round trip here: RegisterPushID runs within this same call.
            RegisterPushID(string.Empty);
        }
    }

    public void ReqIAP(int nShopItemID)
    {
        // The item ID is stored in the shared purchase info on every platform, before any native
        // call, even where no request is sent.
        GlobalObj.uiShareInfo.m_googlePurchaseInfo.nShopItemID = nShopItemID;

        switch (Application.platform)
        {
            case RuntimePlatform.Android:       m_androidBridge.CallParams("ReqIAP", nShopItemID); break;
            case RuntimePlatform.IPhonePlayer:  IOSBridge.ReqIAP(nShopItemID); break;
        }
    }

    #endregion

    #region Native message

    // 네이티브의 응답은 JSON 문자열이다. "result" 가 0 이면 성공.
    bool IsSuccess(JObject answer)
    {
        // Casts the "result" field to int; any nonzero value counts as failure.
        return 0 == (int)answer["result"];
    }

    // 게이트 정보를 받았으면 사용하는 플랫폼에 맞게 로그인을 진행한다.
    void OnGetGateInfo(string sJson)
    {
        // Ignores the reply unless login is waiting for gate info, so a late or repeated reply
        // cannot push the state machine again.
        if (!GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_GetGateInfo))
        {
            return;
        }

        // The branch follows the configured MobileDef.eUsePlatform, not the runtime platform, and
        // the JSON argument is never read.
        switch (MobileDef.eUsePlatform)
        {
            case CommonDef.EPlatformType.ePT_Kakao:
                GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_InitPlatform);
                break;
            case CommonDef.EPlatformType.ePT_Google:
                GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_GetGoogleUserInfo);
                break;
            default:
                // 기기 로그인 : 터치하면 게임서버에 접속한다.
                GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_WaitTouch);
                break;
        }
    }

    // {"result", "userId", "nickname", "profileImageUrl", "messageBlocked"}
    // 로그인 되어 있으면 친구 목록으로, 아니면 카카오 로그인 버튼을 보여준다.
    void OnGetKakaoUserInfo(string sJson)
    {
        JObject user = JObject.Parse(sJson);
        if (!IsSuccess(user))
        {
            // On failure the Kakao login button is shown and login waits for the player to press
            // it.
            GlobalObj.uiShareInfo.m_kakaoBtn.SetActive(true);
            GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_LoginForPlatform);
            return;
        }

        // The Kakao ID is stored first because the profile image load is keyed by it; no
        // completion callback is passed.
        GlobalObj.myInfo.lKakaoID = (long)user["userId"];
        GlobalObj.profileLoader.LoadImage(GlobalObj.myInfo.lKakaoID, (string)user["profileImageUrl"], null);

        GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_GetFriendInfoForPlatform);
    }

    void OnLoginKakao(string sJson)
    {
        if (IsSuccess(JObject.Parse(sJson)))
        {
            // A failed login changes nothing, leaving the current state and the button as they
            // are.
            GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_GetUserInfoForPlatform);
        }
    }

    // {"result", "appFriends":[친구...], "friends":[친구...]}, 친구 = {"userId", "nickname", "profileImageUrl", "messageBlocked"}
    void OnGetKakaoFriendList(string sJson)
    {
        JObject answer = JObject.Parse(sJson);
        if (IsSuccess(answer))
        {
            // Lists are cleared only on success; on failure the old lists stay and login still
            // moves to eLS_WaitTouch.
            GlobalObj.kakaoFriendList.m_list.Clear();
            // "appFriends" fill the friend list and "friends" fill the invite list, both through
            // ToKakaoFriendInfo.
            foreach (JToken friend in answer["appFriends"])
            {
                GlobalObj.kakaoFriendList.m_list.Add(ToKakaoFriendInfo(friend));
            }

            GlobalObj.kakaoInviteFriendList.m_list.Clear();
            foreach (JToken friend in answer["friends"])
            {
                GlobalObj.kakaoInviteFriendList.m_list.Add(ToKakaoFriendInfo(friend));
            }

            // Observers are told only after both lists are filled, so neither list is seen
            // refreshed while the other is stale.
            GlobalObj.kakaoFriendList.SetNotify();
            GlobalObj.kakaoInviteFriendList.SetNotify();
        }

        GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_WaitTouch);
    }

    KakaoFriendInfo ToKakaoFriendInfo(JToken friend)
    {
        KakaoFriendInfo info = new KakaoFriendInfo();
        info.m_lKakaoID = (long)friend["userId"];
        // The nickname goes into both the name and the nickname fields.
        info.m_sName = (string)friend["nickname"];
        info.m_sNickname = (string)friend["nickname"];
        info.m_sProfileUrl = (string)friend["profileImageUrl"];
        info.m_bMsgBlocked = (bool)friend["messageBlocked"];
        return info;
    }

    // 로그인 되어 있으면 터치 대기, 아니면 구글 로그인 버튼을 보여준다.
    void OnGetGoogleUserInfo(string sJson)
    {
        if (IsSuccess(JObject.Parse(sJson)))
        {
            GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_WaitTouch);
        }
        else
        {
            GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_LoginGoogle);
            // The button is turned on from a coroutine, not here, because it must wait until the
            // current state actually reads eLS_LoginGoogle.
            StartCoroutine(CoShowGoogleBtn());
        }
    }

    // 구글 버튼은 eLS_LoginGoogle 상태에서만 켜진다. (TitlePanelGoogleBtn.OnEnable)
    IEnumerator CoShowGoogleBtn()
    {
        while (!GlobalObj.loginMng.IsCurState(CommonDef.ELoginState.eLS_LoginGoogle))
        {
            // Polls once per frame; the button turns on in the first frame where the state
            // matches.
            yield return null;
        }
        GlobalObj.uiShareInfo.m_googleBtn.SetActive(true);
    }

    void OnLoginGoogle(string sJson)
    {
        if (IsSuccess(JObject.Parse(sJson)))
        {
            GlobalObj.loginMng.SetNextState(CommonDef.ELoginState.eLS_GetGoogleUserInfo);
        }
        else
        {
            // Failure shows the Google button again so the player can retry.
            GlobalObj.uiShareInfo.m_googleBtn.SetActive(true);
        }
    }

    // {"result", "pushId"} : 푸시 ID 를 게임서버에 등록한다. (recv_CG_REG_REGID 에서 로그인 완료)
    void OnRegisterPushID(string sJson)
    {
        JObject answer = JObject.Parse(sJson);
        // A failed reply still registers, with an empty ID, so the login path goes on either way.
        RegisterPushID(IsSuccess(answer) ? (string)answer["pushId"] : string.Empty);
    }

    void RegisterPushID(string sRegID)
    {
        // Only iPhone reports as Apple; Android and every other platform, the editor included,
        // report as Android.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GlobalObj.networkBridge.send_CG_REG_REGID(CommonDef.EPlatformType.ePT_Apple, sRegID);
        }
        else
        {
            GlobalObj.networkBridge.send_CG_REG_REGID(CommonDef.EPlatformType.ePT_Android, sRegID);
        }
    }

    // {"result", "shopItemId", "purchaseInfo", "signature"} : 결제했으면 영수증을 결제서버로 보낸다.
    // 영수증은 확인 받기 전까지 저장해 둔다. (recv_CG_USER_CHARGE 에서 지운다)
    void OnIAP(string sJson)
    {
        JObject purchase = JObject.Parse(sJson);
        if (!IsSuccess(purchase))
        {
            // On a failed purchase the progress panel is hidden and the billing connection
            // dropped; nothing is saved or sent.
            GlobalObj.progressPanel.Hide();
            GlobalObj.networkBridgeBilling.Disconnect();
            return;
        }

        GlobalObj.uiShareInfo.m_googlePurchaseInfo.sPurchaseInfo = (string)purchase["purchaseInfo"];
        GlobalObj.uiShareInfo.m_googlePurchaseInfo.sSignature = (string)purchase["signature"];

        // Both strings are written to local storage before the receipt is sent, so a lost reply or
        // a restart still leaves a copy.
        ResourceManager.instance.SaveString("BILL_PURCHASEINFO_KEY", GlobalObj.uiShareInfo.m_googlePurchaseInfo.sPurchaseInfo);
        ResourceManager.instance.SaveString("BILL_SIGNATURE_KEY", GlobalObj.uiShareInfo.m_googlePurchaseInfo.sSignature);

        GlobalObj.networkBridgeBilling.send_CB_RECEIPT_GOOGLE(GlobalObj.uiShareInfo.m_googlePurchaseInfo.sPurchaseInfo, GlobalObj.uiShareInfo.m_googlePurchaseInfo.sSignature);
    }

    #endregion
}
