// Stand-in for the engine's player loop: the host-facing driver (not part of the engine's API) that runs frames, scenes, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's handle on the engine. Frame() runs one frame in the engine's order; Load() builds a
	/// scene with its Awake / OnEnable messages held back until it is complete; RegisterScene() names the
	/// builders that Application.LoadLevel* run; Prefab() makes templates for Object.Instantiate.
	/// </summary>
	public static partial class Engine
	{
		private const double Epsilon = 1e-5;

		private sealed class InvokeEntry
		{
			public MonoBehaviour Owner;
			public string Method;
			public double Time;
		}

		private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
		private static readonly List<KeyValuePair<string, AsyncOperation>> s_Loads = new List<KeyValuePair<string, AsyncOperation>>();
		private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		private static double s_FixedAccumulator;
		private static int s_Phase;

		/// <summary>
		/// Forgets every object (they read as null afterwards; no OnDestroy is sent), coroutine, Invoke,
		/// pending load and registered scene; puts Time back to 0, clears Input, and sets Screen and
		/// Application back to their defaults. Application.logMessageReceived handlers and PlayerPrefs stay.
		/// </summary>
		public static void Reset()
		{
			ForgetObjects();
			s_Scenes.Clear();
			s_Loads.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_FixedAccumulator = 0.0;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Application.Reset();
		}

		/// <summary>
		/// One frame of dt seconds of real time (game time advances by dt * Time.timeScale): the scenes
		/// loaded asynchronously, Start, the FixedUpdate steps of Time.fixedDeltaTime (each followed by
		/// Rigidbody movement), Update, Invoke and the coroutines waiting on null / WaitForSeconds / a load,
		/// Animation and AudioSource time, LateUpdate, the WaitForEndOfFrame coroutines, the Destroys that
		/// are due, and then Input's one-frame flags.
		/// </summary>
		public static void Frame(float dt = 0.02f)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			float delta = dt * Time.timeScale;
			Time.deltaTime = delta;
			Time.s_Time += delta;

			KeyValuePair<string, AsyncOperation>[] loads = s_Loads.ToArray();
			s_Loads.Clear();
			foreach (KeyValuePair<string, AsyncOperation> load in loads)
			{
				LoadScene(load.Key, true);
				load.Value.m_Done = true;
			}
			RunStarts();

			s_FixedAccumulator += delta;
			float step = Time.fixedDeltaTime;
			while (step > 0f && s_FixedAccumulator + Epsilon >= step)
			{
				s_FixedAccumulator -= step;
				Time.deltaTime = step;
				CallOnReady("FixedUpdate");
				foreach (Rigidbody body in s_Bodies.ToArray())
					if (!body.m_Destroyed && body.m_GameObject.m_LiveActive)
						body.Step(step);
			}
			Time.deltaTime = delta;

			RunStarts();
			CallOnReady("Update");
			RunInvokes();
			ResumeCoroutines(false);
			foreach (Component c in s_Tickers.ToArray())
				if (!c.m_Destroyed && c.m_GameObject.m_LiveActive && (!(c is Behaviour b) || b.enabled))
					c.Tick();
			CallOnReady("LateUpdate");
			ResumeCoroutines(true);
			ProcessDestroys();
			Input.EndFrame();
		}

		/// <summary>Frames of dt until seconds of real (unscaled) time have passed; the last one may be shorter.</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			for (double elapsed = 0.0; elapsed + Epsilon < seconds; elapsed += Math.Min(dt, seconds - elapsed))
				Frame((float)Math.Min(dt, seconds - elapsed));
		}

		/// <summary>
		/// Runs build as a scene load: the objects made inside get Awake (then OnEnable) after build
		/// returns, in the order they were made, those that are then active in a scene.
		/// </summary>
		public static void Load(Action build)
		{
			s_DeferDepth++;
			try
			{
				build();
			}
			finally
			{
				if (--s_DeferDepth == 0)
					Flush();
			}
		}

		/// <summary>Names a scene builder for Application.LoadLevel / LoadLevelAdditive / LoadLevelAdditiveAsync (replacing one of that name).</summary>
		public static void RegisterScene(string name, Action build) => s_Scenes[name] = build;

		/// <summary>
		/// A template object outside every scene, with the objects later parented under it: they get no
		/// messages, and Find / FindObjectsOfType never see them; Object.Instantiate makes live copies.
		/// </summary>
		public static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name) { m_IsPrefab = true };
			go.m_LiveActive = false;
			return go;
		}

		internal static void LoadScene(string name, bool additive)
		{
			if (name == null || !s_Scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive)
			{
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_IsPrefab && !go.m_DontDestroyOnLoad)
						DestroyNow(go);
				Application.loadedLevelName = name;
			}
			Load(build);
		}

		internal static AsyncOperation LoadSceneAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			if (name != null && s_Scenes.ContainsKey(name))
				s_Loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
			else
			{
				LoadScene(name, true);
				op.m_Done = true;
			}
			return op;
		}

		// ---- Coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null || owner.m_Destroyed || !owner.m_GameObject.m_LiveActive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner, m_MethodName = methodName };
			co.m_Stack.Push(routine);
			owner.m_Coroutines.Add(co);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.m_Stopped = true;
			co.m_Owner.m_Coroutines.Remove(co);
			s_Coroutines.Remove(co);
		}

		// Runs the coroutine up to its next yield that has to wait, or to its end. A nested IEnumerator
		// runs as part of it; a finished Coroutine or done AsyncOperation does not wait.
		private static void Step(Coroutine co)
		{
			co.m_Wait = Coroutine.Wait.None;
			while (!co.m_Stopped)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					StopCoroutine(co);
					return;
				}
				if (co.m_Stopped)
					return;
				if (!moved)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count > 0)
						continue;
					co.m_Done = true;
					StopCoroutine(co);
					foreach (Coroutine waiter in co.m_Waiters.ToArray())
						if (!waiter.m_Stopped && waiter.m_Wait == Coroutine.Wait.Coroutine && waiter.m_WaitOn == co)
							Step(waiter);
					return;
				}
				object current = top.Current;
				co.m_WaitFrame = Time.frameCount;
				co.m_WaitPhase = s_Phase;
				co.m_WaitOn = current;
				if (current is IEnumerator nested)
					co.m_Stack.Push(nested);
				else if (current is Coroutine other)
				{
					if (other.m_Done)
						continue;
					other.m_Waiters.Add(co);
					co.m_Wait = Coroutine.Wait.Coroutine;
					return;
				}
				else if (current is AsyncOperation op)
				{
					if (op.isDone)
						continue;
					co.m_Wait = Coroutine.Wait.Async;
					return;
				}
				else if (current is WaitForSeconds wait)
				{
					co.m_Wait = Coroutine.Wait.Time;
					co.m_WaitUntil = Time.s_Time + wait.m_Seconds;
					return;
				}
				else
				{
					co.m_Wait = current is WaitForEndOfFrame ? Coroutine.Wait.EndOfFrame : Coroutine.Wait.Frame;
					return;
				}
			}
		}

		// Resumes, once each, the coroutines whose wait is over: the end-of-frame ones, or the others.
		// One that yields during this pass waits for the next.
		private static void ResumeCoroutines(bool endOfFrame)
		{
			s_Phase++;
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				bool ready;
				switch (co.m_Stopped ? Coroutine.Wait.None : co.m_Wait)
				{
					case Coroutine.Wait.EndOfFrame:
						ready = endOfFrame && co.m_WaitPhase < s_Phase;
						break;
					case Coroutine.Wait.Frame:
						ready = !endOfFrame && co.m_WaitFrame < Time.frameCount;
						break;
					case Coroutine.Wait.Time:
						ready = !endOfFrame && co.m_WaitFrame < Time.frameCount && Time.s_Time + Epsilon >= co.m_WaitUntil;
						break;
					case Coroutine.Wait.Async:
						ready = !endOfFrame && ((AsyncOperation)co.m_WaitOn).isDone;
						break;
					default:
						ready = false;
						break;
				}
				if (ready)
					Step(co);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay) =>
			s_Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Time = Time.s_Time + delay });

		internal static void CancelInvoke(MonoBehaviour owner, string method) =>
			s_Invokes.RemoveAll(e => e.Owner == owner && (method == null || e.Method == method));

		internal static bool IsInvoking(MonoBehaviour owner, string method) => s_Invokes.Exists(e => e.Owner == owner && e.Method == method);

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e) || Time.s_Time + Epsilon < e.Time && !e.Owner.m_Destroyed)
					continue;
				s_Invokes.Remove(e);
				if (e.Owner.m_Destroyed)
					continue;
				MethodInfo m = FindMethod(e.Owner.GetType(), e.Method, null);
				if (m == null || m.GetParameters().Length != 0)
					Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Method + " couldn't be called.");
				else
					Call(m, e.Owner, null);
			}
		}
	}
}
