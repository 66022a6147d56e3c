/*
 * Facing left or right, plus two roll-from-standing states, one per side.
 */
using UnityEngine;

public enum PlayerFaceOrientation{
	left,
	right,
	standToleft,//站立往左翻滚
	standToRight//站立往右翻滚
}
