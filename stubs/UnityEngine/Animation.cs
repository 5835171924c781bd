// Stand-in for the Unity engine: Animation with named clips, states and events. There are no
// curves: a clip only has a length and events, so playing it moves nothing.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
		public Object objectReferenceParameter;
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode = WrapMode.Default;
		internal readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

		public AnimationClip() { }
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
		public void AddEvent(AnimationEvent e) { m_Events.Add(e); m_Events.Sort((a, b) => a.time.CompareTo(b.time)); }
	}

	public class AnimationState
	{
		internal Animation m_Owner;
		internal bool m_bFresh;
		public AnimationClip clip { get; internal set; }
		public string name { get; internal set; }
		public float speed = 1;
		public float time;
		public float weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode = WrapMode.Default;
		public float length { get { return clip.length; } }
		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}
		internal WrapMode Wrap { get { return wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_Owner.wrapMode; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode = WrapMode.Default;
		internal List<AnimationState> m_States = new List<AnimationState>();
		bool m_bAuto_Played;

		internal override void Copy_Into(Component copy, Dictionary<Object, Object> map)
		{
			Animation a = (Animation)copy;
			a.clip = clip;
			a.playAutomatically = playAutomatically;
			a.wrapMode = wrapMode;
			a.enabled = enabled;
			foreach (AnimationState s in m_States)
			{
				a.AddClip(s.clip, s.name);
				AnimationState c = a[s.name];
				c.speed = s.speed;
				c.wrapMode = s.wrapMode;
				c.layer = s.layer;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			AnimationState s = new AnimationState();
			s.m_Owner = this;
			s.clip = clip;
			s.name = newName;
			m_States.Add(s);
		}
		public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }

		public AnimationState this[string name]
		{
			get { return m_States.Find(s => s.name == name); }
		}
		public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

		public bool isPlaying { get { return m_States.Exists(s => s.enabled); } }
		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>Stops the others; a clip that is already playing goes on without rewinding.</summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			m_bAuto_Played = true;
			foreach (AnimationState s in m_States)
			{
				if (s != state && (mode == PlayMode.StopAll || s.layer == state.layer)) Stop_State(s);
			}
			if (!state.enabled)
			{
				state.enabled = true;
				state.m_bFresh = true;
			}
			state.weight = 1;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// The fade length is ignored: the clip plays at once at full weight, unlike Unity, which
		/// blends over fadeLength.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		/// <summary>
		/// Returns the existing state and queues its name, unlike Unity, which returns a new queued
		/// copy of the state.
		/// </summary>
		public AnimationState PlayQueued(string animation)
		{
			if (!isPlaying) Play(animation);
			else m_Queued.Add(animation);
			return this[animation];
		}
		readonly List<string> m_Queued = new List<string>();

		public void Stop() { foreach (AnimationState s in m_States) Stop_State(s); m_Queued.Clear(); }
		static void Stop_State(AnimationState s) { s.enabled = false; s.time = 0; s.weight = 0; }
		/// <summary>
		/// Does nothing in this stub, unlike Unity, where Sample applies the current animation
		/// state to the object.
		/// </summary>
		public void Sample() { }

		internal override void Tick(float dt)
		{
			if (!enabled) return;
			if (!m_bAuto_Played)
			{
				m_bAuto_Played = true;
				if (playAutomatically && clip != null && this[clip.name] != null) Play(clip.name);
			}
			foreach (AnimationState s in m_States.ToArray())
			{
				if (!s.enabled || m_bDestroyed) continue;
				Advance(s, dt * s.speed);
			}
			if (!isPlaying && m_Queued.Count > 0)
			{
				string next = m_Queued[0];
				m_Queued.RemoveAt(0);
				Play(next);
			}
		}

		/// <summary>Moves the state's time; events fire as their time is passed; a clip that is not looped stops at its end.</summary>
		void Advance(AnimationState s, float delta)
		{
			float length = s.length;
			float from = s.time, to = from + delta;
			bool fresh = s.m_bFresh;
			s.m_bFresh = false;
			WrapMode wrap = s.Wrap;
			// Only a forward Loop wraps; PingPong plays as a clamped clip and a reversed Loop
			// stops at 0, unlike Unity, which bounces or wraps them.
			if (wrap == WrapMode.Loop && length > 0 && delta > 0)
			{
				while (to >= length)
				{
					Fire(s, from, length, fresh);
					fresh = true;
					from = 0;
					to -= length;
				}
				Fire(s, from, to, fresh);
				s.time = to;
				return;
			}
			if (delta >= 0)
			{
				bool ended = to >= length && wrap != WrapMode.ClampForever;
				Fire(s, from, ended ? length : to, fresh);
				s.time = ended ? length : Mathf.Min(to, length);
				if (ended && s.enabled && s.time >= length) Stop_State(s);
			}
			else
			{
				bool ended = to <= 0;
				Fire(s, ended ? 0 : to, from, fresh);
				s.time = ended ? 0 : to;
				if (ended && s.enabled) Stop_State(s);
			}
		}

		void Fire(AnimationState s, float from, float to, bool include_from)
		{
			foreach (AnimationEvent e in s.clip.m_Events.ToArray())
			{
				bool passed = (include_from ? e.time >= from : e.time > from) && e.time <= to;
				if (!passed || m_bDestroyed || !s.enabled) continue;
				// Only one argument is sent, chosen in order: object, string, non-zero float, then
				// int. A float parameter of 0 therefore arrives as the int, unlike Unity, where
				// the receiver's signature decides what it gets.
				object arg = e.objectReferenceParameter != null ? (object)e.objectReferenceParameter : e.stringParameter != null ? (object)e.stringParameter : e.floatParameter != 0 ? (object)e.floatParameter : e.intParameter;
				gameObject.Send_Event(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
