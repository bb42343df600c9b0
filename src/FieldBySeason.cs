/*
 * Chooses the pitch artwork for a match weather. LoadField maps the Weather value to a sprite
 * folder under Resources and hands those sprites out in order to the child renderers of both side
 * objects. For rain or snow it also adds a decoration prefab under the stadium object.
 */
using UnityEngine;
using weldarel;

public class FieldBySeason : MonoBehaviour 
{
	public GameObject mGoLeftSide;
	public GameObject mGoRightSide;

	// Use this for initialization
	private void Start () 
	{
    }

	public void LoadField(Weather weather)
	{
		// Any weather value without a case keeps the sun pack.
		string fieldPack = "field_sun";

		switch (weather)
		{
		case Weather.FINE:
			fieldPack = "field_sun";
			break;
		case Weather.FOGGY:
			fieldPack = "field_fog";
			break;
		case Weather.RAINY:
			fieldPack = "field_rain";
			break;
		case Weather.SNOWY:
			fieldPack = "field_snow";
			break;
		case Weather.WINDY:
			fieldPack = "field_wind";
			break;
		}
			
		Sprite[] arrSprite = Resources.LoadAll<Sprite>("Images/MatchScene/" + fieldPack);
		if (mGoLeftSide != null)
		{
			int index = 0;
			// Both sides take sprites from index 0 in child order, so they get the same sequence;
			// children past the end of the array keep their current sprite.
			foreach (Transform child in mGoLeftSide.transform)
			{
				SpriteRenderer render = child.GetComponent<SpriteRenderer>();

				if (index < arrSprite.Length)
				{
					render.sprite = arrSprite[index];
					index++;
				}
			}
		}

		if (mGoRightSide != null)
		{
			int index = 0;
			foreach (Transform child in mGoRightSide.transform)
			{
				SpriteRenderer render = child.GetComponent<SpriteRenderer>();

				if (index < arrSprite.Length)
				{
					render.sprite = arrSprite[index];
					index++;
				}
			}
		}

		if (weather == Weather.RAINY)
		{
			// Show Rain effect
			GameObject goFieldAll = GameObject.Find("Football/Stadium");
			// If no object named Football/Stadium exists, no decoration is added.
			if (goFieldAll != null)
			{
				GameObject goRain = Utils.LoadPrefab("Prefabs/MatchScene/WaterDecor", goFieldAll.transform, Vector2.zero);
			}
		}
		else if (weather == Weather.SNOWY)
		{
			GameObject goFieldAll = GameObject.Find("Football/Stadium");
			if (goFieldAll != null)
			{
				GameObject goRain = Utils.LoadPrefab("Prefabs/MatchScene/SnowDecor", goFieldAll.transform, Vector2.zero);
			}
		}
	}

	// Update is called once per frame
	private void Update () 
	{

	}
}
