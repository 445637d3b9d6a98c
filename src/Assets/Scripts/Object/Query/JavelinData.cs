/*
 * Pairs one Kakao friend's info with that friend's game info; both start null.
 */
using UnityEngine;

internal class KakaoFriendPair
{
    public KakaoFriendInfo kakaoInfo = null;
    public FriendGameInfo gameInfo = null;
}
