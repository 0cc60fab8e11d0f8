/*
 * Plays game audio from one scene-wide component reached through the static instance: a queued
 * voice channel, a music channel, and one-shot 2D or 3D effects. Voice lines are queued as
 * callbacks that supply a clip only when their turn comes. Update polls the voice source each
 * frame, fires the finish callback of the line that ended, and starts the next one. Music and
 * voice levels are set on their own sources and saved as preferences. The effect level is the
 * global listener volume, which those two sources are built to ignore. Every source this class
 * creates routes to the same mixer group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

[AddComponentMenu("Scripts/Managers/SoundManager")]
public class SoundManager : MonoBehaviour
{
	public static SoundManager instance;

	/// <summary>
	/// Pairs a queued line's clip supplier with its optional callback, which receives the clip once
	/// playback of that line stops.
	/// </summary>
	private class AudioClipDescr
	{
		public SoundManager.RequestVoiceClip Request;

		public SoundManager.FinishVoiceClip Finish;
	}

	public delegate AudioClip RequestVoiceClip();

	public delegate void FinishVoiceClip(AudioClip _Clip);

	[SerializeField]
	private SoundStore.SfxAsset[] m_SfxList;

	[SerializeField]
	private AudioMixerGroup m_AudioMixerGroup;

	private AudioSource m_Music;

	private AudioSource m_Voice;

	/// <summary>
	/// Holds lines waiting their turn, oldest first; m_VoiceDescr holds the one taken most recently
	/// until StopVoice clears it.
	/// </summary>
	private Queue<SoundManager.AudioClipDescr> m_VoiceQueue = new Queue<SoundManager.AudioClipDescr>();

	private SoundManager.AudioClipDescr m_VoiceDescr;

	private float m_EffectVol;

	private float m_VoiceVol;

	private float m_MusicVol;

	private AudioListener m_Listener;

	public AudioMixerGroup CommonAudioMixerGroup
	{
		get
		{
			return this.m_AudioMixerGroup;
		}
	}

	public float EffectVol
	{
		get
		{
			return this.m_EffectVol;
		}
		set
		{
			this.m_EffectVol = value;
			// The listener volume scales every source except those with ignoreListenerVolume set,
			// so the music and voice sources made in Awake are not affected by it.
			AudioListener.volume = this.m_EffectVol;
			MutualPlayerPrefs.SetVolume(this.m_EffectVol);
		}
	}

	public float VoiceVol
	{
		get
		{
			return this.m_VoiceVol;
		}
		set
		{
			this.m_VoiceVol = value;
			this.m_Voice.volume = this.m_VoiceVol;
			PlayerPrefsController.SetFloat("m_VoiceVol", this.m_VoiceVol);
		}
	}

	public float MusicVol
	{
		get
		{
			return this.m_MusicVol;
		}
		set
		{
			this.m_MusicVol = value;
			this.m_Music.volume = this.m_MusicVol;
			PlayerPrefsController.SetFloat("m_MusicVol", this.m_MusicVol);
		}
	}

	private void Awake()
	{
		SoundManager.instance = this;
		this.m_Listener = base.GetComponent<AudioListener>();
		// The sources must exist before the volume setters below run, because the music and voice
		// setters write straight to them.
		this.m_Music = this.CreateAudioSource("Music", true);
		this.m_Voice = this.CreateAudioSource("Voice", true);
		this.MusicVol = PlayerPrefsController.GetFloat("m_MusicVol", 0.5f);
		this.EffectVol = MutualPlayerPrefs.GetVolume(0.5f);
		this.VoiceVol = PlayerPrefsController.GetFloat("m_VoiceVol", 0.5f);
	}

	private void Update()
	{
		// This is also true when nothing is playing and the queue is empty, so every idle frame
		// retries the queue and a new line starts at most one frame after it is enqueued.
		if (!this.m_Voice.isPlaying || this.m_Voice.clip == null)
		{
			this.StopVoice();
			this.PlayVoice();
		}
	}

	private void OnDestroy()
	{
		SoundManager.instance = null;
	}

	public void StopAllVoicesAndCleanQueue()
	{
		this.StopVoice();
		this.m_VoiceQueue.Clear();
	}

	public void PlayVoice(SoundManager.RequestVoiceClip _Request, bool _StopAll = false)
	{
		this.PlayVoice(_Request, null, _StopAll);
	}

	public void PlayVoice(SoundManager.RequestVoiceClip _Request, SoundManager.FinishVoiceClip _Finish = null, bool _StopAll = false)
	{
		if (_StopAll)
		{
			// The current line ends and the lines already queued are dropped.
			this.StopAllVoicesAndCleanQueue();
		}
		// A null supplier adds nothing, but a requested stop-all has already taken effect.
		if (_Request != null)
		{
			this.m_VoiceQueue.Enqueue(new SoundManager.AudioClipDescr
			{
				Request = _Request,
				Finish = _Finish
			});
		}
	}

	public void PlayVoiceByName(string _ClipName)
	{
	}

	public void PlaySfx3D(GameObject _Object, AudioClip _Clip, Action<AudioSource> _SettingSource, float _Delay, bool _DestroyObject)
	{
		if (_Object == null || !_Object.activeInHierarchy || _Clip == null)
		{
			Print.LogWarning("Can not play audioclip because gameobject disabled or was destroyed.");
			if (_DestroyObject && _Object != null)
			{
				UnityEngine.Object.Destroy(_Object);
			}
			return;
		}
		AudioSource audioSource = null;
		AudioSource[] components = _Object.GetComponents<AudioSource>();
		if (components != null)
		{
			for (int i = 0; i < components.Length; i++)
			{
				// An idle source on the object is reused; if all are busy a new one is added, so
				// overlapping sounds each get their own source.
				if (!(components[i] == null) && !components[i].isPlaying)
				{
					audioSource = components[i];
					break;
				}
			}
		}
		if (audioSource == null)
		{
			// Only a newly added source gets these 3D defaults; a reused one keeps its earlier
			// settings, which the optional callback below may override.
			audioSource = _Object.AddComponent<AudioSource>();
			audioSource.outputAudioMixerGroup = this.m_AudioMixerGroup;
			audioSource.spatialBlend = 1f;
			audioSource.maxDistance = 45f;
		}
		if (_SettingSource != null)
		{
			_SettingSource(audioSource);
		}
		audioSource.clip = _Clip;
		if (_Delay < 0f)
		{
			audioSource.Play();
		}
		else
		{
			// The delay is in seconds, whatever the clip's sample rate.
			audioSource.PlayDelayed(_Delay);
		}
		if (_DestroyObject)
		{
			// For example, a delay of 0.5 and a 2-second clip destroy the object 3.5 seconds
			// later; a negative delay counts as zero.
			UnityEngine.Object.Destroy(_Object, Mathf.Max(0f, _Delay) + _Clip.length + 1f);
		}
	}

	public void PlaySfx2D(AudioClip _Clip, float _Volume = -1f, float _Pitch = -4f, float _Delay = -1f)
	{
		if (_Clip != null)
		{
			GameObject oneShotObject = new GameObject("One shot audio");
			AudioSource audioSource = oneShotObject.AddComponent<AudioSource>();
			audioSource.outputAudioMixerGroup = this.m_AudioMixerGroup;
			audioSource.spatialBlend = 0f;
			// A negative volume and a pitch below -3 select the default of 1, so the -4 pitch
			// default gives 1 while an explicit -2 is kept as given.
			audioSource.volume = ((_Volume >= 0f) ? _Volume : 1f);
			audioSource.pitch = ((_Pitch >= -3f) ? _Pitch : 1f);
			audioSource.clip = _Clip;
			if (_Delay < 0f)
			{
				audioSource.Play();
			}
			else
			{
				audioSource.PlayDelayed(_Delay);
			}
			// The temporary object destroys itself once the delay and clip length have passed,
			// plus one spare second.
			UnityEngine.Object.Destroy(oneShotObject, Mathf.Max(_Delay, 0f) + _Clip.length + 1f);
		}
	}

	public void PlaySfx2D(string _Sfx, float _Volume = -1f)
	{
		SoundStore.SfxAsset[] sfxList = this.m_SfxList;
		int i = 0;
		// This is a linear search: the first asset whose name matches plays, and later assets are
		// not checked.
		while (i < sfxList.Length)
		{
			SoundStore.SfxAsset sfxAsset = sfxList[i];
			if (sfxAsset.Name == _Sfx)
			{
				sfxAsset.PlaySfx2D(_Volume);
				return;
			}
			i++;
			continue;
		}
		Print.LogWarning("Can't find sound effect: " + _Sfx);
	}

	public void SetListenerActive(bool _Active)
	{
		this.m_Listener.enabled = _Active;
	}

	private AudioSource CreateAudioSource(string _Name, bool _IgnoreListenerVolume = true)
	{
		AudioSource audioSource = Utility.CreateObject<AudioSource>(base.transform, _Name);
		audioSource.playOnAwake = false;
		audioSource.ignoreListenerVolume = _IgnoreListenerVolume;
		audioSource.outputAudioMixerGroup = this.m_AudioMixerGroup;
		return audioSource;
	}

	private void StopVoice()
	{
		// Finish runs only when a clip was actually assigned, so a line whose supplier returned
		// null never reports finishing.
		if (this.m_Voice != null && this.m_Voice.clip != null)
		{
			AudioClip clip = this.m_Voice.clip;
			if (this.m_Voice.isPlaying)
			{
				this.m_Voice.Stop();
			}
			this.m_Voice.clip = null;
			if (this.m_VoiceDescr != null && this.m_VoiceDescr.Finish != null)
			{
				// The callback receives the clip that just stopped, after the source has already
				// been cleared.
				this.m_VoiceDescr.Finish(clip);
			}
		}
		this.m_VoiceDescr = null;
	}

	private void PlayVoice()
	{
		if (this.m_VoiceQueue.Count == 0)
		{
			return;
		}
		this.m_VoiceDescr = this.m_VoiceQueue.Dequeue();
		if (this.m_VoiceDescr.Request == null)
		{
			return;
		}
		// The supplier runs only now, when the line reaches the front of the queue, not when it
		// was enqueued.
		this.m_Voice.clip = this.m_VoiceDescr.Request();
		if (this.m_Voice.clip == null)
		{
			return;
		}
		this.m_Voice.Play();
	}
}
