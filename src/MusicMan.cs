/*
 * Plays a clip from Tracks on the attached AudioSource, starting at the index SettingsMan last
 * stored, and steps to the next clip on request, saving that index.
 */
using UnityEngine;
using PelsaNia;

public class MusicMan : MonoBehaviour 
{
	public AudioClip[] Tracks;

	private int mCurrentTrack;
	private AudioSource mAudio;

	void Awake () 
	{
		mAudio = GetComponent<AudioSource>();
	}

	void Start()
	{
		mCurrentTrack = SettingsMan.GetLastTrack ();
		mAudio.Stop ();
		mAudio.clip = Tracks [ mCurrentTrack ];
		mAudio.Play ();
	}

	public void PlayNextTrack()
	{
		mCurrentTrack ++;
		// Wraps past the end: with three tracks, index 2 becomes 3 % 3 = 0.
		mCurrentTrack = mCurrentTrack % Tracks.Length;

		mAudio.Stop ();
		mAudio.clip = Tracks[ mCurrentTrack ];
		mAudio.Play ();

		SettingsMan.SavetLastTrack (mCurrentTrack);
	}
}
