/*
 * Orders objects by local y, highest first: a larger y sorts earlier, and equal y values compare
 * as equal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameObjectComparer : IComparer<GameObject>
{	
	public GameObjectComparer()
	{		
	}
	
	public int Compare(GameObject go1, GameObject go2)
	{
		float y1 = go1.transform.localPosition.y;
		float y2 = go2.transform.localPosition.y;
		
		if (y1 < y2)
		{
			return 1;
		}
		else if (y1 == y2)
		{
			return 0;	
		}
		else
		{
			return -1;
		}	
	}
}
