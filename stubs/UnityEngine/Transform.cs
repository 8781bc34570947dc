// Stand-in for the engine's Transform: position, rotation and scale in a parent/child hierarchy (rotation does not move children here).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		internal Vector3 m_LocalPosition;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
		public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
		public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

		/// <summary>World position: the parent's world position plus localPosition scaled by the parent's world scale.</summary>
		public Vector3 position
		{
			get => m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			set => m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
		}

		public Quaternion rotation => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 localEulerAngles => m_LocalRotation.eulerAngles;
		public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

		/// <summary>A point from this transform's space to the world (scale and position; rotation is left out).</summary>
		public Vector3 TransformPoint(Vector3 point) => position + Vector3.Scale(lossyScale, point);
		public Vector3 InverseTransformPoint(Vector3 point) => Divide(point - position, lossyScale);

		private static Vector3 Divide(Vector3 v, Vector3 s) =>
			new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);

		/// <summary>Setting it keeps the world position and scale, like the engine.</summary>
		public Transform parent { get => m_Parent; set => SetParent(value, true); }

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			if (ReferenceEquals(parent, m_Parent))
				return;
			for (Transform t = parent; t != null; t = t.m_Parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
					return;
				}
			}
			Vector3 worldPosition = position, worldScale = lossyScale;
			m_Parent?.m_Children.Remove(this);
			m_Parent = parent;
			parent?.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				m_LocalScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
			}
			Engine.Refresh(m_GameObject);
		}

		public Transform root => m_Parent == null ? this : m_Parent.root;
		public int childCount => m_Children.Count;
		public Transform GetChild(int index) => m_Children[index];

		/// <summary>A child by name, or a descendant by a path "A/B/C"; inactive ones are found too.</summary>
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length > 0)
					current = current.m_Children.Find(c => !c.m_Destroyed && c.m_GameObject.m_Name == part);
				if (current == null)
					return null;
			}
			return current;
		}

		/// <summary>The children as they are when the loop starts.</summary>
		public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

		/// <summary>Moves along the object's own axes (world units).</summary>
		public void Translate(Vector3 translation) => position = position + rotation * translation;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));

		/// <summary>Turns by Euler angles in degrees about the object's own axes.</summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
	}
}
