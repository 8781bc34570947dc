using UnityEngine;

/// <summary>
/// Attaching this script to an object will activate the target object when the button gets clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	/// <summary>
	/// Activate the target object after the touch event happens.
	/// </summary>

	void OnClick ()
	{
		if (target != null)
		{
			// Sets the target to state, so false turns it off; a null target is ignored.
			NGUITools.SetActive(target, state);
		}
	}
}
