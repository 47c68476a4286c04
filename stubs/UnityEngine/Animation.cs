// Stand-in for Unity's legacy UnityEngine.Animation, AnimationState, AnimationClip, AnimationEvent and WrapMode: clips of curves sampled each frame, events sent as messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; } = "";
		public string stringParameter { get; set; } = "";
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
	}

	/// <summary>Curves on properties of objects under the animated one, and events at given times.</summary>
	public sealed class AnimationClip : Object
	{
		internal sealed class Binding
		{
			public string path, property;
			public Type type;
			public AnimationCurve curve;
		}

		internal List<Binding> bindings = new List<Binding>();
		List<AnimationEvent> eventList = new List<AnimationEvent>();

		public bool legacy { get; set; }
		public WrapMode wrapMode { get; set; }

		/// <summary>Seconds up to the last key of any curve.</summary>
		public float length
		{
			get
			{
				float end = 0f;
				foreach (Binding b in bindings)
				{
					Keyframe[] keys = b.curve.keys;
					if (keys.Length > 0) end = Mathf.Max(end, keys[keys.Length - 1].time);
				}
				return end;
			}
		}

		/// <summary>Animates the property (a field or property name, "name.x" for a part) of the component of that type at path; a null curve removes it.</summary>
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			bindings.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			if (curve != null) bindings.Add(new Binding { path = relativePath ?? "", type = type, property = propertyName, curve = curve });
		}

		public void ClearCurves() { bindings.Clear(); }

		public void AddEvent(AnimationEvent evt)
		{
			eventList.Add(evt);
			eventList.Sort((a, b) => a.time.CompareTo(b.time));
		}

		public AnimationEvent[] events
		{
			get { return eventList.ToArray(); }
			set
			{
				eventList.Clear();
				if (value != null) foreach (AnimationEvent e in value) AddEvent(e);
			}
		}

		internal override Object CloneObject()
		{
			AnimationClip copy = (AnimationClip)base.CloneObject();
			copy.eventList = new List<AnimationEvent>(eventList);
			copy.bindings = new List<Binding>(bindings);
			return copy;
		}
	}

	/// <summary>One clip's playback on an Animation: its time, speed and wrap mode.</summary>
	public sealed class AnimationState
	{
		internal float lastTime;

		internal AnimationState(string name, AnimationClip clip) { this.name = name; this.clip = clip; }

		public string name { get; }
		public AnimationClip clip { get; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }
	}

	/// <summary>Plays clips on its GameObject's hierarchy: after the Updates of each frame the playing states advance, sample their curves and send their events.</summary>
	public sealed class Animation : Behaviour, IEnumerable
	{
		static readonly List<Animation> playing = new List<Animation>();
		readonly List<AnimationState> states = new List<AnimationState>();
		List<AnimationClip> clips = new List<AnimationClip>();
		List<string> clipNames = new List<string>();

		public WrapMode wrapMode { get; set; }

		List<AnimationState> States
		{
			get
			{
				for (int i = states.Count; i < clips.Count; i++) states.Add(new AnimationState(clipNames[i], clips[i]));
				return states;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			clips.Add(clip);
			clipNames.Add(newName);
		}

		void RemoveClip(string clipName)
		{
			int i = clipNames.IndexOf(clipName);
			if (i < 0) return;
			States.RemoveAt(i);
			clips.RemoveAt(i);
			clipNames.RemoveAt(i);
		}

		public AnimationClip GetClip(string name)
		{
			int i = clipNames.IndexOf(name);
			return i < 0 ? null : clips[i];
		}

		public int GetClipCount() { return clips.Count; }

		public AnimationState this[string name]
		{
			get
			{
				int i = clipNames.IndexOf(name);
				return i < 0 ? null : States[i];
			}
		}

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		public bool isPlaying { get { return States.Exists(s => s.enabled); } }

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

		/// <summary>Starts the clip from its beginning (from the next frame on, events at 0 included) and stops the others.</summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null) return false;
			foreach (AnimationState s in States) s.enabled = false;
			state.enabled = true;
			state.time = 0f;
			state.lastTime = -1f;
			if (!playing.Contains(this)) playing.Add(this);
			return true;
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) { s.enabled = false; s.time = 0f; }
		}

		/// <summary>Called by the frame loop after the Updates.</summary>
		internal static void StepAll(float deltaTime)
		{
			foreach (Animation a in playing.ToArray())
			{
				if (a.isDestroyed || !a.isPlaying) { playing.Remove(a); continue; }
				if (!a.enabled || !a.gameObject.activeInHierarchy) continue;
				foreach (AnimationState s in a.States.ToArray())
					if (s.enabled) a.Advance(s, deltaTime);
			}
		}

		void Advance(AnimationState state, float deltaTime)
		{
			float length = state.length, start = state.time;
			WrapMode mode = state.wrapMode != WrapMode.Default ? state.wrapMode : wrapMode != WrapMode.Default ? wrapMode : state.clip.wrapMode;
			bool jumped = state.time != state.lastTime;
			state.lastTime = start;
			float to = start + deltaTime * state.speed;
			bool ended = false;
			if (mode == WrapMode.Loop && length > 0f && to >= length)
			{
				if (!FireEvents(state, start, length, jumped, start)) return;
				to %= length;
				if (!FireEvents(state, 0f, to, true, start)) return;
			}
			else
			{
				if (mode != WrapMode.Loop && mode != WrapMode.ClampForever && to >= length) { to = length; ended = true; }
				if (!FireEvents(state, start, Mathf.Min(to, length), jumped, start)) return;
			}
			state.time = state.lastTime = to;
			Sample(state);
			if (ended) { state.enabled = false; state.time = state.lastTime = 0f; }
		}

		/// <summary>
		/// Sends the events whose time lies in (from, to], or in [from, to] when includeStart (the time was set: play goes on from there).
		/// False when a receiver stopped, restarted or moved the state (or destroyed the object): this step then ends.
		/// </summary>
		bool FireEvents(AnimationState state, float from, float to, bool includeStart, float start)
		{
			foreach (AnimationEvent e in state.clip.events)
			{
				if (!(e.time > from || (includeStart && e.time == from)) || e.time > to) continue;
				gameObject.SendMessage(e.functionName, e, SendMessageOptions.RequireReceiver);
				if (isDestroyed || !state.enabled || state.time != start || state.lastTime != start) return false;
			}
			return true;
		}

		void Sample(AnimationState state)
		{
			foreach (AnimationClip.Binding b in state.clip.bindings)
			{
				Transform target = b.path.Length == 0 ? transform : transform.Find(b.path);
				Component component = target == null || b.type == null ? null : target.GetComponent(b.type);
				if (component != null) Write(component, b.property, b.curve.Evaluate(state.time));
			}
		}

		/// <summary>Sets the named member ("m_LocalPosition.x" and "localPosition.x" alike, "localEulerAnglesRaw.z" as localEulerAngles) to value.</summary>
		static void Write(object target, string property, float value)
		{
			int dot = property.IndexOf('.');
			string head = dot < 0 ? property : property.Substring(0, dot);
			Type type = target.GetType();
			MemberInfo member = FindMember(type, head);
			if (member == null && head.StartsWith("m_") && head.Length > 2) member = FindMember(type, char.ToLowerInvariant(head[2]) + head.Substring(3));
			if (member == null && head.StartsWith("localEulerAngles")) member = FindMember(type, "localEulerAngles");
			if (member == null) return;
			FieldInfo field = member as FieldInfo;
			PropertyInfo prop = member as PropertyInfo;
			Type memberType = field != null ? field.FieldType : prop.PropertyType;
			object current;
			if (dot < 0 && !memberType.IsPrimitive) return;
			if (dot < 0) current = Convert.ChangeType(memberType == typeof(bool) ? (object)(value > 0.5f) : value, memberType);
			else
			{
				current = field != null ? field.GetValue(target) : prop.GetValue(target);
				if (current == null) return;
				Write(current, property.Substring(dot + 1), value);
			}
			if (field != null) field.SetValue(target, current);
			else if (prop.CanWrite) prop.SetValue(target, current);
		}

		static MemberInfo FindMember(Type type, string name)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, flags | BindingFlags.DeclaredOnly);
				if (f != null) return f;
				PropertyInfo p = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
				if (p != null && p.GetIndexParameters().Length == 0) return p;
			}
			return null;
		}
	}
}
