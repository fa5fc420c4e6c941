// Stands in for Unity's legacy Animation: every clip name is known; a clip plays for its length
// (AnimationClip.length, default 0.5 s) on the scaled frame clock, then stops unless it loops.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }

	public class AnimationClip : Object
	{
		public float length = 0.5f;
	}

	public class AnimationState
	{
		internal Animation owner;
		internal float start;

		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public bool enabled { get; set; }
		public float speed { get; set; } = 1f;
		public float weight { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }

		public float time
		{
			get { return (Time.time - start) * speed; }
			set { start = Time.time - value / (speed == 0f ? 1f : speed); }
		}

		internal bool Playing
		{
			get
			{
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode;
				return enabled && (w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever || speed == 0f || time < length);
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly List<string> queue = new List<string>();

		public AnimationClip clip;
		public WrapMode wrapMode;

		public AnimationState this[string name] { get { return State(name); } }

		AnimationState State(string name)
		{
			if (name == null)
				name = clip != null ? clip.name : "default";
			AnimationState s;
			if (!states.TryGetValue(name, out s))
			{
				AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
				s = new AnimationState { owner = this, clip = c, name = name };
				states[name] = s;
			}
			return s;
		}

		void Advance()
		{
			while (queue.Count > 0 && !AnyPlaying)
			{
				string next = queue[0];
				queue.RemoveAt(0);
				Play(next);
			}
		}

		bool AnyPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
					if (s.Playing)
						return true;
				return false;
			}
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				return AnyPlaying;
			}
		}

		public bool IsPlaying(string name)
		{
			Advance();
			AnimationState s;
			return states.TryGetValue(name, out s) && s.Playing;
		}

		public bool Play() { return Play(null); }

		public bool Play(string name)
		{
			foreach (AnimationState o in states.Values)
				o.enabled = false;
			AnimationState s = State(name);
			s.enabled = true;
			s.time = 0f;
			return true;
		}

		/// <summary>
		/// Unlike Unity, which plays a queued clip through a duplicate state, this returns the
		/// clip's own state, and a queued clip starts only when isPlaying, IsPlaying, PlayQueued or
		/// enumeration next runs Advance, not on its own each frame.
		/// </summary>
		public AnimationState PlayQueued(string name, QueueMode queueMode = QueueMode.CompleteOthers)
		{
			Advance();
			if (queueMode == QueueMode.PlayNow || !AnyPlaying)
				Play(name);
			else
				queue.Add(name);
			return State(name);
		}

		/// <summary>
		/// fadeLength is ignored: the clip switches at once with no blend, unlike Unity's
		/// crossfade.
		/// </summary>
		public AnimationState CrossFadeQueued(string name, float fadeLength = 0.3f, QueueMode queueMode = QueueMode.CompleteOthers)
		{
			return PlayQueued(name, queueMode);
		}

		public void Stop()
		{
			queue.Clear();
			foreach (AnimationState s in states.Values)
				s.enabled = false;
		}

		public void Stop(string name) { State(name).enabled = false; }
		public AnimationClip GetClip(string name) { return State(name).clip; }

		public IEnumerator GetEnumerator()
		{
			Advance();
			return new List<AnimationState>(states.Values).GetEnumerator();
		}
	}
}
