using UnityEngine;

namespace XF_Def
{
	///////////////////////////////////////////////////////////////////////////
	//	에셋 번들 다운로드 상태 정보
	public enum EAssetBundleDownloadState
	{
		/// <summary>
		/// Only failure is negative, so a check for &lt; 0 catches errors. Success is 0 and start
		/// is 1.
		/// </summary>
		eABS_Error = -1,			//	실패
		eABS_Done = 0,				//	성공
		eABS_Start = 1,				//	시작
	};
}
