/*
 * Declares LevelType, an enum whose only member, Gold, has the value 0.
 */
using UnityEngine;

public enum LevelType {
	Gold
}
