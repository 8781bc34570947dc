using UnityEngine;

/// <summary>
/// The trigger pushes the character down, then passes the bounce duration (m_Timer doubled) and
/// m_Velocity to the controller.
/// </summary>
public class BerryBush : MonoBehaviour
{
	public AudioClip m_CollideSFX;              //SFXwhen collide

	private Animation m_Animation;              //reference to Animation
	public Vector3 m_Velocity;                  //velocity to move when collsion
	public float m_Timer = 0;                   //Time that it has to move at that velocity

	[SerializeField]
	private ParticleSystem m_emitter;
	
	void Start ()
	{
		m_Animation = gameObject.GetComponentInChildren<Animation>();
	}

	//Dectect Trigger
	public void OnTriggerEnter(Collider col)
	{
		//Make character bounce down
		Vector3 vel = CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody.velocity;
		// Sets a fixed downward speed whatever the incoming speed. x is kept.
		vel.y = -200;
		CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody.velocity = vel;

		// Play animation
		m_Animation.Play("React");
		// Idle starts only after React ends, then fades in over 0.25s.
		m_Animation.CrossFadeQueued("Idle", 0.25f);
		
		// Play slight cheer after a little delay
		CoreStateMgr.Instance.m_CharacterController.PlayDelayedCheer(0.45f);

		// Start bouncing character along bush
		CoreStateMgr.Instance.m_CharacterController.TriggerBerryBush(m_Timer * 2.0f, m_Velocity);
		CoreStateMgr.Instance.m_CharacterController.m_TrailParticleController.PlayBerryBush();

		// The emitter and the sound clip are both optional.
		if(m_emitter != null)
			m_emitter.Play();

		if(m_CollideSFX != null)
			SoundManager.Instance.PlaySFX(m_CollideSFX);
	}

	public void OnTriggerExit()
	{
		// A trigger exit supplies no Collision, so an empty one is passed to the controller's exit
		// handler.
		CoreStateMgr.Instance.m_CharacterController.OnCollisionExit(new Collision());
	}
}
