// Stand-in for the bone animation kit's BoneAnimation: named clips played, cross-faded and queued by layer, bones as child transforms, texture swaps recorded, user triggers fired as a clip passes them.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour
	{
		public const float DefaultFadeLength = 0.3f;

		// By name, so that a clone's queue names the clone's own states.
		struct QueuedClip
		{
			public string name;
			public float fadeLength;
		}

		List<BoneAnimationState> mStates = new List<BoneAnimationState>();
		List<QueuedClip> mQueue = new List<QueuedClip>();
		// bone name -> original texture -> { new atlas, new texture }
		Dictionary<string, Dictionary<string, string[]>> mSwaps = new Dictionary<string, Dictionary<string, string[]>>();
		UserTriggerDelegate mUserTrigger;

		public Transform mLocalTransform
		{
			get { return transform; }
		}

		// The state of the clip of that name, or null.
		public BoneAnimationState this[string name]
		{
			get { return mStates.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return mStates.Exists(s => s.enabled); }
		}

		// Host-facing: adds a clip of that length (or changes the one of that name) and returns its state.
		public BoneAnimationState AddClip(string name, float length, bool loop = false)
		{
			BoneAnimationState state = this[name];
			if (state == null)
			{
				state = new BoneAnimationState(name, length, loop);
				mStates.Add(state);
			}
			state.length = length;
			state.loop = loop;
			return state;
		}

		// Host-facing: the clip reports boneName to the registered delegates when its time passes time (seconds).
		public void AddUserTrigger(string clipName, float time, string boneName)
		{
			BoneAnimationState state = Get(clipName, "add a user trigger to");
			if (state != null) state.AddTrigger(time, boneName);
		}

		public void RegisterUserTriggerDelegate(UserTriggerDelegate d)
		{
			mUserTrigger += d;
		}

		public bool IsPlaying(string name)
		{
			BoneAnimationState state = this[name];
			return state != null && state.enabled;
		}

		// Starts the clip at full weight and stops the others of its layer; a playing clip goes on
		// from where it is.
		public void Play(string name)
		{
			BoneAnimationState state = Get(name, "play");
			if (state == null) return;
			ClearQueue(state.layer);
			StartState(state, 0f);
		}

		public void CrossFade(string name)
		{
			CrossFade(name, DefaultFadeLength);
		}

		// Fades the clip in and the others of its layer out over fadeLength seconds.
		public void CrossFade(string name, float fadeLength)
		{
			BoneAnimationState state = Get(name, "cross-fade to");
			if (state == null) return;
			ClearQueue(state.layer);
			StartState(state, fadeLength);
		}

		// Plays the clip once the clips of its layer have ended (at once if none plays).
		public void PlayQueued(string name)
		{
			Enqueue(name, 0f);
		}

		public void CrossFadeQueued(string name)
		{
			CrossFadeQueued(name, DefaultFadeLength);
		}

		public void CrossFadeQueued(string name, float fadeLength)
		{
			Enqueue(name, fadeLength);
		}

		public void Stop()
		{
			mQueue.Clear();
			foreach (BoneAnimationState s in mStates) s.End();
		}

		public void Stop(string name)
		{
			BoneAnimationState state = this[name];
			if (state != null) state.End();
		}

		// The nearest descendant transform of that name, or null.
		public Transform GetBoneTransform(string boneName)
		{
			Queue<Transform> open = new Queue<Transform>();
			open.Enqueue(transform);
			while (open.Count > 0)
			{
				Transform t = open.Dequeue();
				for (int i = 0; i < t.childCount; i++)
				{
					Transform child = t.GetChild(i);
					if (child.name == boneName) return child;
					open.Enqueue(child);
				}
			}
			return null;
		}

		// Shows newTexture of newAtlas on the bone wherever it showed originalTexture of originalAtlas.
		public void SwapBoneTexture(string boneName, string originalAtlas, string originalTexture, string newAtlas, string newTexture)
		{
			Dictionary<string, string[]> swaps;
			if (!mSwaps.TryGetValue(boneName, out swaps))
			{
				swaps = new Dictionary<string, string[]>();
				mSwaps[boneName] = swaps;
			}
			swaps[originalTexture] = new string[] { newAtlas, newTexture };
		}

		// The texture the bone shows in place of originalTexture, or null when it was not swapped.
		public string GetSwappedTexture(string boneName, string originalTexture)
		{
			string[] swap = GetSwap(boneName, originalTexture);
			return swap == null ? null : swap[1];
		}

		public string GetSwappedAtlas(string boneName, string originalTexture)
		{
			string[] swap = GetSwap(boneName, originalTexture);
			return swap == null ? null : swap[0];
		}

		void Update()
		{
			float dt = Time.deltaTime;
			foreach (BoneAnimationState s in mStates.ToArray())
			{
				if (!s.enabled) continue;
				if (s.weight != s.fadeTarget)
				{
					s.weight = Mathf.MoveTowards(s.weight, s.fadeTarget, s.fadeSpeed * dt);
					if (s.fadeTarget <= 0f && s.weight <= 0f)
					{
						s.End();
						continue;
					}
				}
				if (s.Advance(dt, this)) s.End();
			}
			// Each idle layer starts its next queued clip.
			for (int i = 0; i < mQueue.Count; i++)
			{
				QueuedClip q = mQueue[i];
				BoneAnimationState state = this[q.name];
				if (state != null && LayerBusy(state.layer)) continue;
				mQueue.RemoveAt(i);
				if (state != null) StartState(state, q.fadeLength);
				i = -1;
			}
		}

		internal void RaiseUserTrigger(BoneAnimationState state, string boneName, float time)
		{
			if (mUserTrigger == null) return;
			mUserTrigger(new UserTriggerEvent
			{
				animationName = state.name,
				boneName = boneName,
				time = time,
				normalizedTime = state.length > 0f ? time / state.length : 0f,
			});
		}

		void StartState(BoneAnimationState state, float fadeLength)
		{
			bool fade = fadeLength > 0f;
			foreach (BoneAnimationState other in mStates)
			{
				if (other == state || other.layer != state.layer || !other.enabled) continue;
				if (fade)
				{
					other.fadeTarget = 0f;
					other.fadeSpeed = 1f / fadeLength;
				}
				else other.End();
			}
			if (!state.enabled) state.Begin(fade ? 0f : 1f);
			state.fadeTarget = 1f;
			if (fade) state.fadeSpeed = 1f / fadeLength;
			else state.weight = 1f;
		}

		void Enqueue(string name, float fadeLength)
		{
			BoneAnimationState state = Get(name, "queue");
			if (state == null) return;
			if (LayerBusy(state.layer)) mQueue.Add(new QueuedClip { name = name, fadeLength = fadeLength });
			else StartState(state, fadeLength);
		}

		void ClearQueue(int layer)
		{
			mQueue.RemoveAll(q => this[q.name] == null || this[q.name].layer == layer);
		}

		bool LayerBusy(int layer)
		{
			return mStates.Exists(s => s.enabled && s.layer == layer);
		}

		BoneAnimationState Get(string name, string action)
		{
			BoneAnimationState state = this[name];
			if (state == null) Debug.LogError("BoneAnimation " + gameObject.name + ": cannot " + action + " clip '" + name + "': there is no clip of that name");
			return state;
		}

		string[] GetSwap(string boneName, string originalTexture)
		{
			Dictionary<string, string[]> swaps;
			string[] swap;
			if (mSwaps.TryGetValue(boneName, out swaps) && swaps.TryGetValue(originalTexture, out swap)) return swap;
			return null;
		}
	}
}
