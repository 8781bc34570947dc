using UnityEngine;

/// <summary>
/// The size of an orthographic camera's view in world units.
/// </summary>
public static class CameraExtensions
{
	public static float GetScreenHeight(this Camera camera)
	{
		return camera.orthographicSize * 2f;
	}

	public static float GetScreenWidth(this Camera camera)
	{
		return camera.GetScreenHeight() * Screen.width / Screen.height;
	}
}
