/*
 * Mushroom bounce: on trigger it plays its react animation, lifts the character 30 units above the
 * mushroom while keeping the character's own z, and launches it. It overrides the base handler
 * without calling it, so the base ApplySpeedBoost never runs here.
 */
using UnityEngine;

public class BounceMushroom : InteractiveObjectBase 
{
	private Animation m_Animation;              //reference to animation

	[SerializeField]
	private ParticleSystem m_emitter;
	
	void Start ()
	{
		m_Animation = gameObject.GetComponentInChildren<Animation>();
	}

	//Detect Trigger
	public override void OnTriggerEnter(Collider col)
	{
		// Play action animation
		m_Animation.Play("React");
		m_Animation.CrossFadeQueued("Idle", 0.25f);
		
		// Play slight cheer after a little delay
		CoreStateMgr.Instance.m_CharacterController.PlayDelayedCheer(0.45f);

		// Move character relative to mushroom
		CoreStateMgr.Instance.m_CharacterController.gameObject.transform.position = new Vector3(transform.position.x, transform.position.y + 30, CoreStateMgr.Instance.m_CharacterController.gameObject.transform.position.z);
		CoreStateMgr.Instance.m_CharacterController.PowerPlantActivated();
		// This replaces the whole velocity with m_SpeedBoostCap, and any incoming speed is
		// discarded. With the field's default the character leaves at (500, 300, 0), and the
		// Vector2 widening always zeroes z.
		ApplyAbsoluteSpeedBoost(CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody);
			
		PlayAnimationAndSound();
		CoreStateMgr.Instance.m_CharacterController.m_TrailParticleController.PlayMushroom();

		if(m_emitter != null)
			m_emitter.Play();
	}	
}
