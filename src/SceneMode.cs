/*
 * Two scene kinds: Normal is 0 and Endless is 1.
 */
using UnityEngine;

public enum SceneMode{
	Normal,
	Endless
}
