using UnityEngine;

/// <summary>
/// A tappable UI object: the UI kit sends OnClick on a tap, and this raises Clicked.
/// </summary>
public class UIInputTrigger : MonoBehaviour
{
	public event System.Action Clicked;

	public void OnClick()
	{
		if (Clicked != null)
		{
			Clicked();
		}
	}
}
