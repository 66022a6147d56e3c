/*
 * Each late update, projects two world points through a source camera and sets this camera's
 * normalized viewport rect and orthographic size to the region they frame.
 */
using UnityEngine;

/// <summary>
/// Add this script to viewport cameras that simply act as a viewport into the target's camera's view.
/// </summary>

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	
	Camera mCam;
	
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft == null || bottomRight == null) return;

		Vector3 v1 = sourceCamera.WorldToScreenPoint(topLeft.position);
		Vector3 v2 = sourceCamera.WorldToScreenPoint(bottomRight.position);

		// Top-left gives x and top, bottom-right gives the bottom edge; e.g. on a 1000x500 screen,
		// v1=(100,400) and v2=(300,150) give rect (0.1, 0.3, 0.2, 0.5).
		Rect rect = new Rect
		(
			v1.x / Screen.width,
			v2.y / Screen.height,
			(v2.x - v1.x) / Screen.width,
			(v1.y - v2.y) / Screen.height
		);

		// With fullSize 1 and the rect above, the orthographic size becomes 0.5.
		float size = fullSize * rect.height;

		// Assigns only on change, so an unchanged frame writes nothing.
		if (rect != mCam.rect) mCam.rect = rect;
		if (mCam.orthographicSize != size) mCam.orthographicSize = size;
	}
}
