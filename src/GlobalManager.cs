using UnityEngine;

/// <summary>
/// Angle constants in radians, as Mathf.Atan2 gives them.
/// </summary>
public class GlobalManager {
	public const float ANGLE_90 = Mathf.PI / 2f;
}
