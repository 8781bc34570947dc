/*
 * When a collision ends, forwards a fresh empty Collision to the shared character controller and
 * marks it as jumping.
 */
using UnityEngine;

public class NewBehaviourScript : MonoBehaviour {

    void OnCollisionExit(Collision collusion)
    {
        CoreStateMgr.Instance.m_CharacterController.OnCollisionExit(new Collision());
        CoreStateMgr.Instance.m_CharacterController.m_isJumping = true;
    }

}
