using UnityEngine;

/// <summary>
/// Puts this particle system on the "Effect" sorting layer at order 2 so it draws above the other
/// sprites on that layer.
/// </summary>
public class SortingEffect : MonoBehaviour {

	void Start () {
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "Effect";
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 2;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
