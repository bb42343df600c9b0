/*
 * Moves a trail object to the positions it is given. Once it has stayed still for more than 3 s,
 * it goes back to the shared pool, or is destroyed if the pool refuses it.
 */
using UnityEngine;


public class TrailFinger : MonoBehaviour
{		
	float mCountTimeStill = 0;
	
	Transform mTransform;
	
	Vector2 mLastPos = Vector2.zero;
	
	void Awake()
	{
		mTransform = this.transform;
	}
	
	void Start ()
	{		
		this.mCountTimeStill = 0;
		this.mLastPos = this.mTransform.localPosition;
	}
	
	public void InitTrail()
	{		
		// Restarts the stillness count without moving the object.
		this.mCountTimeStill = 0;	
	}
	
	public void SetPosition(Vector2 pos)
	{		
		this.mTransform.localPosition = pos;	
	}

	void Update ()
	{
		// The comparison is as Vector2, so a change in z alone still counts as standing still.
		if (this.mLastPos == (Vector2)this.mTransform.localPosition)
		{
			this.mCountTimeStill += Time.deltaTime;
		}
		else
		{
			this.mLastPos = this.mTransform.localPosition;
			this.mCountTimeStill = 0;	
		}
		
		// The check runs every frame while the object stays still, so the return to the pool
		// repeats if the object remains active.
		if (this.mCountTimeStill > 3f)
		{			
			bool isPooled = GameObjectPool.instance.PoolObject(this.gameObject);
			if (isPooled == false)
			{			
				Destroy(this.gameObject);	
			}				
		}	
	}
}
