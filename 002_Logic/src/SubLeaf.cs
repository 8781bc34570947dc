/*
 * Relays collisions on this object to the assigned Leaf's handler.
 */
using UnityEngine;

public class SubLeaf : MonoBehaviour 
{
	[SerializeField]
	private Leaf m_otherScript;

	public void OnCollisionEnter(Collision collusion)
	{
		m_otherScript.OnCollisionEnter(collusion);
	}
}
