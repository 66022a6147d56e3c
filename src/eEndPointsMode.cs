/*
 * Three endpoint modes: AUTO 0, AUTOCLOSED 1, EXPLICIT 2.
 */
using UnityEngine;

public enum eEndPointsMode : int {
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
