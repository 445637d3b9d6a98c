/// <summary>
/// Gathers build switches and connection settings as static members. The const flags are fixed at
/// compile time, while server endpoints, web links and version records are static fields that other
/// code can overwrite at runtime. AppVersionInfo stores a four-part version. The link fields are
/// assembled from one shared domain field when the class is initialized.
/// </summary>
public class MobileDef {
    //컨텐츠 폴더는 직접 바꾸어줘야 한다.
	public static bool			bTutorial					= true;
	/// <summary>
	/// Because these are const, their values are compiled into every caller, so changing one
	/// requires rebuilding all code that reads it.
	/// </summary>
	public const bool			bTest						= false;
    public const bool           bPlayMovie                  = false;
	public const bool			bUseNetwork					= true;
	public const bool			bAssetBundle				= true;
	public const bool			bShowLogo					= true;
	public const float			fLogoDurationTime			= 4F;
	public const bool			bLoadBalance				= true;
	public const bool			bIAP						= true;
	public const bool			bNewKakao					= false;
	/// <summary>
	/// Picks the target platform kind from CommonDef for the whole build.
	/// </summary>
	public const CommonDef.EPlatformType eUsePlatform		= CommonDef.EPlatformType.ePT_Device;

    public static string sGameServerIP						= "203.0.113.157";
    public static int    nGameServerPort						= 10001;
    public static string sBillingServerIP					= "192.168.37.57";
    public static int    nBillingServerPort						= 9999;
	
	public static string sLoadBalanceUrl						= "http://cs.studio.example:8888";
	// 버전정보	//클라이언트 버전 정보,	최신버전 정보.	
	public static AppVersionInfo svrVersion					= new AppVersionInfo(1, 2, 3, 4);
	public static AppVersionInfo ADVersion					= new AppVersionInfo(1, 0, 12, 7);
	public static AppVersionInfo IOSVersion					= new AppVersionInfo(1, 0, 12, 7);
    /// <summary>
    /// Plain holder whose constructor assigns its four arguments in order to the app, platform,
    /// build and asset bundle numbers.
    /// </summary>
    public class AppVersionInfo
    {
        public AppVersionInfo(int a, int b, int c, int d)
        {
            nApp = a;
            nPlatform = b;
            nBuild = c;
            nAssetBundle = d;
        }
        public int nApp;
        public int nPlatform;
        public int nBuild;
        public int nAssetBundle;

        /// <summary>
        /// Joins only the first three parts with dots, so (1, 0, 12, 7) gives "1.0.12"; the asset
        /// bundle number is left out.
        /// </summary>
        public string GetString()
        {
            return nApp + "." + nPlatform + "." + nBuild;
        }
    }
	
	//에셋 번들 주소
	//iPhone|Android/co/00.00.000/info.zip

	public static string sWebAssetBundleRoot				= "http://cdn.studio.example/game/resources";
	public static string sResourceInfoPath					= "info";
	public static string sResourceInfoPathPost				= ".zip";
	
	//웹사이트 도메인
	public static string sCalmetixDomain						= "http://cs.studio.example";
	
	//android 다운로드 링크
	public static string sADDownloadLink					= "https://play.google.com/store/apps/details?id=com.gamestudio.rockmangogo";
	public static string sADReviewLink						= "http://publisher.example/g.php?n=921";
	/// <summary>
	/// Static field initializers run in declaration order. These links can use sCalmetixDomain only
	/// because it is declared above them; if it were declared below, string concatenation would
	/// treat its null as empty and the links would lose the domain part.
	/// </summary>
	public static string sADConditionsLink					= sCalmetixDomain + "/Rules/Agreement";
	public static string sADPolicyLink						= "file:///android_asset/rightstipulation.html";
	
	//IOS 다운로드 링크
	public static string sIOSDownloadLink					= "http://itunes.apple.com/kr/app/boyoyo/id387905165?mt=8";
	public static string sIOSConditionsLink					= sCalmetixDomain + "/Rules/Agreement";
	public static string sIOSPolicyLink						= "http://publisher.example/dorothy/policy.html";
	
	public static string sInquiryLink						= sCalmetixDomain + "/Customer/Write";
	public static string sInquiryEMail						= "help@publisher.example";
	
	//쿠폰 알림
	public static string sCouponUrl							= sCalmetixDomain + "/Coupon/Input?";

    //공지사항 알림
    public static string sNoticeUrl                         = sCalmetixDomain + "/Notice/NoticeList";
	
	//네이버릴리즈 다운로드 링크
	public static string sNaverDownloadLink					= "http://m.nstore.naver.com/appstore/web/detail.nhn?productNo=1704055";
}
