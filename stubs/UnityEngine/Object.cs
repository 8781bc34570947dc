// Stand-in for the engine's Object: the base of every engine object, with the engine's null for destroyed objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int s_NextInstanceId;
		[NonSerialized] internal string m_Name;
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] private readonly int m_InstanceId = ++s_NextInstanceId;

		public virtual string name { get => m_Name; set => m_Name = value; }
		public int GetInstanceID() => m_InstanceId;
		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

		/// <summary>False for null and for a destroyed object, like the engine.</summary>
		public static implicit operator bool(Object o) => !IsNull(o);

		/// <summary>A destroyed object equals null.</summary>
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other == null ? IsNull(this) : other is Object o && this == o;
		public override int GetHashCode() => m_InstanceId;
		public override string ToString() => (IsNull(this) ? "null" : name) + " (" + GetType().FullName + ")";

		/// <summary>Clones a GameObject, or the GameObject tree of a component (returning the clone's matching component).</summary>
		public static Object Instantiate(Object original) => Engine.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);

		/// <summary>Destroys the object at the end of the frame (OnDisable, then OnDestroy).</summary>
		public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0f);

		/// <summary>Destroys the object at the end of the frame in which t seconds of game time have passed.</summary>
		public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);

		/// <summary>Keeps the object's root through Application.LoadLevel.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		/// <summary>The components (or GameObjects) of that type on active scene objects, in creation order.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				found.AddRange(go.m_Components.FindAll(c => !c.m_Destroyed && type.IsInstanceOfType(c)));
			}
			return found.ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object => Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o);

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
	}
}
