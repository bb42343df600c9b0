/*
 * Removes its game object when DestroyMe is called, either destroying it or handing it back to the
 * shared GameObjectPool.
 */
using UnityEngine;

public class SelfDestroyScript : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void DestroyMe(string reused="false")
    {
     
        // Only the exact string "true" tries pooling; if no pool exists or the pool refuses the
        // object, it is destroyed.
        if (reused == "true")
        {
            if (GameObjectPool.instance == null)
            {
                Destroy(gameObject);
            }
            else
            {
                bool pooled = GameObjectPool.instance.PoolObject( this.gameObject);
                if (!pooled)
                    Destroy(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
