using UnityEngine;

/// <summary>
/// Brakes the character while it passes through the grass.
/// </summary>
public class GrassBlocker : MonoBehaviour 
{
	private Animation m_Animation;              //reference to Animation

	[SerializeField]
	private ParticleSystem m_emitter;
	[SerializeField]
	private AudioClip m_collideSFX;             //SFX for triggering grass blocker
	
	void Start ()
	{
		m_Animation = gameObject.GetComponentInChildren<Animation>();
	}

	//Detect Trigger
	public void OnTriggerEnter(Collider col)
	{
		// Speeds above 100 lose 10 per call. Example: 105 becomes 95, and 95 is left unchanged.
		UnityEngine.Vector3 vel = CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody.velocity;

		// Slow character down with a little sound
		if(vel.x > 100)
			vel.x -= 10;
		CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody.velocity = vel;

		// Play animation
		m_Animation.Play("React");
		m_Animation.CrossFadeQueued("Idle", 0.25f);

		CoreStateMgr.Instance.m_CharacterController.m_TrailParticleController.PlayGrass();

		if(m_emitter != null)
			m_emitter.Play();

		if(m_collideSFX != null)
			SoundManager.Instance.PlaySFX(m_collideSFX);
	}

	//Detect Trigger
	public void OnTriggerStay(Collider col)
	{
		// Called every physics step while overlapping, so braking repeats until x drops to 100 or
		// below.
		UnityEngine.Vector3 vel = CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody.velocity;
		// Slow character down
		if(vel.x > 100)
			vel.x -= 10;
		CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody.velocity = vel;

	}
}
