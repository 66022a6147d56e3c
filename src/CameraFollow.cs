/*
 * Keeps the camera at the offset from target it had at Start, easing toward that spot each physics
 * step by smoothing times the step length.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

	public  Transform target;
	public  float smoothing = 5f;
	Vector3 offset;
	
	void Start()
	{
		offset = transform.position - target.position;
	}
	
	void FixedUpdate()
	{
		Vector3 targetCamPos = target.position + offset;
		transform.position = Vector3.Lerp(transform.position, targetCamPos, smoothing * Time.deltaTime);
	}
}
