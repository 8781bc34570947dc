using UnityEngine;

public class InteractiveObjectBase : MonoBehaviour 
{
	public Animation m_AnimObject;              //reference to Animation  
	public AudioClip m_CollideSFX;              //SFX of collison
	/// <summary>
	/// Added by ApplySpeedBoost. The cap below is a Vector3 literal narrowed to Vector2 (500, 300).
	/// </summary>
	public Vector2 m_SpeedBoost;                //vector to boost character's speed
	
	// Used to make sure you don't accumulate too much speed
	public Vector2 m_SpeedBoostCap = new Vector3(500, 300, 0);	//Speed Cap to prevent too much speedboost

	public void Awake()
	{
		// The indexer gives null when no "idle" state exists, so objects without one are left
		// alone.
		if(m_AnimObject != null && m_AnimObject["idle"] != null)
		{
			m_AnimObject.Stop();
			m_AnimObject.Play("idle");
		}
	}

	/// <summary>
	/// Called by child class to handle trigger
	/// </summary>
	public virtual void OnTriggerEnter(Collider col)
	{
		ApplySpeedBoost(CoreStateMgr.Instance.m_CharacterController.gameObject.rigidbody);
		PlayAnimationAndSound();
	}

	/// <summary>
	/// Called by child class to handle trigger
	/// </summary>
	protected void PlayAnimationAndSound()
	{
		// Clip names here are lowercase, unlike the "React"/"Idle" used by the subclasses.
		if(m_AnimObject != null && m_AnimObject["collide"] != null)
		{
			m_AnimObject.Stop();
			m_AnimObject.Play("collide");
		}
		
		if(m_CollideSFX != null)
			SoundManager.Instance.PlaySFX(m_CollideSFX);
	}

	/// <summary>
	/// Applies the speed boost to the character accroding to speedboostcap
	/// </summary>
	protected void ApplySpeedBoost(UnityEngine.Rigidbody rigidbody)
	{
		UnityEngine.Vector3 vel = rigidbody.velocity;

		// Abs turns a fall into a rise. Example: vel.y -120 with boost 80 gives 200, and the cap
		// is 300.
		vel.y = UnityEngine.Mathf.Abs(vel.y) + m_SpeedBoost.y;

		if(vel.y > m_SpeedBoostCap.y)
			vel.y = m_SpeedBoostCap.y;

		// The cap only bounds x from above. There is no lower bound.
		vel.x += m_SpeedBoost.x;
		if(vel.x > m_SpeedBoostCap.x)
			vel.x = m_SpeedBoostCap.x;

		rigidbody.velocity = vel;
	}

	/// <summary>
	/// Applies the absolute speed boost to the character according to speedbost cap
	/// </summary>
	/// <param name="rigidbody">
	/// A <see cref="Rigidbody"/>
	/// </param>
	protected void ApplyAbsoluteSpeedBoost(UnityEngine.Rigidbody rigidbody)
	{
		// z becomes 0 from the Vector2-to-Vector3 conversion.
		rigidbody.velocity = m_SpeedBoostCap;
	}
}
