// Stand-in for the Unity engine's renderer, GPU, audio and animation types (Camera, Material, Shader, Graphics,
// RenderTexture, GUIText, AudioSource, AudioClip, AudioListener, AudioMixerGroup, Animation, AnimationClip,
// AnimationState, AnimationCurve): plain objects that keep the values set on them and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, MiddleLeft }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		/// <summary>A plain pinhole mapping: screen pixels to world units at the given depth.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 _P)
		{
			float _Scale = orthographicSize * 2f / Screen.height;
			return transform.position + new Vector3((_P.x - Screen.width / 2f) * _Scale, (_P.y - Screen.height / 2f) * _Scale, _P.z);
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string _Name) { return new Shader { name = _Name }; }
	}

	public class Material : Object
	{
		public Material(Shader _Shader) { }
		public void SetTexture(string _Name, Texture _Texture) { }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public static RenderTexture GetTemporary(int _Width, int _Height, int _Depth, RenderTextureFormat _Format)
		{
			return new RenderTexture { width = _Width, height = _Height };
		}
		public static void ReleaseTemporary(RenderTexture _Texture) { }
	}

	public static class Graphics
	{
		/// <summary>The GPU copy is the renderer's: nothing is drawn.</summary>
		public static void Blit(Texture _Source, RenderTexture _Dest, Material _Material) { }
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	public class AudioClip : Object
	{
		public int frequency = 44100;
		public int samples;
		public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }
		public static AudioClip Create(string _Name, int _Samples, int _Channels, int _Frequency, bool _Stream)
		{
			return new AudioClip { name = _Name, samples = _Samples, frequency = _Frequency };
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	/// <summary>Plays nothing: a clip "plays" for its length of game time after its delay.</summary>
	public class AudioSource : Behaviour
	{
		private float m_StartTime = float.MaxValue;
		public AudioClip clip;
		public float volume = 1f, pitch = 1f, spatialBlend, maxDistance = 500f;
		public bool playOnAwake = true, ignoreListenerVolume, loop, mute;
		public Audio.AudioMixerGroup outputAudioMixerGroup;

		public bool isPlaying
		{
			get
			{
				if (clip == null || Time.time < m_StartTime) return clip != null && m_StartTime != float.MaxValue;
				return loop || Time.time < m_StartTime + clip.length / Math.Max(0.01f, Math.Abs(pitch));
			}
		}
		public void Play() { PlayDelayed(0); }
		public void Play(ulong _DelaySamples) { PlayDelayed(clip == null ? 0 : (float)_DelaySamples / clip.frequency); }
		public void PlayDelayed(float _Delay) { m_StartTime = Time.time + _Delay; }
		public void Stop() { m_StartTime = float.MaxValue; }
	}

	public class AnimationClip : Object
	{
		public float length;
		public readonly List<KeyValuePair<GameObject, float>> Sampled = new List<KeyValuePair<GameObject, float>>();
		/// <summary>Poses the object at the given time (no curves here: the time is recorded).</summary>
		public void SampleAnimation(GameObject _Go, float _Time) { Sampled.Add(new KeyValuePair<GameObject, float>(_Go, _Time)); }
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float time;
		public float length { get { return clip == null ? 0 : clip.length; } }
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		public void AddClip(AnimationClip _Clip, string _Name) { m_States[_Name] = new AnimationState { clip = _Clip }; }
		public AnimationClip GetClip(string _Name) { return m_States.TryGetValue(_Name, out AnimationState s) ? s.clip : null; }
		public AnimationState this[string _Name] { get { return m_States.TryGetValue(_Name, out AnimationState s) ? s : null; } }
	}

	public class Keyframe
	{
		public float time, value;
		public Keyframe(float _Time, float _Value) { time = _Time; value = _Value; }
	}

	public class AnimationCurve
	{
		private readonly Keyframe[] m_Keys;
		public AnimationCurve(params Keyframe[] _Keys) { m_Keys = _Keys; }
		/// <summary>Smooth (cubic ease) from the first key to the last, flat tangents at both ends.</summary>
		public static AnimationCurve EaseInOut(float _TimeStart, float _ValueStart, float _TimeEnd, float _ValueEnd)
		{
			return new AnimationCurve(new Keyframe(_TimeStart, _ValueStart), new Keyframe(_TimeEnd, _ValueEnd));
		}
		public float Evaluate(float _Time)
		{
			if (m_Keys.Length == 0) return 0;
			Keyframe a = m_Keys[0], b = m_Keys[m_Keys.Length - 1];
			if (_Time <= a.time) return a.value;
			if (_Time >= b.time) return b.value;
			float t = (_Time - a.time) / (b.time - a.time);
			return a.value + (b.value - a.value) * t * t * (3 - 2 * t);
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : UnityEngine.Object { }
}
