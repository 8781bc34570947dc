/*
 * One-way leaf platform: each LateUpdate enables all of the leaf's colliders only while the
 * character is not rising and is above the leaf's pivot. Otherwise it disables them, so the
 * character passes up through the leaf and lands on top. A collision logs the velocities and plays
 * the react animation and sound. SubLeaf forwards child collisions here.
 */
using UnityEngine;

public class Leaf : MonoBehaviour 
{
	[SerializeField]
	private AudioClip m_collideSFX;								//SFX of jumping on leaf
	private Animation m_Animation;								//reference to Animation
	/// <summary>
	/// Static, so every leaf shares one reference. The first Start to run fills it.
	/// </summary>
	private static Rigidbody m_char;							//carched reference to cahracter rigidbody
	private Collider[] m_colliders;								//references to all child box colliders
	private bool m_colliderenabled = true;						//is the collider enabled
	
	void Start ()
	{
		if(m_char == null)
		{
			m_char = CoreStateMgr.Instance.m_CharacterController.GetComponent<Rigidbody>();
		}
		m_Animation = gameObject.GetComponentInChildren<Animation>();
		m_colliders = gameObject.GetComponentsInChildren<Collider>();
	}

	public void OnCollisionEnter(Collision col)
	{
		UnityEngine.Debug.Log(CoreStateMgr.Instance.m_CharacterController.GetComponent<Rigidbody>().velocity + "        " +  CoreStateMgr.Instance.m_CharacterController.m_lastVelocity);

		m_Animation.Play("React");
		m_Animation.CrossFadeQueued("Idle", 0.25f);

		if(m_collideSFX != null)
			SoundManager.Instance.PlaySFX(m_collideSFX);
	}

	public void LateUpdate()
	{
		// A character at y 10 above a leaf at y 0 with velocity.y -5 gets solid colliders. Moving
		// up at +5, the colliders are disabled.
		if(m_char.velocity.y <= 0)
		{
			if(transform.position.y < m_char.position.y)
			{
				SetColliderActive(true);
				return;
			}
		}
		
		SetColliderActive(false);
	}

	private void SetColliderActive(bool flag)
	{
		// The cached flag skips touching every collider on frames where the state is unchanged.
		if(m_colliderenabled == flag )
			return;
		
		m_colliderenabled = flag;
		
		foreach(Collider col in m_colliders)
		{
			col.enabled = flag;
		}
	}
}
