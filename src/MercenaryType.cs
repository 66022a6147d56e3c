/*
 * Two mercenary kinds: femaleSolider is 0 and Solider is 1.
 */
using UnityEngine;

public enum MercenaryType{
	femaleSolider,
	Solider
}
