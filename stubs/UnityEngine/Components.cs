// Stand-in for UnityEngine (Unity 4 engine): built-in components (renderers, camera, animation, audio, particles) as state holders; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material materialValue;
		public Material material
		{
			// Creates a plain default Material on first read, while Unity returns an instance copy
			// of the renderer's shared material.
			get { return materialValue ?? (materialValue = new Material { name = "Default-Material (Instance)" }); }
			set { materialValue = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				foreach (Object o in Engine.LiveObjects(typeof(Camera)))
					if (o is Camera c && c.enabled && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
	}

	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public class AnimationState
	{
		public string name;
		public float length = 1f;
		public float speed = 1f;
		public float time;
		public WrapMode wrapMode = WrapMode.Default;
		internal bool playing;
		public float normalizedTime { get { return length > 0f ? time / length : 0f; } set { time = value * length; } }
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				// Makes a new state for any name, where Unity returns null for a clip the
				// component does not have.
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		/// <summary>
		/// Switches at once with no blending, whereas Unity fades the clip weights over a time
		/// span.
		/// </summary>
		public void CrossFade(string animation)
		{
			foreach (AnimationState s in states.Values)
				if (s.name != animation && s.playing) { s.playing = false; s.time = 0f; }
			this[animation].playing = true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values) { s.playing = false; s.time = 0f; }
		}

		internal static void AdvanceAll()
		{
			foreach (Animation a in Engine.tickers.OfType<Animation>().ToArray())
			{
				if (!a.enabled || a.destroyed || !a.gameObject.activeInHierarchy) continue;
				foreach (AnimationState s in a.states.Values)
				{
					if (!s.playing) continue;
					s.time += Time.deltaTime * s.speed;
					bool once = s.wrapMode == WrapMode.Default || s.wrapMode == WrapMode.Once;
					if (once && s.time >= s.length) { s.playing = false; s.time = 0f; }
				}
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float panLevel = 1f;
		public bool loop;
		public bool playOnAwake = true;
		float clock, playEnd = -1f, oneShotEnd = -1f;
		bool paused;

		public bool isPlaying { get { return (!paused && playEnd >= 0f && (loop || clock < playEnd)) || clock < oneShotEnd; } }

		public void Play()
		{
			if (clip == null) return;
			StandIn.PlayedAudio.Add(clip.name);
			if (paused && playEnd >= 0f) { paused = false; return; }
			paused = false;
			clock = 0f;
			oneShotEnd = -1f;
			playEnd = clip.length;
		}

		public void PlayOneShot(AudioClip oneShot)
		{
			if (oneShot == null) return;
			StandIn.PlayedAudio.Add(oneShot.name);
			oneShotEnd = Math.Max(oneShotEnd, clock + oneShot.length);
		}

		public void Pause() { if (playEnd >= 0f) paused = true; }
		public void Stop() { playEnd = -1f; paused = false; }

		internal static void AdvanceAll()
		{
			foreach (AudioSource a in Engine.tickers.OfType<AudioSource>().ToArray())
				if (!a.paused && !a.destroyed && a.gameObject.activeInHierarchy) a.clock += StandIn.FixedStep;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float startSize = 1f;
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Only holds the value; no physics ever moves the object, unlike Unity.
		/// </summary>
		public Vector3 velocity;
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}
}
