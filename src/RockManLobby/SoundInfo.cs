using UnityEngine;

// 音频信息 : SoundInfo 表的一行 (GameManager.m_sSoundList, CameraManager.PlayEffSound 的索引)
public struct SoundInfo
{
	public string		sName;
	public AudioClip	aClip;
}
