using UnityEngine;
 
/// <summary>
/// This script makes it possible for a camera to view another camera's viewing area, with an optional padding.
/// It can be used to show an aerial view of the game field, for example. Attach it to a camera that has an
/// orthographic projection.
/// </summary>
 
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	private Camera mCam;
 
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
 
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Viewport rect in 0..1 units. Screen y grows upward, so the bottom-right marker gives
			// the bottom edge. With top-left at (100,500) and bottom-right at (300,200) on a
			// 1000x1000 screen, the rect is (0.1, 0.2, 0.2, 0.3).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// Orthographic size follows the rect's share of screen height, so fullSize applies
			// when the rect covers the whole height.
			float size = fullSize * rect.height;
 
			// Only update if necessary
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
