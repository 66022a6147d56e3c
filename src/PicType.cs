/*
 * Picture kinds; non is -1, so normal starts at 0.
 */
using UnityEngine;

public enum PicType {
	non = -1,
	normal,
	medical,
	bomb,
	rocket
}
