// Stand-in for NGUI (NGUITools): the UI's sound volume, and PlaySound, which plays a clip once at that volume (nothing
// is heard here).
using UnityEngine;

public static class NGUITools
{
	public static float soundVolume = 1f;

	public static void PlaySound(AudioClip clip) { }
}
