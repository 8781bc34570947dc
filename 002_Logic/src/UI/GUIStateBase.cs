using UnityEngine;
using System.Collections;

/// <summary>
/// One menu state of CoreUIMgr. Enter activates the state, prepares it and fades it in; Leave
/// fades it out and deactivates its children, keeping the root active.
/// </summary>
public class GUIStateBase : MonoBehaviour
{
	public bool IsPopUp;

	public virtual IEnumerator Enter()
	{
		gameObject.SetActiveRecursively(true);
		yield return Prepare();
		yield return FadeIn();
	}

	public virtual IEnumerator Leave()
	{
		yield return FadeOut();
		foreach (Transform child in transform)
		{
			child.gameObject.SetActiveRecursively(false);
		}
	}

	protected virtual IEnumerator Prepare()
	{
		yield break;
	}

	protected virtual IEnumerator FadeIn()
	{
		yield break;
	}

	protected virtual IEnumerator FadeOut()
	{
		yield break;
	}

	public virtual void Refresh()
	{
	}
}
