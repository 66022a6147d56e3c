using UnityEngine;

/// <summary>
/// Two wrap modes: ONCE is 0 and LOOP is 1.
/// </summary>
public enum eWrapMode : int {
	ONCE,
	LOOP
}
