/*
 * Four win modes, ordinaryVictory through cameraFollow, valued 0 to 3.
 */
using UnityEngine;

public enum WinMode {
	ordinaryVictory,
	OverTheShelterRun,
	turnBackAndWalkAway,
	cameraFollow
}
