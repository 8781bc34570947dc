// Stand-in for the engine's legacy Animation, AnimationState, AnimationClip and their enums: named clips whose states play, fade and queue by time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }

	public class AnimationClip : Object
	{
		/// <summary>Host-facing: a clip of that name lasting length seconds (it animates nothing).</summary>
		public AnimationClip(string name = "", float length = 0f)
		{
			m_Name = name;
			this.length = length;
		}

		public float length { get; }
		public WrapMode wrapMode { get; set; }
	}

	/// <summary>The playback of one clip in an Animation: its time, speed, layer, weight and wrap mode.</summary>
	[Serializable]
	public sealed class AnimationState
	{
		internal float m_FadeTarget;
		internal float m_FadeSpeed;

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float length => clip != null ? clip.length : 0f;
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }

		/// <summary>Whether it plays (its time advances).</summary>
		public bool enabled { get; set; }
		public float weight { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public class Animation : Behaviour
	{
		private sealed class Queued
		{
			public AnimationState State;
			public float Fade;
			public bool CrossFade;
		}

		private List<AnimationState> m_States = new List<AnimationState>();
		private AnimationClip m_Clip;
		[NonSerialized] private List<Queued> m_Queue = new List<Queued>();

		/// <summary>Plays the default clip each time the component is enabled on an active scene object.</summary>
		public bool playAutomatically { get; set; } = true;

		/// <summary>The default clip; setting it also adds a state for it when there is none of that name.</summary>
		public AnimationClip clip
		{
			get => m_Clip;
			set
			{
				m_Clip = value;
				if (value != null && this[value.name] == null)
					AddClip(value, value.name);
			}
		}

		/// <summary>The state of that name, or null.</summary>
		public AnimationState this[string name] => m_States.Find(s => s.name == name);

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = this[newName];
			if (state == null)
				m_States.Add(state = new AnimationState { name = newName });
			state.clip = clip;
			state.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
		}

		public bool isPlaying => m_States.Exists(s => s.enabled);
		public bool IsPlaying(string name) => this[name] != null && this[name].enabled;

		/// <summary>Plays the default clip.</summary>
		public bool Play() => m_Clip != null && Play(m_Clip.name);

		/// <summary>
		/// Stops the other states of its layer (every other state with StopAll) and plays this one at full
		/// weight; one already playing goes on from its time, like the engine (Rewind restarts it).
		/// </summary>
		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = Lookup(animation);
			if (state == null)
				return false;
			foreach (AnimationState other in m_States)
				if (other != state && (mode == PlayMode.StopAll || other.layer == state.layer))
					StopState(other);
			Begin(state);
			state.weight = 1f;
			state.m_FadeSpeed = 0f;
			return true;
		}

		/// <summary>Fades the state in, and the other playing states of its layer out (they stop at weight 0), over fadeLength seconds.</summary>
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = Lookup(animation);
			if (state == null)
				return;
			if (!state.enabled)
				state.weight = 0f;
			Begin(state);
			FadeTo(state, 1f, fadeLength);
			foreach (AnimationState other in m_States)
				if (other != state && other.enabled && (mode == PlayMode.StopAll || other.layer == state.layer))
					FadeTo(other, 0f, fadeLength);
		}

		/// <summary>Cross-fades to the state once every state now playing in its layer has ended (at once with PlayNow).</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers) =>
			Enqueue(animation, fadeLength, true, queue);

		/// <summary>Plays the state once every state now playing in its layer has ended (at once with PlayNow).</summary>
		public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers) =>
			Enqueue(animation, 0f, false, queue);

		/// <summary>Stops and rewinds every state and drops the queued ones.</summary>
		public void Stop()
		{
			m_States.ForEach(StopState);
			m_Queue.Clear();
		}

		public void Stop(string name)
		{
			if (this[name] != null)
				StopState(this[name]);
		}

		public void Rewind() => m_States.ForEach(s => s.time = 0f);

		/// <summary>Applies the states at their time: the clips animate nothing here, so there is nothing to do.</summary>
		public void Sample() { }

		private AnimationState Lookup(string name)
		{
			AnimationState state = this[name];
			if (state == null)
				Debug.LogWarning("The animation state " + name + " could not be played because it couldn't be found!");
			return state;
		}

		private static void Begin(AnimationState state)
		{
			if (!state.enabled)
				state.time = 0f;
			state.enabled = true;
		}

		private static void StopState(AnimationState s)
		{
			s.enabled = false;
			s.time = s.weight = s.m_FadeSpeed = 0f;
		}

		private static void FadeTo(AnimationState s, float target, float length)
		{
			s.m_FadeTarget = target;
			s.m_FadeSpeed = length > 0f ? 1f / length : 0f;
			if (length > 0f)
				return;
			s.weight = target;
			if (target <= 0f)
				StopState(s);
		}

		private AnimationState Enqueue(string animation, float fade, bool crossFade, QueueMode queue)
		{
			AnimationState state = Lookup(animation);
			if (state == null)
				return null;
			Queued q = new Queued { State = state, Fade = fade, CrossFade = crossFade };
			if (queue == QueueMode.PlayNow || !LayerBusy(state.layer))
				StartQueued(q);
			else
				m_Queue.Add(q);
			return state;
		}

		private bool LayerBusy(int layer) => m_States.Exists(s => s.enabled && s.layer == layer);

		private void StartQueued(Queued q)
		{
			if (q.CrossFade)
				CrossFade(q.State.name, q.Fade);
			else
				Play(q.State.name);
		}

		internal override void EngineEnable()
		{
			if (playAutomatically && m_Clip != null)
				Play();
		}

		internal override bool Ticks => true;

		// Each frame: the playing states advance by game time and fade; ended ones stop; queued ones start.
		internal override void Tick()
		{
			float dt = Time.deltaTime;
			foreach (AnimationState s in m_States)
			{
				if (!s.enabled)
					continue;
				s.time += dt * s.speed;
				if (s.m_FadeSpeed > 0f)
				{
					s.weight = Mathf.MoveTowards(s.weight, s.m_FadeTarget, s.m_FadeSpeed * dt);
					if (s.weight == s.m_FadeTarget)
						s.m_FadeSpeed = 0f;
					if (s.weight <= 0f && s.m_FadeTarget <= 0f)
					{
						StopState(s);
						continue;
					}
				}
				if (s.wrapMode == WrapMode.ClampForever)
					s.time = Mathf.Clamp(s.time, 0f, s.length);
				else if (s.wrapMode != WrapMode.Loop && s.wrapMode != WrapMode.PingPong && (s.speed >= 0f ? s.time >= s.length : s.time <= 0f))
					StopState(s);
			}
			foreach (Queued q in m_Queue.ToArray())
			{
				if (LayerBusy(q.State.layer))
					continue;
				m_Queue.Remove(q);
				StartQueued(q);
			}
		}
	}
}
