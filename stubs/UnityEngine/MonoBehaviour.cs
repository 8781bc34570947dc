// Stand-in for the engine's MonoBehaviour and ScriptableObject: scripts with messages, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal List<Coroutine> m_Coroutines = new List<Coroutine>();

		/// <summary>Runs the routine up to its first yield now, then on from the frame loop, while the object is active.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

		/// <summary>Starts the named method (public or private) as a coroutine; only these can be stopped by name.</summary>
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null);
			return Engine.StartCoroutine(this, routine, methodName);
		}

		/// <summary>Stops the coroutines started by StartCoroutine(methodName); those started from an IEnumerator go on.</summary>
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
				if (c.m_MethodName == methodName)
					Engine.StopCoroutine(c);
		}

		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(routine);

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_Coroutines.ToArray())
				Engine.StopCoroutine(c);
		}

		/// <summary>Calls the named method (public or private) after time seconds of game time, unless the script is destroyed.</summary>
		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);
		public void CancelInvoke() => Engine.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
		public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
	}

	/// <summary>A data object outside the scenes; it gets no messages here.</summary>
	public class ScriptableObject : Object { }
}
