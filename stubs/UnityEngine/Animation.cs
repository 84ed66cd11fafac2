// Stand-in for the Unity engine: legacy Animation; it keeps its clips and which of them play (nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Animation : Behaviour
	{
		readonly List<AnimationState> m_States = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public AnimationCullingType cullingType { get; set; }

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in m_States)
					if (s.name == name) return s;
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States)
					if (s.enabled) return true;
				return false;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			m_States.Add(new AnimationState(clip, newName));
		}
		internal void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }

		public bool Play() { return clip != null ? Play(clip.name) : false; }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState st = this[animation];
			if (st == null) return false;
			foreach (AnimationState s in m_States)
				if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) s.enabled = false;
			st.time = 0f;
			st.enabled = true;
			st.weight = 1f;
			return true;
		}
		public bool IsPlaying(string name)
		{
			AnimationState st = this[name];
			return st != null && st.enabled;
		}
		public void Stop(string name)
		{
			AnimationState st = this[name];
			if (st != null) st.enabled = false;
		}
		public AnimationClip GetClip(string name)
		{
			AnimationState st = this[name];
			return st != null ? st.clip : null;
		}

		/// <summary>Plays the animation after the others end (CompleteOthers) or now (PlayNow), on a copy of its state.</summary>
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode)
		{
			AnimationState st = this[animation];
			if (st == null) return null;
			AnimationState copy = new AnimationState(st.clip, st.name + " - Queued Clone");
			copy.layer = st.layer;
			copy.wrapMode = st.wrapMode;
			copy.speed = st.speed;
			m_States.Add(copy);
			// With CompleteOthers while another state is enabled, the copy stays disabled, and
			// nothing in this stub enables it later. Unity starts it once the others finish.
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				foreach (AnimationState s in m_States)
					if (s != copy && (mode == PlayMode.StopAll || s.layer == copy.layer)) s.enabled = false;
				copy.enabled = true;
				copy.weight = 1f;
			}
			return copy;
		}
		/// <summary>
		/// fadeLength is ignored and the switch happens at once through Play, whereas Unity fades
		/// the animation in, and the others out, over fadeLength seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }
	}

	public sealed class AnimationState
	{
		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
		}

		public AnimationClip clip { get; private set; }
		public string name { get; set; }
		public bool enabled { get; set; }
		public float weight { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public int layer { get; set; }
		public WrapMode wrapMode { get; set; }
		public AnimationBlendMode blendMode { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		readonly List<Transform> m_Mixing = new List<Transform>();
		/// <summary>Limits the state to this bone (and, when recursive, its children).</summary>
		public void AddMixingTransform(Transform mix, bool recursive)
		{
			m_Mixing.Add(mix);
			if (recursive)
				foreach (Transform c in mix) AddMixingTransform(c, true);
		}
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public sealed class AnimationClip : Object
	{
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }
	}

	public enum WrapMode
	{
		Default = 0,
		Loop = 2
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2
	}

	public enum AnimationBlendMode
	{
		Blend = 0
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0
	}
}
