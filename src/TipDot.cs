using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial page indicator dot that swaps between a blue and a red sprite.
/// </summary>
public class TipDot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	public void SetNormal()
	{
		// Resources.Load runs on every call; the sprite is not cached.
		GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Textures/blue_dot");
	}

	public void SetSelect()
	{

		GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Textures/red_dot");
	}


	// Update is called once per frame
	void Update () {
	
	}
}
