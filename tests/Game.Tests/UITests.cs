/*
 * UI tests build controls on a bare screen node after TestSetup.StartGame and after detaching the
 * views it opened. They feed pointer, key and text input through Input and advance frames with
 * EngineDriver to check the results. Positions are given in UI coordinates, and the helpers
 * convert them to screen coordinates and step one frame after each input event, so a tap is a
 * press frame followed by a release frame. TestView is a minimal MultiviewNode that records keys
 * and detachment; Animated maps a field to Alpha for the animator test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class UITests
{
	#region Helpers
	/// <summary>The start without the login screen it opens.</summary>
	private static void StartBare() { TestSetup.StartGame(); MultiviewManager.instance.DetachAllViews(); EngineDriver.Step(); }
	private static UINode StartScreen()
	{
		StartBare();
		// The root node has no parent and covers the whole UICamera.viewPort.
		return UINode.Create(null, "screen", UICamera.viewPort);
	}

	private static Vector2 Screen(Vector2 _UI) { return new Vector2(_UI.x, UICamera.height - _UI.y); }

	private static void Down(Vector2 _At) { Input.PointerDown(Screen(_At)); EngineDriver.Step(); }
	private static void Move(Vector2 _At) { Input.PointerMove(Screen(_At)); EngineDriver.Step(); }
	private static void Up(Vector2 _At) { Input.PointerUp(Screen(_At)); EngineDriver.Step(); }
	private static void Tap(Vector2 _At) { Down(_At); Up(_At); }
	/// <summary>
	/// Returns null when no object has the name, instead of calling GetComponent on a missing
	/// object.
	/// </summary>
	private static T Find<T>(string _Name) where T : Component { GameObject go = GameObject.Find(_Name); return go == null ? null : go.GetComponent<T>(); }
	#endregion

	[Fact]
	public void SliderFollowsADragAndClampsToItsRange()
	{
		UINode screen = StartScreen();
		List<double> changes = new List<double>();
		UIStyle track = new UIStyle(), thumb = new UIStyle() { SpriteWidth = 20, SpriteHeight = 20 };
		UISlider slider = UISlider.Create(screen, "slider", new Rect(100, 100, 200, 20), 5, 0, 10, track, thumb, changes.Add, SliderLayout.Horizontal);
		double completed = -1;
		slider.OnChangeCompleted = v => completed = v;

		Down(new Vector2(200, 110));			// on the thumb, at the middle of the track
		Assert.True(slider.Pressed);
		Move(new Vector2(400, 110));			// past the right end
		Assert.Equal(10, slider.Value);
		Move(new Vector2(155, 110));			// a quarter of the thumb's travel
		Up(new Vector2(155, 110));
		Assert.Equal(2.5, slider.Value);
		Assert.Equal(2.5, completed);
		// The press lands on the thumb at the current value 5 and reports nothing; only the two
		// moves report changes.
		Assert.Equal(new List<double> { 10, 2.5 }, changes);
		// The track is 200 wide and the thumb 20, so the thumb centre travels 180. The pointer at
		// 155 is 55 into the track, 45 past the centre's start: 45/180 = 0.25 of 10 = 2.5, and the
		// offset is 10 + 45 = 55.
		Assert.Equal(55f, slider.Control.Offset.x);
		Assert.False(slider.Pressed);

		Tap(new Vector2(600, 110));				// outside: nothing changes
		Assert.Equal(2.5, slider.Value);

		slider.ResizeControl(new Rect(100, 100, 400, 20));	// the thumb and track follow a wider track
		// At a width of 400 the travel is 380: 0.25 × 380 + 10 = 105.
		Assert.Equal(105f, slider.Control.Offset.x);
		Assert.Equal(400f, Find<UINode>("slider_image").Rect.width);
	}

	[Fact]
	public void SlidingPanelOpensClosesAndReportsItsState()
	{
		UINode screen = StartScreen();
		List<bool> states = new List<bool>();
		UINode content = null;
		UISlidingPanel panel = UISlidingPanel.Create(screen, "panel", new Rect(0, 0, 400, 100), 0.25f, c => content = c, states.Add, null);
		// Closed, the content sits at −300, which is −400 × (1 − 0.25) with these arguments.
		Assert.Equal(-300f, content.Offset.x);
		Assert.False(panel.Opened());

		panel.Open();
		Assert.True(EngineDriver.RunUntil(() => panel.Opened(), 60));
		Assert.Equal(0f, content.Offset.x);
		panel.Close();
		Assert.True(EngineDriver.RunUntil(() => states.Count == 2, 60));
		// The state callback reports true when opening completes and false when closing completes.
		Assert.Equal(new List<bool> { true, false }, states);
		Assert.Equal(-300f, content.Offset.x);
	}

	[Fact]
	public void PopoverPicksAStateAndHidesOnATouchOutside()
	{
		UINode screen = StartScreen();
		List<int> picked = new List<int>();
		UISelectButtonPopover button = UISelectButtonPopover.Create(screen, "select", new Rect(500, 600, 200, 50), "Seats",
			new List<string> { "A", "B", "C" }, UIRender.GetStyle("lobby_menu_select_button_child_hd"), picked.Add, UIButtonHoverModificator.AppearingEffect);
		Assert.Equal("A", button.Text);

		Tap(new Vector2(600, 625));
		UIButton b = Find<UIButton>("B.state");
		// Tapping the button's centre (500 + 100, 600 + 25) opens the list and keeps the button
		// Active while it is open.
		Assert.Equal(UIStyleStateType.Active, button.State);
		Tap(b.RectInWCS.center);
		// Picking B reports index 1, closes the list and returns the button to Normal.
		Assert.Equal(new List<int> { 1 }, picked);
		Assert.Equal("B", button.Text);
		Assert.Null(GameObject.Find("select_buttons"));
		Assert.Equal(UIStyleStateType.Normal, button.State);

		Tap(new Vector2(600, 625));
		Assert.NotNull(GameObject.Find("select_buttons"));
		// A touch outside the list closes it without picking anything.
		Tap(new Vector2(50, 50));
		Assert.Null(GameObject.Find("select_buttons"));
		Assert.Equal(UIStyleStateType.Normal, button.State);
		Assert.Equal(new List<int> { 1 }, picked);
	}

	[Fact]
	public void SplashLaysOutAndFillsItsProgress()
	{
		StartBare();
		UISplash.Instantiate("Loading");
		UINode bg = Find<UINode>("bg"), clipping = Find<UINode>("clipping");
		// The scale is 1280/1024 = 1.25, so 768 becomes 960; centring that in 720 gives y = (720 −
		// 960)/2 = −120.
		Assert.Equal(new Rect(0, -120, 1280, 960), bg.Rect);	// 1024x768 art covering 1280x720
		Assert.Equal("Loading", Find<UIText>("text").Text);

		UISplash.SetProgressRange(0.5f, 1f, 0f);
		EngineDriver.Step();
		float start = clipping.Rect.width;
		Assert.InRange(start, 40f, 60f);
		EngineDriver.Run(40);
		Assert.InRange(clipping.Rect.width, 220f, 260f);

		float full = 0f;
		UISplash.DestroyInstance(true, () => full = clipping.Rect.width);
		Assert.True(EngineDriver.RunUntil(() => full > 0f, 30));
		// DestroyInstance with true fills the bar to its full 440 before calling back.
		Assert.Equal(440f, full);
		EngineDriver.Step();
		// The splash object is gone one step after the callback.
		Assert.Null(GameObject.Find("splash"));
	}

	[Fact]
	public void ModalTextDialogRunsItsButtonAndClosesAndBlocksWhatIsBelow()
	{
		UINode screen = StartScreen();
		int below = 0, ran = 0, returned = 0;
		UIButton.Create(screen, "below", UICamera.viewPort, "x", UIStyle.none, () => below++);
		UIDialogModal dialog = UIDialogText.Instantiate("TEST", "Title", "Text", new[] { new UIContentButton() { Text = "OK", Delegate = () => ran++ } });
		dialog.Return = () => returned++;

		Tap(new Vector2(10, 10));
		// While the dialog is open, a tap does not reach the full-screen button below it.
		Assert.Equal(0, below);
		Assert.True(dialog.IsNotNULL());
		Tap(Find<UIButton>("button_0").RectInWCS.center);
		Assert.Equal(1, ran);
		Assert.Equal(1, returned);
		// The button runs its own delegate, then Return, and the dialog is destroyed.
		Assert.True(dialog.IsNULL());
		Tap(new Vector2(10, 10));
		// After the dialog closes, taps reach the button again.
		Assert.Equal(1, below);
	}

	[Fact]
	public void CoroutineLerpsReachTheirTargetOverFrames()
	{
		UINode screen = StartScreen();
		screen.StartCoroutine(Coroutines.ColorLerp(screen, Color.clear, Color.white, 0.5f));
		screen.StartCoroutine(Coroutines.ScaleEaseOutCirc(screen.transform, Vector2.one, new Vector2(2, 3), 0.5f));
		EngineDriver.Step();
		// After one step both lerps are partway.
		Assert.InRange(screen.Alpha, 0.01f, 0.99f);
		Assert.InRange(screen.transform.localScale.x, 1.01f, 1.99f);
		EngineDriver.Run(20);
		Assert.Equal(Color.white, screen.Color);
		// Both lerps end exactly on their targets; the z scale stays 1.
		Assert.Equal(new Vector3(2, 3, 1), screen.transform.localScale);
	}

	private class TestView : MultiviewNode
	{
		public readonly List<KeyCode> Keys = new List<KeyCode>();
		public bool Detached;
		public override UIEventType SupportEvents { get { return base.SupportEvents | UIEventType.Input; } }
		/// <summary>
		/// Removes itself on detach, so a detached view does not stay in the scene.
		/// </summary>
		public override void OnDetachView() { base.OnDetachView(); Detached = true; Remove(); }
		/// <summary>
		/// UseEvent consumes the key, so it goes no further than this view.
		/// </summary>
		public override void OnProcessEvent(UIEvent _Event) { Keys.Add(_Event.KeyCode); UseEvent(_Event); }
	}

	[Fact]
	public void MultiviewAttachesSwitchesAndDetachesViewsAndKeysReachTheShownOne()
	{
		StartBare();
		TestView first = MenuUtils.DetachAllAndAttachNew<TestView>(MultiviewSlot.TopLeft);
		TestView second = MultiviewManager.instance.AttachView<TestView>(MultiviewSlot.TopRight);
		Assert.Equal(new MultiviewNode[] { first, second }, MultiviewManager.instance.Views);
		Assert.Equal(MultiviewSlot.TopRight, second.Slot);
		Assert.Equal(MultiviewSlot.TopRight, MultiviewManager.instance.GetSlotByView(second));

		Input.PressKey(KeyCode.Escape);
		EngineDriver.Step();
		MultiviewManager.instance.SwitchToView(MultiviewSlot.TopRight);
		Input.PressKey(KeyCode.Return);
		EngineDriver.Step();
		// Escape went to first, which stayed current after second was attached; Return went to
		// second after the switch.
		Assert.Equal(new List<KeyCode> { KeyCode.Escape }, first.Keys);
		Assert.Equal(new List<KeyCode> { KeyCode.Return }, second.Keys);

		MenuUtils.DetachAllAndAttachNew<TestView>(MultiviewSlot.TopLeft);
		Assert.True(first.Detached && second.Detached);
		// Detaching clears the view's slot to INVALID, and only the newly attached view remains.
		Assert.Equal(MultiviewSlot.INVALID, second.Slot);
		Assert.Null(MultiviewManager.instance.GetViewInSlot(MultiviewSlot.TopRight));
		Assert.Single(MultiviewManager.instance.Views);
	}

	[Fact]
	public void TextFieldsTakeTypingAndSwitchAndConfirm()
	{
		UINode screen = StartScreen();
		UITextField login = UITextField.Create(screen, "login", new Rect(100, 100, 300, 50), "a", "email", UIStyle.none, 5, true, UIKeyboardType.Email, true);
		UIPassField pass = UIPassField.Create(screen, "pass", new Rect(100, 200, 300, 50), string.Empty, "password", UIStyle.none, 10, true, UIKeyboardType.Password);
		login.BecomeFocusController(screen.UniqueID);
		pass.BecomeFocusController(screen.UniqueID);
		List<string> changes = new List<string>(), confirmed = new List<string>();
		List<Rect> keyboard = new List<Rect>();
		login.TextChanged += changes.Add;
		login.ControlSwitchRequested += pass.StartEditing;
		login.KeyboardRectChanged += keyboard.Add;
		pass.EditingEndedChangesConfirmed += confirmed.Add;

		Tap(new Vector2(150, 120));
		Assert.Equal(432f, keyboard[0].y);
		Input.TypeText("bcdefg");
		EngineDriver.Step();
		Input.PressKey(KeyCode.Backspace);
		EngineDriver.Step();
		// The login field starts as "a" with a limit of 5, so typing "bcdefg" gives "abcde" and
		// drops the rest; Backspace then gives "abcd".
		Assert.Equal(new List<string> { "abcde", "abcd" }, changes);
		Input.PressKey(KeyCode.Tab);
		EngineDriver.Step();
		Assert.False(login.IsEditing);
		// Tab raises ControlSwitchRequested, which is wired to pass.StartEditing. The login field
		// stops editing and reports a zero-height keyboard rect.
		Assert.Equal(0f, keyboard[keyboard.Count - 1].height);
		Input.TypeText("pw");
		EngineDriver.Step();
		Input.PressKey(KeyCode.Return);
		EngineDriver.Step();
		Assert.Equal("abcd", login.Text);
		// The password field shows one star per character.
		Assert.Equal("**", pass.DisplayText);
		// Return confirms the text once and ends editing.
		Assert.Equal(new List<string> { "pw" }, confirmed);
		Assert.False(pass.IsEditing);
	}

	private class Animated : UINode
	{
		/// <summary>
		/// The attribute maps curves on m_Fade onto Alpha, so a 0 to 0.5 curve sampled at 0.5 sets
		/// Alpha to 0.25.
		/// </summary>
		[UIAnimator.AnimationProperty("Alpha")] public float m_Fade;
		public bool m_Flag;
	}

	[Fact]
	public void AnimatorSamplesClipCurvesOntoTheNode()
	{
		UINode screen = StartScreen();
		Animated node = UITools.CreateObject<Animated>(screen, "animated");
		UIAnimator.NodeAnimationBinding binding = new UIAnimator.NodeAnimationBinding() { Node = node, Transform = node.transform };
		System.Func<string, string, float, float, UIAnimator.AnimationCurveInfo> curve = (type, path, from, to) =>
			new UIAnimator.AnimationCurveInfo() { Type = type, PropertyName = path, Curve = new AnimationCurve(new Keyframe(0, from), new Keyframe(1, to)) };
		binding.Curves.Add(curve("UnityEngine.Transform", "m_LocalPosition.x", 0, 100));
		binding.Curves.Add(curve("UnityEngine.GameObject", "m_IsActive", 1, 0));
		binding.Curves.Add(curve("UINode", "m_Fade", 0, 0.5f));
		binding.Curves.Add(curve("UINode", "Color.g", 1, 0));
		binding.Curves.Add(curve("UINode", "m_Flag", 0, 1));
		// A curve for an unknown type must not stop the other curves from being sampled.
		binding.Curves.Add(curve("NoSuchType", "x", 0, 1));

		// Each curve is a straight line between two keys, so sampling at 0.5 gives midpoints: x
		// 50, Color.g 0.5 and m_Flag read as true.
		AnimatorUtillity.Sample(binding, 0.5f);
		Assert.Equal(50f, node.Offset.x);
		Assert.True(node.gameObject.activeSelf);
		Assert.Equal(0.25f, node.Alpha);
		Assert.Equal(0.5f, node.Color.g);
		Assert.True(node.m_Flag);
		AnimatorUtillity.Sample(binding, 1f);
		Assert.False(node.gameObject.activeSelf);
		// SetProperty returns false for a member the node does not have.
		Assert.False(AnimatorUtillity.SetProperty(node, "NoSuchMember", 1f));
	}

	[Fact]
	public void BatteryWarningFollowsTheChargeLevel()
	{
		// The charge is set before the start, so the warning is there from the first frames.
		Device.HWUtilsJava.ChargeLevel = 0.05f;
		StartBare();
		EngineDriver.Step();
		Assert.Equal(UICamera.viewPort, Find<UIImage>("battery_icon").RectInWCS);

		Device.HWUtilsJava.ChargeLevel = 0.01f;
		Assert.True(EngineDriver.RunUntil(() => Find<UIImage>("battery_icon") != null && Find<UIImage>("battery_icon").Rect.width == 640f, 400));
		// At 1% the icon shrinks to 640 × 360, centred in the 1280 × 720 viewport: (1280 − 640)/2
		// = 320, (720 − 360)/2 = 180.
		Assert.Equal(new Rect(320, 180, 640, 360), Find<UIImage>("battery_icon").Rect);

		Device.HWUtilsJava.ChargeLevel = 0.5f;
		Assert.True(EngineDriver.RunUntil(() => GameObject.Find("battery_warning") == null, 400));
		Device.HWUtilsJava.ChargeLevel = 0f;	// no reading: no warning
		EngineDriver.Run(350);
		Assert.Null(GameObject.Find("battery_warning"));
		// Full charge is restored so the tests that follow start without a warning.
		Device.HWUtilsJava.ChargeLevel = 1f;
	}

	[Fact]
	public void HoverButtonCyclesOnATapAndPicksFromItsListOnAHold()
	{
		UINode screen = StartScreen();
		List<int> picked = new List<int>();
		UISelectButtonHover button = UISelectButtonHover.Create(screen, "hover", new Rect(100, 100, 200, 50), "Seats",
			new List<string> { "A", "B", "C" }, UIRender.GetStyle("lobby_menu_select_button_child"), picked.Add, null);
		Tap(new Vector2(200, 125));
		// A quick tap moves to the next state, index 1.
		Assert.Equal(new List<int> { 1 }, picked);
		Assert.Null(GameObject.Find("C.state"));

		Down(new Vector2(200, 125));
		EngineDriver.Run(35);					// held past a second: the list shows
		Assert.NotNull(GameObject.Find("C.state"));
		Move(new Vector2(200, 277));
		Up(new Vector2(200, 277));				// released over the third entry
		Assert.Equal(new List<int> { 1, 2 }, picked);
		Assert.Equal("C", Find<UIText>("select_button_state_label").Text);
		EngineDriver.Run(25);
		Assert.Null(GameObject.Find("C.state"));	// faded out and hidden

		Tap(new Vector2(200, 125));				// wraps to the first state
		Assert.Equal(0, button.CurrentState);
	}

	[Fact]
	public void TournamentButtonsCloseAndOpenTheirDialogs()
	{
		UINode screen = StartScreen();
		int closed = 0;
		// closed counts the close callback, which each opening button runs.
		UITournamentButtons.Create(screen, UICamera.viewPort, () => closed++, false);
		Assert.Equal(Language.Get("TOURNAMENTS_SITNGO_DESCRIPTION"), Find<UIText>("leftHolderLabel").Text);

		Tap(Find<UIButton>("tournaments_sit_button").RectInWCS.center);
		Assert.Equal(1, closed);
		Assert.NotNull(GameObject.Find(UIDialogSitnGo.ID));
		Tap(Find<UIButton>("button_0").RectInWCS.center);
		// button_0 closes the Sit'n'Go dialog.
		Assert.Null(GameObject.Find(UIDialogSitnGo.ID));

		Account.instance.EnableMultiview = false;
		Tap(Find<UIButton>("tournaments_shootout_button").RectInWCS.center);
		// Without multiview, the shootout button starts the multiview tutorial instead of the
		// dialog.
		Assert.True(UIMultiviewTutorial.TutorialInProgress());
		UIMultiviewTutorial.KillTutorial();
		EngineDriver.Step();
		Account.instance.EnableMultiview = true;
		Tap(Find<UIButton>("tournaments_shootout_button").RectInWCS.center);
		// closed is 3 because both shootout taps ran the close callback, with and without
		// multiview.
		Assert.Equal(3, closed);
		Assert.NotNull(GameObject.Find(UIDialogShootout.ID));
		Assert.False(UIMultiviewTutorial.TutorialInProgress());
		Account.instance.EnableMultiview = false;
	}

	[Fact]
	public void DialogOfAViewHidesWhileTheViewIsHiddenAndClosesFromItsFrame()
	{
		StartBare();
		MenuUtils.DetachAllAndAttachNew<TestView>(MultiviewSlot.TopLeft);
		MultiviewManager.instance.AttachView<TestView>(MultiviewSlot.TopRight);
		// HideIfHidden ties the dialog to the view current when it opens, which is the TopLeft
		// view.
		UIDialogModal dialog = UIDialogText.Instantiate(UIDialogModal.DEFAULT_ID, "Title", "Text", false, UIDialog.BehaviourType.HideIfHidden, true);
		Assert.Equal(Language.Get("GENERAL_OK"), Find<UIButton>("button_0").Text);

		MultiviewManager.instance.SwitchToView(MultiviewSlot.TopRight);
		EngineDriver.Step();
		// Switching to the other view hides the dialog's content; switching back shows it again,
		// so its close button can be tapped.
		Assert.False(dialog.Content.IsActiveSelf);
		MultiviewManager.instance.SwitchToView(MultiviewSlot.TopLeft);
		EngineDriver.Step();
		Tap(Find<UIButton>("button_close").RectInWCS.center);
		Assert.True(dialog.IsNULL());
	}
}
