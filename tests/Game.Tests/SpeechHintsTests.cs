/*
 * Two scenario tests advance the engine with EngineDriver. The first runs SpeechManager
 * recognition sessions through success after the time window, a restart of the component, Stop
 * with no speech, Cancel, refused permission and an unavailable Android kit. The second checks
 * that RandomHintsManager hands out hints that have not been shown, starts its history over when
 * none remain, and writes that history back to PlayerPrefs when its object is destroyed.
 */
using System.Collections.Generic;
using Device;
using UnityEngine;
using Xunit;

public class SpeechHintsTests
{
	[Fact]
	public void SpeechRecognizesWithinItsTimeOrFails()
	{
		TestSetup.StartGame();
		EngineDriver.Step();
		SpeechManager _Speech = SpeechManager.instance;
		PermissionManager.UserGrants = true;
		SpeechKit.Heard = "raise";
		string _Said = null, _Error = null;
		Recognizer _Rec = _Speech.Begin(s => _Said = s, e => _Error = e);
		Assert.Equal(Recognizer.State.Recording, _Rec.Status);
		// While a session is recording, a second Begin returns null, so only one session runs at a
		// time.
		Assert.Null(_Speech.Begin(null, null));
		Assert.True(EngineDriver.RunUntil(() => _Said != null, 300, 0));
		Assert.Equal("raise", _Said);
		// The heard text is delivered only once Time.time has passed the session's MaxTime.
		Assert.True(Time.time > _Rec.MaxTime);
		EngineDriver.Step();
		// One step after the result, the recognizer reads as null, so the manager has removed the
		// finished session.
		Assert.True(_Rec == null);

		// disabled and enabled again, the manager still hears the session end
		_Speech.enabled = false;
		_Speech.enabled = true;
		SpeechKit.Heard = "fold";
		_Speech.Begin(s => _Said = s, null);
		Assert.True(EngineDriver.RunUntil(() => _Said == "fold", 300, 0));
		EngineDriver.Step();

		SpeechKit.Heard = null;
		_Rec = _Speech.Begin(s => _Said = s, e => _Error = e);
		_Rec.Stop();
		// With nothing heard, Stop reports the error synchronously and leaves the recognizer Idle.
		Assert.Equal("No speech input", _Error);
		Assert.Equal(Recognizer.State.Idle, _Rec.Status);
		EngineDriver.Step();

		_Rec = _Speech.Begin(null, null);
		_Rec.Cancel();
		// Cancel stops recording at once, and a later Stop does not move the recognizer out of
		// Canceling.
		Assert.Equal(Recognizer.State.Canceling, _Rec.Status);
		Assert.False(SpeechKit.Recording);
		_Rec.Stop();
		Assert.Equal(Recognizer.State.Canceling, _Rec.Status);
		_Rec.Remove();
		EngineDriver.Step();

		PermissionManager.UserGrants = false;
		// Removing RECORD_AUDIO from Granted makes Begin ask for it, and UserGrants false refuses
		// it. The refusal is reported inside Begin, so restoring UserGrants on the next line does
		// not affect it.
		PermissionManager.Granted.Remove(SpeechKit.RECORD_AUDIO);
		_Rec = _Speech.Begin(s => _Said = s, e => _Error = e);
		PermissionManager.UserGrants = true;
		Assert.Equal("Voice recognition permission denied", _Error);
		Assert.NotNull(GameObject.Find("VOICE_RECOGNITION_PERMISSION_DENIED"));
		EngineDriver.Step();
		Assert.True(_Rec == null);

		// Begin returns null while AndroidSpeechKit reports itself unavailable. The flag is
		// restored afterwards for the tests that follow.
		AndroidSpeechKit.Available = false;
		Assert.Null(_Speech.Begin(null, null));
		AndroidSpeechKit.Available = true;
	}

	[Fact]
	public void HintsAreShownOnceSavedAndReadBack()
	{
		EngineDriver.Reset();
		List<int> _Shown = new List<int>();
		// Saves hints 1 to 45 as shown, except 6 and 7, as a comma list with a trailing comma, for
		// example "1,2,3,4,5,8,".
		for (int i = 1; i < 46; i++) if (i != 6 && i != 7) _Shown.Add(i);
		PlayerPrefs.SetString("AVALIABLE_HINTS_KEY", string.Join(",", _Shown) + ",");
		Prime31.AbstractManager.initialize(typeof(RandomHintsManager));
		Assert.Equal(Language.Get("RANDOM_HINT_7"), RandomHintsManager.instance.GetRandomHint());

		// none left: the history starts over
		string _Hint = RandomHintsManager.instance.GetRandomHint();
		// The second call finds no unshown hint, so the saved key is deleted and any hint may be
		// returned. FindKey maps the hint's text back to its key.
		Assert.NotNull(FindKey(_Hint));
		Assert.False(PlayerPrefs.HasKey("AVALIABLE_HINTS_KEY"));
		RandomHintsManager.instance.ExcludeHint(50);

		Object.Destroy(RandomHintsManager.instance.gameObject);
		EngineDriver.Step();
		// Destroying the manager saves the new history: the key without its 12-character
		// "RANDOM_HINT_" prefix, then the excluded 50. For example, RANDOM_HINT_12 gives "12,50,".
		Assert.Equal(FindKey(_Hint).Substring(12) + ",50,", PlayerPrefs.GetString("AVALIABLE_HINTS_KEY"));
	}

	static string FindKey(string _Text)
	{
		// Returns the first key from RANDOM_HINT_1 to RANDOM_HINT_77 whose text equals _Text, or
		// null if none matches.
		for (int i = 1; i < 78; i++) if (Language.Get("RANDOM_HINT_" + i, true, null) == _Text) return "RANDOM_HINT_" + i;
		return null;
	}
}
