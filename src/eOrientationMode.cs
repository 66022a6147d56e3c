using UnityEngine;

/// <summary>
/// Two orientation modes on an int base: NODE 0 and TANGENT 1.
/// </summary>
public enum eOrientationMode : int {
	NODE,
	TANGENT
}
