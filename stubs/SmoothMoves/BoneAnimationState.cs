// Stand-in for the bone animation kit's per-clip animation state: a named clip's layer, speed, time, weight and user triggers.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	// Serializable, so that a cloned BoneAnimation gets its own copies of its states.
	[System.Serializable]
	public class BoneAnimationState
	{
		struct Trigger
		{
			public float time;
			public string boneName;
		}

		List<Trigger> mTriggers = new List<Trigger>();
		float mTime;
		// The next advance also fires triggers sitting exactly at the current time (set on a start).
		bool mFromStart;

		public string name { get; private set; }
		public float length;
		// A looping clip starts over at its end; any other one stops there.
		public bool loop;
		public int layer;
		public float speed = 1f;
		public bool enabled;
		public float weight;

		// Cross-fade: the weight moves toward fadeTarget by fadeSpeed a second.
		internal float fadeTarget;
		internal float fadeSpeed;

		public BoneAnimationState(string name, float length, bool loop)
		{
			this.name = name;
			this.length = length;
			this.loop = loop;
		}

		// Setting the time jumps there without firing the triggers in between.
		public float time
		{
			get { return mTime; }
			set
			{
				mTime = value;
				mFromStart = false;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? mTime / length : 0f; }
			set { time = value * length; }
		}

		internal void AddTrigger(float time, string boneName)
		{
			int i = 0;
			while (i < mTriggers.Count && mTriggers[i].time <= time) i++;
			mTriggers.Insert(i, new Trigger { time = time, boneName = boneName });
		}

		internal void Begin(float startWeight)
		{
			enabled = true;
			mTime = 0f;
			mFromStart = true;
			weight = startWeight;
			fadeTarget = 1f;
		}

		internal void End()
		{
			enabled = false;
			mTime = 0f;
			mFromStart = false;
			weight = 0f;
		}

		// Moves the time on by dt * speed, firing the triggers passed; true when a non-looping clip reached its end.
		internal bool Advance(float dt, BoneAnimation owner)
		{
			float from = mTime;
			float to = from + dt * speed;
			bool inclusive = mFromStart;
			mFromStart = false;
			if (to < from)
			{
				// Played backwards: no triggers, and the clip holds at its start.
				mTime = Mathf.Max(0f, to);
				return false;
			}
			if (length <= 0f)
			{
				Fire(from, 0f, inclusive, owner);
				return !loop;
			}
			if (!loop)
			{
				mTime = Mathf.Min(to, length);
				Fire(from, mTime, inclusive, owner);
				return to >= length;
			}
			while (to >= length)
			{
				Fire(from, length, inclusive, owner);
				to -= length;
				from = 0f;
				inclusive = true;
			}
			mTime = to;
			Fire(from, to, inclusive, owner);
			return false;
		}

		void Fire(float from, float to, bool inclusive, BoneAnimation owner)
		{
			foreach (Trigger t in mTriggers.ToArray())
			{
				if ((inclusive ? t.time >= from : t.time > from) && t.time <= to)
					owner.RaiseUserTrigger(this, t.boneName, t.time);
			}
		}
	}
}
