// Stand-in for the engine's physics types: Rigidbody (moved by its velocity), colliders, Collision, Physics.Raycast (finds nothing).
using System;

namespace UnityEngine
{
	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	/// <summary>Moves its object by velocity at each fixed step (Engine.Frame); frozen position axes keep no velocity.</summary>
	public class Rigidbody : Component
	{
		private Vector3 m_Velocity;
		private RigidbodyConstraints m_Constraints;

		public bool isKinematic { get; set; }

		/// <summary>Reads without its frozen axes (zero under FreezeAll); the frozen parts of a new value are dropped.</summary>
		public Vector3 velocity { get => m_Velocity; set => m_Velocity = Masked(value); }

		public RigidbodyConstraints constraints
		{
			get => m_Constraints;
			set
			{
				m_Constraints = value;
				m_Velocity = Masked(m_Velocity);
			}
		}

		/// <summary>The transform's world position.</summary>
		public Vector3 position { get => transform.position; set => transform.position = value; }

		private Vector3 Masked(Vector3 v)
		{
			if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			return v;
		}

		internal void Step(float dt)
		{
			if (!isKinematic)
				transform.position = transform.position + m_Velocity * dt;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }
	}

	public class BoxCollider : Collider { }

	public class SphereCollider : Collider { }

	public class MeshCollider : Collider { }

	/// <summary>A contact, as the host reports it to OnCollisionEnter / OnCollisionExit.</summary>
	public class Collision
	{
		public Collider collider { get; set; }
		public GameObject gameObject => collider != null ? collider.gameObject : null;
	}

	/// <summary>There are no physics contacts here (the host reports them), so casts find nothing.</summary>
	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = -5) => false;
	}
}
