/*
 * Records a UI knob's rest position at Start, puts the knob back with resetPos, and reports its
 * direction as an angle from its local position.
 */
using UnityEngine;

public class KnobController : MonoBehaviour
{
	Vector2 mInitPosition = Vector2.zero;
	
	void Start ()
	{
		this.mInitPosition = this.GetComponent<RectTransform>().localPosition;
	}
	
	void Update ()
	{
		
	}
	
	public void resetPos()
	{
		this.GetComponent<RectTransform>().localPosition = this.mInitPosition;
	}
	
	public float GetAngleKnob()
	{
		Vector2 posKnob = this.GetComponent<RectTransform>().localPosition;
		// Atan2 uses the raw local position, not the offset from rest. At rest the result is NaN,
		// which is unequal even to itself, so test it with float.IsNaN.
		if (posKnob != this.mInitPosition)
		{		
			return Mathf.Atan2(posKnob.y, posKnob.x);
		}
		
		return float.NaN;
	}
}
