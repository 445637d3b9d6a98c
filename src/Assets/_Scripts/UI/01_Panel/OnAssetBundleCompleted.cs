// ResourceManager.LoadAssetBundle 진행 콜백
public delegate void OnAssetBundleCompleted(XF_Def.EAssetBundleDownloadState eState, string path, float loadRate);
