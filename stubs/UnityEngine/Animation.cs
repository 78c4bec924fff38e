// Plain stand-in for Unity's Animation: art is not shipped, so every clip asked for is a blank clip of
// 1 s that plays for its length at its speed (WrapMode.Loop keeps it playing).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class AnimationClip : Object {
		public float length = 1;
		public WrapMode wrapMode;
	}

	public class AnimationState {
		public string name;
		public float speed = 1, time, weight = 1;
		public bool enabled;
		public WrapMode wrapMode;
		public AnimationClip clip;
		public float length { get { return clip.length; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum QueueMode { CompleteOthers, PlayNow }

	public class Animation : Behaviour, IEnumerable {
		[System.NonSerialized] readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		readonly List<string> queue = new List<string>();
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public AnimationClip clip;

		public AnimationState this[string name] {
			get {
				AnimationState s;
				if (!states.TryGetValue(name, out s)) {
					// Any name makes a state here, unlike Unity, whose indexer gives null for an
					// unknown name.
					s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
					states[name] = s;
				}
				return s;
			}
		}
		public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }
		public int GetClipCount() { return states.Count; }
		public AnimationClip GetClip(string name) { return this[name].clip; }
		public void AddClip(AnimationClip c, string name) { this[name].clip = c; }

		public bool Play() { return Play(clip != null ? clip.name : "Default"); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		/// <summary>
		/// Every state is stopped whatever the mode, unlike Unity, where StopSameLayer stops only
		/// states on the same layer.
		/// </summary>
		public bool Play(string name, PlayMode mode) {
			foreach (AnimationState o in states.Values) o.enabled = false;
			AnimationState s = this[name];
			s.enabled = true; s.time = 0;
			return true;
		}
		/// <summary>
		/// The fade time is ignored and the clip starts at once, unlike Unity, which blends over
		/// the fade.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fade) { Play(name); }
		public void CrossFade(string name, float fade, PlayMode mode) { Play(name); }
		public AnimationState PlayQueued(string name) { return PlayQueued(name, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string name, QueueMode mode) {
			if (mode == QueueMode.PlayNow || !isPlaying) Play(name); else queue.Add(name);
			return this[name];
		}
		public AnimationState CrossFadeQueued(string name) { return PlayQueued(name); }
		public void Stop() { foreach (AnimationState s in states.Values) s.enabled = false; queue.Clear(); }
		public void Stop(string name) { this[name].enabled = false; }
		public void Sample() { }
		public bool IsPlaying(string name) { AnimationState s; return states.TryGetValue(name, out s) && s.enabled; }
		public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.enabled) return true; return false; } }

		internal override void Tick() {
			if (!enabled) return;
			foreach (AnimationState s in new List<AnimationState>(states.Values)) {
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : wrapMode;
				if (w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever && s.time >= s.length) s.enabled = false;
			}
			if (!isPlaying && queue.Count > 0) { string next = queue[0]; queue.RemoveAt(0); Play(next); }
		}
	}
}
