using UnityEngine;

//our class that handles the scrolling of our texture
public class UVTextureScroller : MonoBehaviour {
	//our variables that need to be stored
	Renderer renderer;
	/// <summary>
	/// Offsets grow without bound; at 0.5 per second each axis gains 30 after a minute, and a
	/// wrapping texture shows the same image at whole-number offsets.
	/// </summary>
	float offsetX;
	float offsetY;
	//the speed of scroll on the x axis
	public float scrollSpeedX = 0.5f;
	//the speed of scroll on the y axis
	public float scrollSpeedY = 0.5f;
	//this is called on initialization
	void Start () {
		//grab the render of our gameobject(should be a plane)
		renderer = GetComponent<Renderer> ();
	}
	//this is called on every loop
	void Update () {
		//create a new x offset value
		offsetX += Time.deltaTime * scrollSpeedX;
		//create a new y offset value
		offsetY += Time.deltaTime * scrollSpeedY;
		//set the new texture offset value on our material
		renderer.material.SetTextureOffset ("_MainTex", new Vector2(offsetX, offsetY));
	}
}
