using UnityEngine;

/// <summary>
/// Removes its object after mLiveTime seconds, returning it to the pool when mReused is set.
/// </summary>
public class AutoDestroy : MonoBehaviour
{
	public bool mReused = false;
	public float mLiveTime = 2f;
	
	private float mCountTime = 0f;

	// Use this for initialization
	void Start ()
	{
	}

	public void Reset()
	{
		mCountTime = 0f;
	}

	// Update is called once per frame
	void Update () 
	{
		mCountTime += Time.deltaTime;
		
		if (mCountTime > mLiveTime)
		{
			// The timer is cleared before pooling so a reused object gets a full lifetime again.
			Reset();
			
			DestroyMe (mReused);
		}
	}
	
	// reused: if true -> return to the simple pool
	private void DestroyMe(bool reused = false)
	{
		if (reused)
		{
			if (GameObjectPool.instance == null)
			{
				Destroy(this.gameObject);
			}
			else
			{
				// Objects the pool refuses are destroyed instead, so none stays alive past its
				// lifetime.
				bool pooled = GameObjectPool.instance.PoolObject(this.gameObject);
				if (!pooled)
				{
					Destroy(this.gameObject);
				}
			}
		}
		else
		{
			Destroy(this.gameObject);
		}
	}
}
