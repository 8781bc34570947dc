using UnityEngine;

/// <summary>
/// A UI container spanning the render camera's view: m_Size is the view's size and the container
/// sits at its top left corner.
/// </summary>
public class ContainerControl : MonoBehaviour
{
	public Camera m_RenderCamera;
	public Vector3 m_Size;

	public void LateUpdate()
	{
		if (m_RenderCamera != null)
		{
			m_Size = new Vector3(m_RenderCamera.GetScreenWidth(), m_RenderCamera.GetScreenHeight());
		}
	}

	public void UpdateOffset()
	{
		transform.localPosition = new Vector3(-m_Size.x / 2f, m_Size.y / 2f, transform.localPosition.z);
	}
}
