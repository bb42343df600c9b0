// Stand-in for Puppet2D's Puppet2D_GlobalControl (the bone rig's controller): flip mirrors the rig on x.
using UnityEngine;

public class Puppet2D_GlobalControl : MonoBehaviour
{
	public bool flip;
	public bool lateUpdate;
	public bool updateTemp;

	void LateUpdate()
	{
		Vector3 scale = transform.localScale;
		scale.x = flip ? -Mathf.Abs(scale.x) : Mathf.Abs(scale.x);
		transform.localScale = scale;
	}
}
