using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The plane that covers the stage while it is built. FadeOut plays each plane's fade clip and
/// then turns the plane off; a plane without the clip turns off at once.
/// </summary>
public class BlendPlane : MonoBehaviour
{
	private static List<BlendPlane> m_planes = new List<BlendPlane>();

	public Animation m_Animation;
	public string m_FadeOutClip = "FadeOut";

	void Awake()
	{
		m_planes.Add(this);
	}

	void OnDestroy()
	{
		m_planes.Remove(this);
	}

	public static void FadeOut()
	{
		foreach (BlendPlane plane in m_planes.ToArray())
		{
			if (plane != null && plane.gameObject.active)
			{
				plane.StartCoroutine(plane.DoFadeOut());
			}
		}
	}

	private IEnumerator DoFadeOut()
	{
		if (m_Animation != null && m_Animation[m_FadeOutClip] != null)
		{
			m_Animation.Play(m_FadeOutClip);
			yield return new WaitForSeconds(m_Animation[m_FadeOutClip].length);
		}

		gameObject.SetActiveRecursively(false);
	}
}
