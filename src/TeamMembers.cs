/*
 * Groups a team's player objects in a list that starts empty, plus a goalkeeper object that starts
 * null.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamMembers
{
	public List<GameObject> mLstGoPlayers;
	public GameObject mGoGoalKeeper = null;
	
	public TeamMembers()
	{
		mLstGoPlayers = new List<GameObject>();	
	}
}
