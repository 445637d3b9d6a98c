// KakaoProfileLoader 의 프로필 이미지 로드 완료 콜백
public delegate void delegate_OnKakaoProfileTex();
