using UnityEngine;

/// <summary>
/// Add to effect goal
/// </summary>

public class GoalEffect : MonoBehaviour {

	void Start () {
	}

    void Update () {
	   
	}

    // Called from Anim event
    public void DestroyEffect() {
        bool isPool = GameObjectPool.instance.PoolObject(gameObject);
        if (!isPool) {
            Destroy(gameObject);
        }
    }
}
