using UnityEngine;

/// <summary>
/// Attaching this script to cameras will allow you to perform sub-region rendering.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;

	/// <summary>
	/// Object whose position will determine the viewport's top-left corner.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Object whose position will determine the viewport's bottom-right corner.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Full size of the viewport.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	/// <summary>
	/// Cache the camera and find the source camera.
	/// </summary>

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the camera viewport rectangle when the screen moves.
	/// </summary>

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			// The camera is switched off whenever the top-left marker is hidden, so hiding that
			// object hides the sub-view.
			if (topLeft.gameObject.activeInHierarchy)
			{
				var tl = sourceCamera.WorldToScreenPoint(topLeft.position);
				var br = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Viewport rects are normalized 0..1 from the bottom-left, so x comes from the
				// top-left point and y from the bottom-right; on a 1000x500 screen, tl (100,400)
				// and br (300,100) give (0.1, 0.2, 0.2, 0.6).
				var rect = new Rect(tl.x / Screen.width,
					br.y / Screen.height,
					(br.x - tl.x) / Screen.width,
					(tl.y - br.y) / Screen.height);

				// Orthographic size scales with the viewport's height fraction, so a region 0.6 of
				// the screen tall shows 0.6 * fullSize.
				float size = fullSize * rect.height;

				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
                mCam.enabled = true;
            }
			else
			{
				mCam.enabled = false;
            }

		}
	}
}
