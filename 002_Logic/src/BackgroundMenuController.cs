/*
 * A GUI state that moves itself under the core UI manager when it wakes and, on entering, turns on
 * its whole hierarchy with no fade animation.
 */
using UnityEngine;
using System.Collections;

public class BackgroundMenuController : GUIStateBase
{	
	void Awake() 
	{
		transform.parent = CoreUIMgr.Instance.transform;
	}
	
	public override IEnumerator Enter()
	{
		gameObject.SetActiveRecursively(true);
		yield break;
	}

	public override IEnumerator Leave()
	{
		yield break;
	}
	
	protected override IEnumerator FadeOut()
	{
        yield break;
 	}

	protected override IEnumerator FadeIn()
	{
        yield break;
	}
}
