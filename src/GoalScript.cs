/*
 * Shows a pooled goal-crack effect on this goal when BlowUp is called, mirrored in x for side A.
 * The effect returns to the pool after TIME_EFFECT seconds in Update, or earlier when Reset is
 * called.
 */
using UnityEngine;

public class GoalScript : MonoBehaviour 
{
	private const float TIME_EFFECT = 10;

	public GameSide		mSide;
	public GameObject 	mPointBlowUp;

	private float mCountTime;

	private bool mBlowed;

	private GameObject mGoEffect;

	void Start () 
	{
		
	}

	void Update () 
	{
		if(mBlowed == true)
		{
			mCountTime += Time.deltaTime;

			// After TIME_EFFECT seconds the effect is pooled once.
			if(mCountTime > TIME_EFFECT)
			{
				GameObjectPool.instance.PoolObject (mGoEffect);
				mBlowed = false;
			}
			
		}
	}

	public void Reset()
	{
		// An effect still showing goes back to the pool before the next one is taken.
		if(mBlowed)
		{
			GameObjectPool.instance.PoolObject (mGoEffect);
		}
		mBlowed = false;
		mCountTime = 0;
	}


	/// <summary>
	/// BlowUp leaves mCountTime alone; only Reset sets it back to zero. A cached "Goal_crack"
	/// object is reused if the pool has one, and otherwise one is created from the path.
	/// </summary>
	public void BlowUp()
	{
		mBlowed = true;
		Debug.Log ("------------- Add Blow up effect");
		string path = "Images/MatchScene/GoalBlowUp/Goal_crack";

		mGoEffect = GameObjectPool.instance.GetObjectForType ("Goal_crack", false);
		if(mGoEffect == null)
		{
			mGoEffect = GameObjectPool.instance.CreateAndInitPoolForNotYetCachedObject(path);
		}

		if(mSide == GameSide.A)
		{
			mGoEffect.transform.localScale = new Vector3 (-1, 1, 1);
		}
		else
		{
			mGoEffect.transform.localScale = new Vector3 (1, 1, 1);
		}

		// With false, the scale set above and the position set next act as local values relative
		// to the goal.
		mGoEffect.transform.SetParent (gameObject.transform, false);
		mGoEffect.transform.localPosition = mPointBlowUp.transform.localPosition;
	}


}
