/*
 * Buff kinds; non is -1, which leaves bomb at 0.
 */
using UnityEngine;

public enum BuffType : int{
	non = -1,
	bomb,
	medicine,
	concentrate,
	rocket,
	infiniteBullet,
	godMode,
	addForce
}
