// Stand-in for the engine's Camera and CameraClearFlags: an orthographic view mapping world points to screen pixels.
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	/// <summary>Every camera works as orthographic here; its rotation is ignored.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public int pixelWidth => (int)(Screen.width * rect.width);
		public int pixelHeight => (int)(Screen.height * rect.height);
		public float aspect => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f;

		/// <summary>Pixels from the screen's bottom left; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			float x = (position.x - c.x) / (2f * orthographicSize * aspect) * pixelWidth + pixelWidth / 2f + rect.x * Screen.width;
			float y = (position.y - c.y) / (2f * orthographicSize) * pixelHeight + pixelHeight / 2f + rect.y * Screen.height;
			return new Vector3(x, y, position.z - c.z);
		}

		/// <summary>The first enabled camera on an active object tagged or named "MainCamera", else the first such camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera cam in FindObjectsOfType<Camera>())
				{
					if (!cam.enabled)
						continue;
					if (cam.tag == "MainCamera" || cam.name == "MainCamera")
						return cam;
					first = first ?? cam;
				}
				return first;
			}
		}
	}
}
