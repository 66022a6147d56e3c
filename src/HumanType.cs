/*
 * Character kinds; each name ends with its own numeric value.
 */
using UnityEngine;

public enum HumanType{

	player_0,
	maleMercenary_1,
    femaleMercenary_2,
    jixie_3,
	tbzn_4,
	nurse_5,
	hfhtn_6,
	oneEye_7,
	jijia_8,
	boss_9,
	femaleP_10,
	unmannedPlane_11
}
