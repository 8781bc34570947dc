// Stand-in for the engine's AudioSource: plays a clip for its length (nothing is heard).
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		[NonSerialized] private float m_Time;

		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;

		/// <summary>Plays the clip each time the component is enabled on an active scene object.</summary>
		public bool playOnAwake { get; set; } = true;

		/// <summary>True from Play until the clip's length has passed (a looping clip goes on) or Stop.</summary>
		[field: NonSerialized] public bool isPlaying { get; private set; }

		/// <summary>The clip last given to PlayOneShot (one-shots leave isPlaying alone).</summary>
		[field: NonSerialized] internal AudioClip lastOneShot { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			m_Time = 0f;
		}

		public void Stop()
		{
			isPlaying = false;
			m_Time = 0f;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => lastOneShot = clip ?? lastOneShot;

		internal override void EngineEnable()
		{
			if (playOnAwake)
				Play();
		}

		internal override bool Ticks => true;

		// Sound runs in real time, whatever the time scale.
		internal override void Tick()
		{
			if (!isPlaying || clip == null || (m_Time += Time.unscaledDeltaTime) < clip.length)
				return;
			if (loop && clip.length > 0f)
				m_Time %= clip.length;
			else
				Stop();
		}
	}
}
