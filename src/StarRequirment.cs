/*
 * Star requirement kinds: eleven values, killAll 0 through timeLimit 10.
 */
using UnityEngine;

public enum StarRequirment {	
	killAll,
	bomb,
	rocket,
	medicalKit,
	killEnemyContiously,
	headShot,
	healthPoint,
	destroyUnmannedPlane,
	destroyRobot,
	euqipTwoMercenaries,
	timeLimit
}
