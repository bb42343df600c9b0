/*
 * Plays sound effects through a single AudioSource on a GameObject that survives scene loads, and
 * keeps the music and effect switches in PlayerPrefs. getInstance builds that object on first call
 * and reads the saved switches, which default to on.
 */
using System.Collections.Generic;
using UnityEngine;

namespace weldarel
{
	/// <summary>
	/// Sound singleton kept across scenes. The on/off flags are ints (1 is on) saved in PlayerPrefs;
	/// clips load from Resources/Sounds.
	/// </summary>
	public class GGSoundManager : MonoBehaviour
	{
		private static GGSoundManager mInstance;
		public int isMusicOn;
		public int isSFXOn;
		private AudioSource mAudio;
		private Dictionary<string, AudioClip> mClips = new Dictionary<string, AudioClip>();

		public static GGSoundManager getInstance()
		{
			if (mInstance == null) {
				GameObject go = new GameObject("GGSoundManager");
				DontDestroyOnLoad(go);
				mInstance = go.AddComponent<GGSoundManager>();
				mInstance.mAudio = go.AddComponent<AudioSource>();
				mInstance.isMusicOn = PlayerPrefs.GetInt("isMusicOn", 1);
				mInstance.isSFXOn = PlayerPrefs.GetInt("isSFXOn", 1);
			}
			return mInstance;
		}

		public void preLoadSFX(string name)
		{
			// Resources.Load gives null for a missing clip, and that null is cached too, so a bad
			// name is looked up only once and playSFX then skips it.
			if (!mClips.ContainsKey(name))
				mClips[name] = Resources.Load<AudioClip>("Sounds/" + name);
		}

		public void playSFX(string name)
		{
			if (isSFXOn != 1)
				return;
			preLoadSFX(name);
			if (mClips[name] != null)
				mAudio.PlayOneShot(mClips[name]);
		}

		public void onOffMusic()
		{
			// Turns 1 into 0 and 0 into 1, and saves at once so the choice outlasts a restart;
			// onOffSFX does the same for effects.
			isMusicOn = 1 - isMusicOn;
			PlayerPrefs.SetInt("isMusicOn", isMusicOn);
			PlayerPrefs.Save();
		}

		public void onOffSFX()
		{
			isSFXOn = 1 - isSFXOn;
			PlayerPrefs.SetInt("isSFXOn", isSFXOn);
			PlayerPrefs.Save();
		}
	}
}
