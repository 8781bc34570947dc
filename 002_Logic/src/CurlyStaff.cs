/*
 * Curly staff plant: on trigger it shows and enables the chute box, plays React then
 * Idle_Stretched, and snaps the character to the staff's x and y. It then runs the base boost,
 * animation and sound, and starts a one-second window in which Update keeps the character's
 * velocity between m_SpeedBoost and m_SpeedBoostCap. OnEnable hides the chute again and resets the
 * animation.
 */
using SmoothMoves;
using UnityEngine;

public class CurlyStaff : InteractiveObjectBase 
{
	public BoxCollider m_Chute;                       //reference to parachute box
	private BoneAnimation m_Animation;                //reference to animation
	
	[SerializeField]
	private ParticleSystem m_emitter;
	
	[SerializeField]
	private GameObject m_particleGameObject;

	/// <summary>
	/// doUpdate and timeleft form a one-second window. OnTriggerEnter restarts it and Update counts
	/// it down.
	/// </summary>
	private bool doUpdate = false;
	private float timeleft = 1;
	
	void Start ()
	{
		m_Animation = gameObject.GetComponentInChildren<BoneAnimation>();
		
		// The path is relative to this object. If it is missing, an error is logged and the
		// particle object keeps its original parent.
		UnityEngine.Transform particleRoot = transform.Find("Plant/Root/ParticleRoot");
		if(particleRoot == null)
		{
			UnityEngine.Debug.LogError("Could not find ParticleRoot in Curly Plant");
		}
		else
		{
			m_particleGameObject.transform.parent = particleRoot;
			m_particleGameObject.transform.localPosition = UnityEngine.Vector3.zero;
		}
	}

	public override void OnTriggerEnter(Collider col)
	{
		//Make Chute visible and enable it
		m_Chute.gameObject.SetActiveRecursively(true);
		m_Chute.enabled = true;
		
		// Play animations
		m_Animation.Play("React");
		m_Animation.PlayQueued("Idle_Stretched");

		doUpdate = true;
		timeleft = 1;
		
		// Play slight cheer after a little delay
		CoreStateMgr.Instance.m_CharacterController.PlayDelayedCheer(0.45f);

		// Move character to appropriate location
		CoreStateMgr.Instance.m_CharacterController.gameObject.transform.position = 
			new UnityEngine.Vector3(transform.position.x, transform.position.y, CoreStateMgr.Instance.m_CharacterController.gameObject.transform.position.z);
		CoreStateMgr.Instance.m_CharacterController.PowerPlantActivated();

		// The base applies ApplySpeedBoost after the character has been moved, then plays the
		// collide animation and sound.
		base.OnTriggerEnter(col);

		if(m_emitter != null)
			m_emitter.Play();
	}

	public void OnTriggerExit(Collider col)
	{
		CoreStateMgr.Instance.m_CharacterController.OnCollisionExit(new Collision());
		CoreStateMgr.Instance.m_CharacterController.PowerPlantActivated();
		CoreStateMgr.Instance.m_CharacterController.m_isJumping = true;
	}
	
	// Reset animation and disable chute on enable
	public void OnEnable()
	{
		// OnEnable can run before Start on the first enable, so m_Animation may not be set yet.
		if(m_Animation != null)
			m_Animation.Play("Idle");
		
		m_Chute.gameObject.SetActiveRecursively(false);
		m_Chute.enabled = false;
	}
	
	
	public void Update()
	{
		if(!doUpdate)
			return;
		timeleft -= UnityEngine.Time.deltaTime;
		
		// Clearing the flag does not return, so the frame on which timeleft reaches zero still
		// clamps velocity once more.
		if(timeleft <= 0)
			doUpdate = false;
		
		UnityEngine.Vector3 vel = CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody.velocity;

		// If m_SpeedBoost.y is 100 and vel.y is -50, then vel.y becomes 50 + 100 = 150. If vel.y
		// is 400 with a cap of 300, it becomes 300. Values between the boost and the cap are left
		// as they are.
		if(vel.y < m_SpeedBoost.y)
			vel.y = UnityEngine.Mathf.Abs(vel.y) + m_SpeedBoost.y;
		else if(vel.y > m_SpeedBoostCap.y)
			vel.y = m_SpeedBoostCap.y;
		
		// Below the boost, x gains m_SpeedBoost.x on every frame of the window rather than only
		// once.
		if(vel.x < m_SpeedBoost.x)
			vel.x += m_SpeedBoost.x;
		else if(vel.x > m_SpeedBoostCap.x)
			vel.x = m_SpeedBoostCap.x;

		CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody.velocity = vel;
	}
}
