/*
 * Declares PlayerSoundState, eight named states numbered 0 to 7 in declaration order.
 */
using UnityEngine;

public enum PlayerSoundState {
	RifleShiting,
	SubmachineGunSchiting,
	SniperSchiting,
	MagnumSchiting,
	ShotGunSchiting,
	BurstSchiting,
	MagnumHandling,
	SubmachineGunHandling
}
