// Stand-in for NGUI (NGUITools): the UI's sound volume, and PlaySound, which plays a clip once at that volume through
// an AudioSource on the main camera (nothing is heard here); at volume 0 nothing plays.
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static void PlaySound(AudioClip clip)
	{
		Camera cam = Camera.main;
		if (clip == null || soundVolume <= 0f || cam == null) return;
		AudioSource source = cam.GetComponent<AudioSource>();
		if (source == null) source = cam.gameObject.AddComponent<AudioSource>();
		source.PlayOneShot(clip, soundVolume);
	}
}
