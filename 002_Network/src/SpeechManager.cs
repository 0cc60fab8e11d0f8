/*
 * Runs one speech recognition session at a time, driven by SpeechKit's static events. Begin
 * creates a Recognizer that holds the caller's success and failure callbacks, then requests
 * permission. A granted response starts recognition; a denied one reports failure and shows a
 * dialog. Recording and result events then move the current Recognizer from recording to
 * processing to idle. They call the matching callback and then Remove on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Scripts/Managers/SpeechManager")]
public class SpeechManager : MonoBehaviour
{
	public static SpeechManager instance;

	private Recognizer m_Current;

	public Recognizer Begin(Action<string> _Success, Action<string> _Failed)
	{
		// Returns null instead of starting a second session while m_Current is set, or when
		// AndroidSpeechKit reports recognition unavailable.
		if (this.m_Current != null || !this.IsAvailable())
		{
			return null;
		}
		return this.InitRecognizer(_Success, _Failed);
	}

	public bool IsAvailable()
	{
		return AndroidSpeechKit.IsAvailable();
	}

	private void Awake()
	{
		SpeechManager.instance = this;
	}

	private void OnDestroy()
	{
		SpeechManager.instance = null;
	}

	private void OnEnable()
	{
		// These are static events, so the handlers must be removed when this component is
		// disabled, otherwise the event keeps a reference to it; enabling adds them again.
		SpeechKit.BeginRecording += new Action(this.SpeechKit_BeginRecording);
		SpeechKit.FinishRecording += new Action(this.SpeechKit_FinishRecording);
		SpeechKit.SuccessRecognize += new Action<string>(this.SpeechKit_SuccessRecognize);
		SpeechKit.FailedRecognize += new Action<string>(this.SpeechKit_FailedRecognize);
		SpeechKit.PermissionResponse += new Action<bool>(this.SpeechKit_PermissionResponse);
	}

	private void OnDisable()
	{
		SpeechKit.BeginRecording -= new Action(this.SpeechKit_BeginRecording);
		SpeechKit.FinishRecording -= new Action(this.SpeechKit_FinishRecording);
		SpeechKit.SuccessRecognize -= new Action<string>(this.SpeechKit_SuccessRecognize);
		SpeechKit.FailedRecognize -= new Action<string>(this.SpeechKit_FailedRecognize);
		SpeechKit.PermissionResponse -= new Action<bool>(this.SpeechKit_PermissionResponse);
	}

	private void SpeechKit_BeginRecording()
	{
		// Every event handler here ignores events that arrive while no recognizer is current.
		if (this.m_Current != null)
		{
			this.m_Current.Status = Recognizer.State.Recording;
		}
	}

	private void SpeechKit_FinishRecording()
	{
		if (this.m_Current != null)
		{
			this.m_Current.Status = Recognizer.State.Procissing;
		}
	}

	private void SpeechKit_SuccessRecognize(string _Result)
	{
		if (this.m_Current != null)
		{
			this.m_Current.Status = Recognizer.State.Idle;
			if (this.m_Current.Success != null)
			{
				// The status is set to idle and the callback runs before Remove is called on the
				// recognizer.
				this.m_Current.Success(_Result);
			}
			this.m_Current.Remove();
		}
	}

	private void SpeechKit_FailedRecognize(string _Error)
	{
		if (this.m_Current != null)
		{
			this.m_Current.Status = Recognizer.State.Idle;
			if (this.m_Current.Failed != null)
			{
				this.m_Current.Failed(_Error);
			}
			this.m_Current.Remove();
		}
	}

	private void SpeechKit_PermissionResponse(bool _Granted)
	{
		if (this.m_Current == null)
		{
			return;
		}
		if (_Granted)
		{
			this.StartRecognize();
		}
		else
		{
			if (this.m_Current.Failed != null)
			{
				this.m_Current.Failed("Voice recognition permission denied");
			}
			this.m_Current.Remove();
			// The denial dialog appears after the failure callback and Remove, with its title and
			// text looked up by key.
			UIDialogText.Instantiate("VOICE_RECOGNITION_PERMISSION_DENIED", Language.Get("VOICE_RECOGNITION_PERMISSION_DENIED_TITLE", false, null), Language.Get("VOICE_RECOGNITION_PERMISSION_DENIED_TEXT", false, null), true, UIDialog.BehaviourType.HideIfHidden, false);
		}
	}

	private Recognizer InitRecognizer(Action<string> _Success, Action<string> _Failed)
	{
		this.m_Current = Recognizer.Instantiate(_Success, _Failed);
		// Recognition does not start here; it waits for the PermissionResponse event handled
		// above.
		SpeechKit.requestPermission();
		return this.m_Current;
	}

	private void StartRecognize()
	{
		if (this.m_Current != null)
		{
			this.m_Current.StartRecognize();
		}
	}
}
