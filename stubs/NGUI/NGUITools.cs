// Stand-in for NGUI 3 (NGUITools): PlaySound plays a clip through the scene's AudioListener object (added to the
// main camera when there is none) unless soundVolume (kept in PlayerPrefs "Sound") makes it silent; the small helpers
// the other NGUI stand-ins use.
using UnityEngine;

public static class NGUITools
{
	static AudioListener mListener;
	static bool mLoaded = false;
	static float mGlobalVolume = 1f;

	public static float soundVolume
	{
		get
		{
			if (!mLoaded) { mLoaded = true; mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1f); }
			return mGlobalVolume;
		}
		set
		{
			if (mGlobalVolume != value || !mLoaded)
			{
				mLoaded = true;
				mGlobalVolume = value;
				PlayerPrefs.SetFloat("Sound", value);
			}
		}
	}

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }
	public static AudioSource PlaySound(AudioClip clip, float volume) { return PlaySound(clip, volume, 1f); }

	// The AudioSource that played the clip, or null when nothing played (no clip, volume 0, no listener).
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;

		if (mListener == null || !GetActive(mListener))
		{
			mListener = null;
			foreach (Object o in Object.FindObjectsOfType(typeof(AudioListener)))
			{
				AudioListener l = o as AudioListener;
				if (l != null && GetActive(l)) { mListener = l; break; }
			}
			if (mListener == null)
			{
				Camera cam = Camera.main;
				if (cam == null) cam = Object.FindObjectOfType(typeof(Camera)) as Camera;
				if (cam != null) mListener = cam.gameObject.AddComponent<AudioListener>();
			}
		}

		if (mListener != null && mListener.enabled && GetActive(mListener.gameObject))
		{
			AudioSource source = mListener.GetComponent<AudioSource>();
			if (source == null) source = mListener.gameObject.AddComponent<AudioSource>();
			source.PlayOneShot(clip, volume);
			return source;
		}
		return null;
	}

	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
}
