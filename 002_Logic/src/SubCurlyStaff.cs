/*
 * Marks the character as not grounded whenever a collision with this object ends.
 */
using UnityEngine;

public class SubCurlyStaff : MonoBehaviour 
{
	public void OnCollisionExit(Collision collusion)
	{
		CoreStateMgr.Instance.m_CharacterController.m_grounded = false;
	}
}
