/*
 * Holds an integer ID set on the NPC it is attached to.
 */
using UnityEngine;

public class IDScript : MonoBehaviour {

    /// <summary>
    /// 零食小弟的id
    /// </summary>
    public int ID; //0为帅的符合身份的， 1为胖的、

}
