using UnityEngine;

public class money_envet : MonoBehaviour {

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Removes the whole object that carries this script.
    /// </summary>
    public void Destroys()
    {
        Destroy(gameObject);
    }
}
