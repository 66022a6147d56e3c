/*
 * Four mission modes on an int base, classic 0 to limiting 3.
 */
using UnityEngine;

public enum MissionMode:int{
	classic,
	boss,
	action,
	limiting

}
