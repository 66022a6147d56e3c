using UnityEngine;

public enum WinMode {
	turnAndHandUp,
	OverTheShelterRun,
	turnBackAndWalkAway,
	cameraFollow
}
