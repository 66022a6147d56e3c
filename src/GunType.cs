/*
 * Gun categories, numbered from zero in order, rifle through pistol.
 */
using UnityEngine;

public enum GunType{
	rifle,
	submachineGun,
	sniperRifle,
	shotGun,
	pistol
}
