/*
 * Static wrappers that read and write game settings in PlayerPrefs. Bools are stored as 1 or 0,
 * and any other stored int reads back as false.
 */
using UnityEngine;

public class SettingsMan 
{
	private const string HiScorePref = "HiScore";
	private const string MusicPref = "Music";
	private const string TrackPref = "Track";
	private const string GoogleSignIn = "GoogleSign";

    public static void SaveHiScore ( float hiScore )
	{
		PlayerPrefs.SetFloat (HiScorePref, hiScore);
	}

	public static void SaveMusicUnlocked(bool unlocked)
	{
		PlayerPrefs.SetInt (MusicPref, unlocked ? 1 : 0);
	}

	public static void SavetLastTrack( int trackIndex)
	{
		PlayerPrefs.SetInt (TrackPref, trackIndex);
	}

	public static void SaveGoogleSignIn( bool accepted)
	{
		PlayerPrefs.SetInt (GoogleSignIn, accepted ? 1 : 0);
	}

	public static float GetHiScore ( )
	{
		return PlayerPrefs.GetFloat (HiScorePref, 0f);
	}

	public static bool GetMusicUnlocked()
	{
		return PlayerPrefs.GetInt (MusicPref, 0) == 1;
	}

	public static int GetLastTrack()
	{
		return PlayerPrefs.GetInt (TrackPref, 0);
	}

	/// <summary>
	/// Unlike the other getters, a missing key reads as true here, because the default is 1.
	/// </summary>
	public static bool GetGoogleSignIn()
	{
		return PlayerPrefs.GetInt (GoogleSignIn, 1) == 1;
	}

	/// <summary>
	/// PlayerPrefs.Save writes pending changes to storage.
	/// </summary>
	public static void WriteAll()
	{
		PlayerPrefs.Save ();
	}

	public static void DeleteAll()
	{
		// This clears every PlayerPrefs key, not just the four used here.
		PlayerPrefs.DeleteAll ();
	}
}
