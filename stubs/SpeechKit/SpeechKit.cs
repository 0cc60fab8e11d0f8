// Stand-in for the speech-recognition plug-in (SpeechKit, AndroidSpeechKit) on the device stand-in. Permission goes
// through the device's permissions (RECORD_AUDIO); start begins recording, stop ends it and recognizes what the
// stand-in user said (Heard), failing when nothing was said; cancel ends a session without a result.
using System;

public static class SpeechKit
{
	public const string RECORD_AUDIO = "android.permission.RECORD_AUDIO";
	/// <summary>What the stand-in user says into the microphone.</summary>
	public static string Heard;
	public static bool Recording { get; private set; }

	public static event Action BeginRecording;
	public static event Action FinishRecording;
	public static event Action<string> SuccessRecognize;
	public static event Action<string> FailedRecognize;
	public static event Action<bool> PermissionResponse;

	public static void requestPermission()
	{
		if (Device.PermissionManager.UserGrants) Device.PermissionManager.Granted.Add(RECORD_AUDIO);
		PermissionResponse?.Invoke(Device.PermissionManager.Granted.Contains(RECORD_AUDIO));
	}

	public static void start()
	{
		Recording = true;
		BeginRecording?.Invoke();
	}

	public static void stop()
	{
		if (!Recording) return;
		Recording = false;
		FinishRecording?.Invoke();
		if (string.IsNullOrEmpty(Heard)) FailedRecognize?.Invoke("No speech input");
		else SuccessRecognize?.Invoke(Heard);
	}

	public static void cancel() { Recording = false; }
}

public static class AndroidSpeechKit
{
	/// <summary>Whether the device has a speech recognizer.</summary>
	public static bool Available = true;
	public static bool IsAvailable() { return Available; }
}
