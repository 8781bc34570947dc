// Stand-in for the engine's ParticleSystem: play / pause / stop state (no particles are made or drawn).
using System;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		private enum State { Stopped, Playing, Paused }

		[NonSerialized] private State m_State;

		/// <summary>Starts playing each time its object becomes active in a scene.</summary>
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying => m_State == State.Playing;
		public bool isPaused => m_State == State.Paused;

		/// <summary>Plays (resuming after Pause); with withChildren the particle systems below it too.</summary>
		public void Play(bool withChildren = true) => Set(State.Playing, withChildren);
		public void Pause(bool withChildren = true) => Set(State.Paused, withChildren);
		public void Stop(bool withChildren = true) => Set(State.Stopped, withChildren);

		private void Set(State state, bool withChildren)
		{
			foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this })
				ps.m_State = state;
		}

		internal override void EngineEnable()
		{
			if (playOnAwake)
				Play(false);
		}
	}
}
