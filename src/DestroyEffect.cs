using UnityEngine;

public class DestroyEffect : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// The argument is a string, not a bool: only "true" tries the pool, and the object is
	/// destroyed when there is no pool or the pool does not take it.
	/// </summary>
	public void DestroyMe(string reused = "false"){
		if (reused == "true") {
			if(GameObjectPool.instance == null){
				Destroy(this.gameObject);
			} else{
				bool pooled = GameObjectPool.instance.PoolObject(this.gameObject);
				if(!pooled){
					Destroy(this.gameObject);
				}
			}
		}else{
			Destroy(this.gameObject);
		}

		
	}
}
