// Stand-in for the engine's Component and Behaviour: parts attached to a GameObject; a Behaviour can be enabled.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		// Lifecycle state kept by Engine: Awake done, OnEnable sent (and no OnDisable since), Start done.
		[NonSerialized] internal bool m_Awoken;
		[NonSerialized] internal bool m_EnableSent;
		[NonSerialized] internal bool m_Started;

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject.m_Transform;
		public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

		public Rigidbody rigidbody => m_GameObject.rigidbody;
		public Collider collider => m_GameObject.collider;
		public Camera camera => m_GameObject.camera;
		public Animation animation => m_GameObject.animation;
		public Renderer renderer => m_GameObject.renderer;

		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public Component GetComponentInChildren(Type type) => m_GameObject.GetComponentInChildren(type);
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => m_GameObject.GetComponentsInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_GameObject.SendMessage(methodName, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);

		// Hooks for the engine's own components: each time it becomes enabled on an active scene object,
		// and once a frame (after the coroutines) while it is.
		internal virtual void EngineEnable() { }
		internal virtual bool Ticks => false;
		internal virtual void Tick() { }
	}

	public class Behaviour : Component
	{
		private bool m_Enabled = true;

		/// <summary>Only enabled behaviours get OnEnable, Start and the updates; changing it sends OnEnable / OnDisable.</summary>
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}
}
