// Stand-in for the engine's yield instructions: YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	/// <summary>Resumes the coroutine once that much game (scaled) time has passed.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds) => m_Seconds = seconds;
	}

	/// <summary>Resumes the coroutine at the end of the frame, after LateUpdate.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>A running coroutine: a stack of routines (nested IEnumerators) owned by one MonoBehaviour.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { None, Frame, Time, EndOfFrame, Coroutine, Async }

		internal MonoBehaviour m_Owner;
		internal string m_MethodName;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal readonly List<Coroutine> m_Waiters = new List<Coroutine>();
		internal bool m_Done;
		internal bool m_Stopped;
		internal Wait m_Wait;
		internal int m_WaitFrame;
		internal int m_WaitPhase;
		internal double m_WaitUntil;
		internal object m_WaitOn;

		internal Coroutine() { }
	}

	/// <summary>An operation that completes later (a scene loaded asynchronously); a coroutine can yield it.</summary>
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;

		public bool isDone => m_Done;
		public float progress => m_Done ? 1f : 0f;
	}
}
