/*
 * Logs visible or invisible as this object's renderer enters or leaves any camera's view.
 */
using UnityEngine;


public class asd : MonoBehaviour {

	void OnBecameVisible()
	{
		print ("visible");
	}
	void OnBecameInvisible()
	{
		print ("invisible");
	}


}
