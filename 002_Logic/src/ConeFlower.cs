using SmoothMoves;
using UnityEngine;

/// <summary>
/// Works in two phases: it swallows the character on trigger entry, then spits it out when the
/// animation reaches a user trigger on the "Body" bone.
/// </summary>
public class ConeFlower : InteractiveObjectBase 
{	
	[SerializeField]
	private AudioClip m_spitOutSFX;
	public Transform m_Anchor;                          //anchor of where he will be placed
	private BoneAnimation m_Animation;                  //reference to animation
	private Collider m_Coll;                            //reference to collider
	private bool m_TriggerEntered = false;              //is his trigger entered

	[SerializeField]
	private ParticleSystem m_emitter;
	
	void Start ()
	{
		m_Animation = gameObject.GetComponentInChildren<BoneAnimation>();
		m_Animation.RegisterUserTriggerDelegate(UserTrigger);
	}

	// called when animation hits a user trigger in the Body
	private void UserTrigger(UserTriggerEvent ev)
	{
		// User triggers on any other bone are ignored.
		if(ev.boneName == "Body")
		{
			// Make character active and play a trail particle effect
			CoreStateMgr.Instance.m_CharacterController.m_CurrCharAnim.gameObject.SetActiveRecursively(true);
			CoreStateMgr.Instance.m_CharacterController.m_TrailParticleController.PlayConePlant();

			CoreStateMgr.Instance.m_CharacterController.PowerPlantActivated();
			// Clears the guard so the flower can catch the character again.
			m_TriggerEntered = false;
			// Uses the collider stored at entry. The base applies the additive boost and plays the
			// collide animation and sound.
			base.OnTriggerEnter(m_Coll);

			if(m_emitter != null)
				m_emitter.Play();

			// Play SFX
			if(m_spitOutSFX != null)
				SoundManager.Instance.PlaySFX(m_spitOutSFX);
		}
	}

	// Detect trigger
	public override void OnTriggerEnter(Collider col)
	{
		// Ignores re-entry until the spit-out, so repeated contacts cannot reset the anchor or the
		// animation.
		if(m_TriggerEntered)
			return;

		// Kept for the later spit-out call.
		m_Coll = col;
		m_TriggerEntered = true;

		// Make Character inactive
		m_Animation.Play("React");
		m_Animation.CrossFadeQueued("Idle", 0.25f);
		CoreStateMgr.Instance.m_CharacterController.m_CurrCharAnim.gameObject.SetActiveRecursively(false);

		// Play slight cheer after a little delay
		CoreStateMgr.Instance.m_CharacterController.PlayDelayedCheer(0.45f);

		// Change location and rotation of Character
		CoreStateMgr.Instance.m_CharacterController.gameObject.transform.position = m_Anchor.position;

		if(m_CollideSFX != null)
			SoundManager.Instance.PlaySFX(m_CollideSFX);

		UnityEngine.Vector3 vel = CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody.velocity;
		// Zeroing x and y holds the hidden character at the anchor. z is kept.
		vel.y = 0;
		vel.x = 0;		
		CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody.velocity = vel;
	}

	public void OnTriggerExit(Collider col)
	{
		CoreStateMgr.Instance.m_CharacterController.OnCollisionExit(new Collision());
		// After leaving, the character is flagged as jumping.
		CoreStateMgr.Instance.m_CharacterController.m_isJumping = true;
	}
}
