// Stand-in for the engine's GameObject: a named, activatable holder of components under a Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal readonly Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsPrefab;
		internal bool m_DontDestroyOnLoad;
		// The state its components were last told: in a scene and active in the hierarchy.
		internal bool m_LiveActive;
		// Made inside Engine.Load or Instantiate: its messages wait until the build is complete.
		internal bool m_Pending;
		// Being destroyed: its OnDisable / OnDestroy are under way.
		internal bool m_Dying;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			m_Name = name;
			m_Transform = new Transform { m_GameObject = this };
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public string tag { get; set; } = "Untagged";
		public bool activeSelf => m_ActiveSelf;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		/// <summary>Reads as activeInHierarchy; setting it is SetActive.</summary>
		public bool active { get => activeInHierarchy; set => SetActive(value); }

		/// <summary>Activating sends Awake / OnEnable below it, deactivating OnDisable and stops its coroutines.</summary>
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			Engine.Refresh(this);
		}

		/// <summary>Sets this object and every object below it active or inactive.</summary>
		public void SetActiveRecursively(bool state)
		{
			SetFlag(m_Transform, state);
			Engine.Refresh(this);
		}

		private static void SetFlag(Transform t, bool state)
		{
			t.m_GameObject.m_ActiveSelf = state;
			foreach (Transform child in t.m_Children)
				SetFlag(child, state);
		}

		/// <summary>On an active scene object the new script gets Awake and OnEnable at once.</summary>
		public T AddComponent<T>() where T : Component => (T)Engine.AddComponent(this, typeof(T));
		public Component AddComponent(Type componentType) => Engine.AddComponent(this, componentType);

		public Component GetComponent(Type type) => m_Components.Find(c => type.IsInstanceOfType(c));
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component[] GetComponents(Type type) => m_Components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
		public T[] GetComponents<T>() => Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);

		/// <summary>The first component of that type on this object or below it (depth first), on active objects only.</summary>
		public Component GetComponentInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(m_Transform, type, false, true, found);
			return found.Count > 0 ? found[0] : null;
		}

		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

		/// <summary>The components of that type on this object and below it, on active objects unless includeInactive.</summary>
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> found = new List<Component>();
			Collect(m_Transform, type, includeInactive, false, found);
			return found.ToArray();
		}

		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)(object)c);

		private static bool Collect(Transform t, Type type, bool includeInactive, bool firstOnly, List<Component> found)
		{
			if (!includeInactive && !t.m_GameObject.activeInHierarchy)
				return false;
			foreach (Component c in t.m_GameObject.m_Components)
			{
				if (!type.IsInstanceOfType(c))
					continue;
				found.Add(c);
				if (firstOnly)
					return true;
			}
			foreach (Transform child in t.m_Children)
				if (Collect(child, type, includeInactive, firstOnly, found))
					return true;
			return false;
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
		public Renderer renderer => GetComponent<Renderer>();

		/// <summary>
		/// Calls the named method (public or private, taking the value or nothing) on every script of this
		/// object that has one; inactive objects get nothing. No receiver at all is logged as an error.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		/// <summary>An active scene object by name, or by a path "A/B" (A any active object, "/A/B" a root).</summary>
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string path = rooted ? name.Substring(1) : name;
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (go.m_Name != first || !go.activeInHierarchy || rooted && go.m_Transform.m_Parent != null)
					continue;
				if (slash < 0)
					return go;
				Transform t = go.m_Transform.Find(path.Substring(slash + 1));
				if (t != null && t.m_GameObject.activeInHierarchy)
					return t.m_GameObject;
			}
			return null;
		}
	}
}
