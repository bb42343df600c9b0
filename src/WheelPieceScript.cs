using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using weldarel;

/// <summary>
/// One piece of the lucky wheel: its background Image can be swapped and made to blink when it
/// wins.
/// </summary>
public class WheelPieceScript : MonoBehaviour {

	public void SetPieceBackground(string name)
	{
		GetComponent<Image>().sprite = Util.createSprite("Images/WheelScene/bg_" + name);
	}

	/// <summary>
	/// Six toggles 0.2 s apart, so the background ends shown.
	/// </summary>
	public void Blink()
	{
		StartCoroutine(blinking());
	}

	IEnumerator blinking()
	{
		Image background = GetComponent<Image>();
		for (int i = 0; i < 6; i++) {
			background.enabled = !background.enabled;
			yield return new WaitForSeconds(0.2f);
		}
	}
}
