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
     
        // Only the exact string "true" pools the object; anything else, including a null argument,
        // destroys it.
        bool b = reused == "true";
        if (b)
        {
            if (GameObjectPool.instance == null)
            {
                Destroy(gameObject);
            }
            else
            {
                // Falls back to Destroy when no pool exists or the pool refuses the object, so the
                // object is always removed from the scene.
                bool a = GameObjectPool.instance.PoolObject( this.gameObject);
                if (!a)
                    Destroy(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
