/*
 * Camera effects: shake, fade and flash, alone or combined.
 */
using UnityEngine;

public enum CameraActionType:int {
	hitShake,
	continuouslyShaking,
	fade,
	flash,
	hitShakeAndFlash,
	continuouslyShakingAndFlash,
	hitShakeAndFade,
	continuouslyShakingAndFade
}
