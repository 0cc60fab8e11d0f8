/*
 * Wraps a SpeechKit recognition session in a scene object that holds success and failure callbacks
 * and a status. Instantiate must come before StartRecognize, which sets a deadline that Update
 * checks every frame, calling Stop once it passes.
 */
using UnityEngine;
using System;


[AddComponentMenu("Scripts/Common/Recognizer")]
public class Recognizer : MonoBehaviour {

	public static Recognizer Instantiate(System.Action<string> _Success, System.Action<string> _Failed) {
		Recognizer rz = Utility.CreateObject<Recognizer>(null, "Recognizer");
		rz.Success = _Success;
		rz.Failed = _Failed;
		rz.Status = State.Prepare;
		return rz;
	}

	public void StartRecognize() {
		Status = State.Initial;
		SpeechKit.start();
		
		// The deadline is five seconds after the start: a session started at 12.0 is stopped after
		// 17.0.
		RecTime = Time.time+MaxTime;
	}

	public void Remove()
	{
		Destroy(this.gameObject);
	}

	#region Properties
	
	public enum State {
		Idle,
		Prepare,
		Initial,
		Recording,
		Procissing,
		Stoping,
		Canceling
	}
	
	public Action<string> Success { get; private set; }
	public Action<string> Failed { get; private set; }

	public State Status { get; set; } 

	public float RecTime { get; private set; } 
	public float MaxTime { 
		get { // no more than 5 seconds
			return 5.0f; 
		} 
	}
	

	
	public void Cancel() {
		if (Status == State.Initial 
		    || Status == State.Recording 
		    || Status == State.Procissing) {
			Status = State.Canceling;
			SpeechKit.cancel();
		}
	}
	
	public void Stop() {
		// Only a Recording session is stopped; any other status ignores the deadline.
		if (Status == State.Recording) {
			Status = State.Stoping;

			SpeechKit.stop();
		}
	}
	
	
	
	#endregion
	
	/// <summary>
	/// Disabling the object cancels any active session.
	/// </summary>
	public void OnDisable() {
		Cancel();
	}
	
	
	public void Update() {
		if (Time.time > RecTime) {
			Stop();
		}
	}
}
