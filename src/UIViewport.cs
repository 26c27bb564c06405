/*
 * Each late update, projects two world transforms through the source camera and turns them into a
 * normalized viewport rect for this camera. It then scales the orthographic size by that rect's
 * height. The camera is disabled while the top-left transform is inactive.
 */
using UnityEngine;
 
/// <summary>
/// Attaching this script to a camera will restrict its viewing rectangle to be fully within the specified bounds.
/// </summary>
 
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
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
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
 
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 topLeft2 = sourceCamera.WorldToScreenPoint(topLeft.position);
                Vector3 bottomRight2 = sourceCamera.WorldToScreenPoint(bottomRight.position);
 
				// Example: on a 1000x800 screen, corners at (100,600) and (500,200) give a rect of
				// x 0.1, y 0.25, width 0.4 and height 0.5, so fullSize 1 gives size 0.5.
				Rect rect = new Rect(topLeft2.x / Screen.width, bottomRight2.y / Screen.height,
					(bottomRight2.x - topLeft2.x) / Screen.width, (topLeft2.y - bottomRight2.y) / Screen.height);
				float size = fullSize * rect.height;
 
				// Assigns only on change, so unchanged frames leave the camera as it is.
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
