using UnityEngine;

/// <summary>
/// Lays its children out again on the frame after it was marked dirty.
/// </summary>
public class LayoutControl : MonoBehaviour
{
	private bool m_Dirty = true;

	public void SetDirtyFlag()
	{
		m_Dirty = true;
	}

	void LateUpdate()
	{
		if (!m_Dirty)
		{
			return;
		}
		m_Dirty = false;
		foreach (ContainerControl container in GetComponentsInChildren<ContainerControl>())
		{
			container.UpdateOffset();
		}
	}
}
