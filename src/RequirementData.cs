/*
 * Declares RequirementData, eleven named requirements numbered 0 to 10 in declaration order.
 */
using UnityEngine;

public enum RequirementData {
	ReleaseGrenade,
	ReleaseRocket,
	UseMedicalKit,
	KillContinuously,
	HeadShot,
	HealthPoint,
	DestroyUnmannedPlane,
	DestroyRobot,
	EquipTwoMercenaries,
	TimeLimit,
	KillAll
}
