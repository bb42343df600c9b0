using UnityEngine;

/// <summary>
/// Toggles only the SpriteRenderer on this object, so the shadow keeps its position while hidden.
/// </summary>
public class BallShadowScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void HideSprite() {
		GetComponent<SpriteRenderer>().enabled = false;
	}

	public void ShowSprite() {
		GetComponent<SpriteRenderer>().enabled = true;
	}
}
