// Stand-in for the UI kit's NGUITools: the helper that activates or deactivates an object with all its children.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		go.SetActiveRecursively(state);
	}
}
