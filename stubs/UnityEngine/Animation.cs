// Stand-in for the Unity engine's legacy animation (Animation, AnimationClip, AnimationState, WrapMode): clips and states are kept by name and Play/CrossFade/Stop set what is playing; nothing is sampled.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class AnimationClip : Object
	{
		Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();

		public bool legacy;
		public WrapMode wrapMode = WrapMode.Default;

		// The time of the last key over all curves.
		public float length
		{
			get
			{
				float len = 0f;
				foreach (AnimationCurve c in curves.Values)
				{
					if (c.length > 0) len = Math.Max(len, c.keys[c.length - 1].time);
				}
				return len;
			}
		}

		// Keeps the curve for that object path, component type and property; a null curve removes it.
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			string key = relativePath + "|" + type.Name + "|" + propertyName;
			if (curve == null) curves.Remove(key);
			else curves[key] = curve;
		}

		public void EnsureQuaternionContinuity()
		{
		}
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public bool enabled;
		public int layer;
		public float speed = 1f;
		public float time;
		public float weight;
		public WrapMode wrapMode;

		public float length { get { return clip != null ? clip.length : 0f; } }
	}

	public class Animation : Behaviour
	{
		List<AnimationState> states = new List<AnimationState>();
		AnimationState current;

		public AnimationClip clip;
		public bool playAutomatically = true;

		public AnimationState this[string name]
		{
			get
			{
				foreach (AnimationState s in states)
				{
					if (s.name == name) return s;
				}
				return null;
			}
		}

		public bool isPlaying { get { return current != null; } }

		public bool IsPlaying(string name)
		{
			return current != null && current.name == name;
		}

		// Adds the clip under that name (replacing a clip of the same name).
		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState old = this[newName];
			if (old != null) states.Remove(old);
			AnimationState s = new AnimationState();
			s.clip = clip;
			s.name = newName;
			s.wrapMode = clip != null ? clip.wrapMode : WrapMode.Default;
			states.Add(s);
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s != null ? s.clip : null;
		}

		// Makes the named clip the one playing; false if there is no clip of that name.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState other in states)
			{
				if (other != s && other.layer == s.layer)
				{
					other.enabled = false;
					other.weight = 0f;
				}
			}
			s.enabled = true;
			s.weight = 1f;
			current = s;
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.weight = 0f;
				s.time = 0f;
			}
			current = null;
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s == null) return;
			s.enabled = false;
			s.weight = 0f;
			s.time = 0f;
			if (current == s) current = null;
		}
	}
}
