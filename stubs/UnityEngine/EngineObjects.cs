// Stand-in for the engine's object lifecycle: the registry of objects, the script messages (Awake … OnDestroy), SendMessage, Instantiate's cloning and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

// [Serializable] / [NonSerialized] are read here the way the engine's own serializer reads them.
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
	public static partial class Engine
	{
		private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private static readonly List<GameObject> s_Objects = new List<GameObject>();
		private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		private static readonly List<Component> s_Tickers = new List<Component>();
		private static readonly List<Rigidbody> s_Bodies = new List<Rigidbody>();
		private static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		private static readonly List<GameObject> s_Deferred = new List<GameObject>();
		private static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
		private static int s_DeferDepth;

		// ---- Registry ----

		internal static void Register(GameObject go)
		{
			s_Objects.Add(go);
			go.m_Pending = s_DeferDepth > 0;
			go.m_LiveActive = !go.m_Pending;
			if (go.m_Pending)
				s_Deferred.Add(go);
		}

		/// <summary>The scene objects (not prefabs, not destroyed) in creation order.</summary>
		internal static IEnumerable<GameObject> LiveObjects()
		{
			for (int i = 0; i < s_Objects.Count; i++)
				if (!s_Objects[i].m_Destroyed && !s_Objects[i].m_Transform.root.m_GameObject.m_IsPrefab)
					yield return s_Objects[i];
		}

		private static void ForgetObjects()
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				go.m_LiveActive = false;
				go.m_Components.ForEach(c => c.m_Destroyed = true);
			}
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_Tickers.Clear();
			s_Bodies.Clear();
			s_Destroys.Clear();
			s_Deferred.Clear();
			s_DeferDepth = 0;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform) || go.m_Destroyed)
			{
				Debug.LogError("AddComponent: cannot add a " + type.Name + " to " + go.name);
				return null;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!req.m_Type.IsAbstract && go.GetComponent(req.m_Type) == null)
					AddComponent(go, req.m_Type);
			Component c = CreateComponent(go, type);
			if (go.m_LiveActive)
				Activate(c);
			return c;
		}

		private static Component CreateComponent(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb)
				s_Behaviours.Add(mb);
			if (c is Rigidbody body)
				s_Bodies.Add(body);
			if (c.Ticks)
				s_Tickers.Add(c);
			return c;
		}

		// ---- Activation and messages ----

		// Brings the components of go and of everything below it in line with whether they are live (in
		// a scene) and active in the hierarchy.
		internal static void Refresh(GameObject go)
		{
			ApplyState(go);
			foreach (Transform child in go.m_Transform.m_Children.ToArray())
				Refresh(child.m_GameObject);
		}

		private static void ApplyState(GameObject go)
		{
			if (go.m_Pending || go.m_Dying)
				return;
			bool state = !go.m_Destroyed && go.activeInHierarchy && !go.m_Transform.root.m_GameObject.m_IsPrefab;
			if (state == go.m_LiveActive)
				return;
			go.m_LiveActive = state;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (go.m_LiveActive != state)
					break;
				if (c.m_Destroyed)
					continue;
				if (state)
					Activate(c);
				else
					Deactivate(c);
			}
		}

		// Awake once (enabled or not, as the engine does), then OnEnable if enabled.
		private static void Activate(Component c)
		{
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Send(c, "Awake");
				if (c.m_Destroyed || !c.m_GameObject.m_LiveActive)
					return;
			}
			if (c is Behaviour b && !b.enabled || c.m_EnableSent)
				return;
			c.m_EnableSent = true;
			Send(c, "OnEnable");
			c.EngineEnable();
		}

		// Deactivating the object sends OnDisable and stops the script's coroutines.
		private static void Deactivate(Component c)
		{
			Disable(c);
			(c as MonoBehaviour)?.StopAllCoroutines();
		}

		private static void Disable(Component c)
		{
			if (!c.m_EnableSent)
				return;
			c.m_EnableSent = false;
			Send(c, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.m_Destroyed || !b.m_GameObject.m_LiveActive || !b.m_Awoken)
				return;
			if (b.enabled)
				Activate(b);
			else
				Disable(b);
		}

		// The objects made inside Load / Instantiate get their messages, in creation order.
		private static void Flush()
		{
			while (s_Deferred.Count > 0)
			{
				GameObject[] made = s_Deferred.ToArray();
				s_Deferred.Clear();
				foreach (GameObject go in made)
					go.m_Pending = false;
				foreach (GameObject go in made)
					ApplyState(go);
			}
		}

		private static bool Ready(MonoBehaviour mb) => !mb.m_Destroyed && mb.m_GameObject.m_LiveActive && mb.enabled;

		// Start, once, for each script that is ready and had its Awake; an IEnumerator Start runs as a coroutine.
		private static void RunStarts()
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Started || !mb.m_Awoken || !Ready(mb))
					continue;
				mb.m_Started = true;
				if (Send(mb, "Start") is IEnumerator routine && Ready(mb))
					StartCoroutine(mb, routine, "Start");
			}
		}

		// The message to every started, enabled script of an active scene object.
		private static void CallOnReady(string message)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				if (mb.m_Started && Ready(mb))
					Send(mb, message);
		}

		// Calls a script's parameterless message method (public or not, its own or a base script's).
		private static object Send(Component c, string message)
		{
			if (!(c is MonoBehaviour))
				return null;
			Type type = c.GetType();
			if (!s_Messages.TryGetValue((type, message), out MethodInfo m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, Declared, null, Type.EmptyTypes, null);
				s_Messages[(type, message)] = m;
			}
			return Call(m, c, null);
		}

		// The method that SendMessage, Invoke and StartCoroutine(string) call: one taking the value, else none.
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo none = null, one = null;
				foreach (MethodInfo m in t.GetMethods(Declared))
				{
					if (m.Name != name)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
						none = m;
					else if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
						one = m;
				}
				if (one != null && (value != null || none == null))
					return one;
				if (none != null)
					return none;
			}
			return null;
		}

		// Calls a script method; an exception is logged, as the engine does, and the frame goes on.
		private static object Call(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m?.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// False when the object is active and none of its scripts has the method.
		internal static bool SendMessage(GameObject go, string name, object value)
		{
			if (go.m_Destroyed || !go.activeInHierarchy)
				return true;
			bool received = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour && !c.m_Destroyed ? FindMethod(c.GetType(), name, value) : null;
				if (m == null)
					continue;
				received = true;
				Call(m, c, m.GetParameters().Length == 1 ? new[] { value } : null);
			}
			return received;
		}

		// ---- Instantiate ----

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.m_GameObject
				?? throw new ArgumentException("Only a GameObject or a component can be instantiated here.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject clone;
			s_DeferDepth++;
			try
			{
				clone = CloneTree(source, null, map, sources);
				clone.m_Name = source.m_Name + "(Clone)";
				clone.m_Transform.m_LocalPosition = position ?? source.m_Transform.position;
				clone.m_Transform.m_LocalRotation = rotation ?? source.m_Transform.rotation;
				foreach (Component c in sources)
					CopyFields(c, map[c], map);
			}
			finally
			{
				if (--s_DeferDepth == 0)
					Flush();
			}
			return original is GameObject ? clone : (Object)map[original];
		}

		private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> sources)
		{
			GameObject go = new GameObject(source.m_Name) { m_ActiveSelf = source.m_ActiveSelf, tag = source.tag };
			Transform st = source.m_Transform, t = go.m_Transform;
			map[source] = go;
			map[st] = t;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			t.m_Parent = parent;
			parent?.m_Children.Add(t);
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				map[c] = CreateComponent(go, c.GetType());
				sources.Add(c);
			}
			foreach (Transform child in st.m_Children)
				if (!child.m_Destroyed)
					CloneTree(child.m_GameObject, t, map, sources);
			return go;
		}

		// Copies the instance fields of a component (its script's, and an engine component's own state)
		// or of a [Serializable] object; delegates and [NonSerialized] fields keep the copy's own value.
		private static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != typeof(object) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared))
					if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(target, CopyValue(f.GetValue(source), map));
		}

		// An Object of the cloned tree maps to its clone; arrays, List<T>, Dictionary<K, V> and objects of
		// [Serializable] classes are copied with the same mapping; anything else stays as it is.
		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
				return null;
			if (map.TryGetValue(value, out object mapped))
				return mapped;
			Type type = value.GetType();
			if (value is Object || value is string || value is Delegate || type.IsValueType)
				return value;
			if (value is Array source && source.Rank == 1)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
				map[value] = copy;
				for (int i = 0; i < source.Length; i++)
					copy.SetValue(CopyValue(source.GetValue(i), map), i);
				return copy;
			}
			Type generic = type.IsGenericType ? type.GetGenericTypeDefinition() : null;
			if (generic == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				map[value] = copy;
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			if (generic == typeof(Dictionary<,>))
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(type, type.GetProperty("Comparer").GetValue(value));
				map[value] = copy;
				foreach (DictionaryEntry e in (IDictionary)value)
					copy[CopyValue(e.Key, map)] = CopyValue(e.Value, map);
				return copy;
			}
			if ((type.Attributes & TypeAttributes.Serializable) != 0 && !(type.Namespace ?? "").StartsWith("System"))
			{
				object copy = type.GetConstructor(Declared & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
				map[value] = copy;
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		// ---- Destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (!Object.IsNull(obj))
				s_Destroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
		}

		private static void ProcessDestroys()
		{
			for (int round = 0; round < 100; round++)
			{
				List<KeyValuePair<Object, double>> due = s_Destroys.FindAll(e => e.Value <= Time.s_Time + Epsilon);
				if (due.Count == 0)
					break;
				s_Destroys.RemoveAll(e => e.Value <= Time.s_Time + Epsilon);
				foreach (KeyValuePair<Object, double> e in due)
					DestroyNow(e.Key);
			}
			s_Objects.RemoveAll(go => go.m_Destroyed);
			s_Behaviours.RemoveAll(c => c.m_Destroyed);
			s_Tickers.RemoveAll(c => c.m_Destroyed);
			s_Bodies.RemoveAll(c => c.m_Destroyed);
		}

		// OnDisable, then OnDestroy (for scripts that had their Awake); then the object reads as null.
		private static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
				return;
			if (obj is Transform)
				Debug.LogError("Destroying the transform component is not allowed.");
			else if (obj is GameObject go)
			{
				List<GameObject> all = new List<GameObject>();
				CollectTree(go.m_Transform, all);
				foreach (GameObject g in all)
				{
					g.m_Dying = true;
					g.m_LiveActive = false;
					g.m_Components.ForEach(Retire);
				}
				foreach (GameObject g in all)
					g.m_Components.ForEach(SendOnDestroy);
				go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
				go.m_Transform.m_Parent = null;
				foreach (GameObject g in all)
				{
					g.m_Destroyed = true;
					g.m_Components.ForEach(c => c.m_Destroyed = true);
				}
			}
			else if (obj is Component c)
			{
				Retire(c);
				SendOnDestroy(c);
				c.m_GameObject.m_Components.Remove(c);
				c.m_Destroyed = true;
			}
			else
				obj.m_Destroyed = true;
		}

		private static void Retire(Component c)
		{
			Deactivate(c);
			if (c is MonoBehaviour mb)
				CancelInvoke(mb, null);
		}

		private static void SendOnDestroy(Component c)
		{
			if (c.m_Awoken && !c.m_Destroyed)
				Send(c, "OnDestroy");
		}

		private static void CollectTree(Transform t, List<GameObject> all)
		{
			all.Add(t.m_GameObject);
			foreach (Transform child in t.m_Children)
				CollectTree(child, all);
		}
	}
}
