using UnityEngine;

public class SmoothFollow : MonoBehaviour {

	// The target we are following
	public Transform m_target;
	// The distance in the x-z plane to the target
	public float m_distance = 10.0f;
	public float m_height = 5.0f;
	public float m_heightDamping = 2.0F;
	public float m_rotationDamping = 3.0F;

	void LateUpdate()
	{
		// Early out if we don't have a target
		if (!m_target)
			return;

		// Calculate the current rotation angles
		float wantedRotationAngle = m_target.eulerAngles.y;
		float wantedHeight = m_target.position.y + m_height;

		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, m_rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, m_heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = m_target.position;
		transform.position -= currentRotation * Vector3.forward * m_distance;

		// Set the height of the camera
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);

		// Always look at the target
		transform.LookAt(m_target);
	}
}
