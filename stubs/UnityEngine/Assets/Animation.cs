// Stand-in for the Unity engine (UnityEngine): Animation, AnimationState, AnimationClip, AnimationEvent, ParticleSystem, ParticleEmitter -
// holders; a clip's "localPosition.y" curves are the only thing played.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		readonly List<AnimationEvent> events = new List<AnimationEvent>();
		readonly List<(string path, AnimationCurve curve)> curves = new List<(string, AnimationCurve)>();
		public float length { get; set; } = 1f;
		// Events are kept, not fired.
		public void AddEvent(AnimationEvent evt) { events.Add(evt); }

		// Only a Transform's "localPosition.y" is played; the clip lasts until the last key of its curves.
		public void SetCurve(string relativePath, System.Type type, string propertyName, AnimationCurve curve)
		{
			if (type != typeof(Transform) || propertyName != "localPosition.y") { Debug.LogWarning("AnimationClip: only Transform localPosition.y is played"); return; }
			if (curves.Count == 0) length = 0f;
			curves.Add((relativePath, curve));
			length = Mathf.Max(length, curve.endTime);
		}

		internal void sample(Transform root, float t)
		{
			foreach (var c in curves)
			{
				Transform target = c.path == "" ? root : root.FindChild(c.path);
				if (target != null) target.localPosition = new Vector3(target.localPosition.x, c.curve.Evaluate(t), target.localPosition.z);
			}
		}
	}

	public class AnimationEvent
	{
		public string functionName = "";
		public string stringParameter = "";
		public float time;
	}

	public class AnimationState
	{
		internal bool playing;
		internal bool posing;	// its curves are sampled until the clip's end, even when `running` has already turned off
		internal float startedAt;

		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1f;
		public float length { get { return clip != null ? clip.length : 0f; } }

		// Plays until stopped or until its clip has run through once at its speed (game time).
		internal bool running
		{
			get
			{
				if (playing && (Time.time - startedAt) * Mathf.Abs(speed) >= length) playing = false;
				return playing;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> list = new List<AnimationState>();
		int owner;	// instance id the list belongs to: a copy made by Instantiate gets its own states on first use

		List<AnimationState> states
		{
			get
			{
				if (owner != GetInstanceID())
				{
					List<AnimationState> mine = new List<AnimationState>();
					foreach (AnimationState s in list) mine.Add(new AnimationState { name = s.name, clip = s.clip, speed = s.speed });
					list = mine;
					owner = GetInstanceID();
				}
				return list;
			}
		}

		// The default clip, played by Play().
		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get { foreach (AnimationState s in states) if (s.name == name) return s; return null; }
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		public void AddClip(AnimationClip c, string name)
		{
			AnimationState s = this[name];
			if (s == null) { s = new AnimationState { name = name }; states.Add(s); }
			s.clip = c;
			if (clip == null) clip = c;
		}

		public bool isPlaying { get { foreach (AnimationState s in states) if (s.running) return true; return false; } }

		public bool Play()
		{
			if (clip == null) return false;
			if (this[clip.name] == null) AddClip(clip, clip.name);
			return Play(clip.name);
		}

		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null) { Debug.LogWarning("Animation: no state named " + name); return false; }
			foreach (AnimationState o in states) o.playing = o.posing = false;
			s.playing = s.posing = true;
			s.startedAt = Time.time;
			return true;
		}

		// Samples the curves of the states that play, as the engine does each frame after Update.
		void LateUpdate()
		{
			foreach (AnimationState s in states)
			{
				if (!s.posing || s.clip == null) continue;
				float t = (Time.time - s.startedAt) * Mathf.Abs(s.speed);
				s.clip.sample(transform, Mathf.Min(t, s.length));
				s.posing = t < s.length;
			}
		}

		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Blend(string name, float targetWeight, float fadeLength) { AnimationState s = this[name]; if (s != null && !s.running) { s.playing = s.posing = true; s.startedAt = Time.time; } }

		// Queued plays start at once here.
		public AnimationState CrossFadeQueued(string name, float fadeLength) { Play(name); return this[name]; }

		public void Stop() { foreach (AnimationState s in states) s.playing = s.posing = false; }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool playOnAwake { get; set; } = true;
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float startSize { get; set; } = 1f;
		public int emitted { get; private set; }	// particles asked for with Emit

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Emit(int count) { emitted += count; }
	}

	public class ParticleEmitter : Component
	{
		public float minEmission { get; set; }
		public float maxEmission { get; set; }
	}
}
