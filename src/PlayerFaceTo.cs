/*
 * Inspector setting for which way the player faces behind this cover.
 */
using UnityEngine;

public class PlayerFaceTo : MonoBehaviour {
	[Tooltip("主角在掩体后面脸朝方向")]
	public PlayerFaceOrientation m_playerFaceTo;

	public enum type{
		left,
		right,
		standToleft,
		standToRight
	};
}
