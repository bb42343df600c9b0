using UnityEngine;
using weldarel;

/// <summary>
/// Hook for UI button events; the clip names are passed to GGSoundManager.
/// </summary>
public class SoundClick : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void soundClick(string clip)
	{
	
		GGSoundManager.getInstance().playSFX (clip);
	}

		public void buttonClick()
	{
		GGSoundManager.getInstance().playSFX ("click");
	}
}
