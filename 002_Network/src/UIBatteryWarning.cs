/*
 * Shows a blinking battery icon over the whole screen that ignores input. Instantiate builds the
 * image and turns events off. DoAwake registers the render group at BatteryWarning priority and
 * keeps the object across scene loads, and DoDestroy unregisters it.
 */
using UnityEngine;

public class UIBatteryWarning : UINode {
	private const float ANIMATION_PERIOD = 1.0F;
	private const float VISIBILITY_TIME = 0.3F;

	public UIBatteryWarning() {
	}

	public static UIBatteryWarning Instantiate(bool _Critical) { 
		var _BatteryWarning = Utility.CreateObject<UIBatteryWarning>(null, "battery_warning");
		_BatteryWarning.Create(_Critical);
		_BatteryWarning.IgnoreEvents = true;
		return _BatteryWarning;
	}

	private void Create(bool _Critical) {
		// The critical icon is centred at half the viewport's width and height. For a 1024x768
		// viewport at the origin this gives (256, 192, 512, 384), while the low-battery icon fills
		// the whole viewport.
		UIImage.Create(
			this, 
			"battery_icon", 
			_Critical ? new Rect(UICamera.viewPort.center.x - UICamera.viewPort.width / 4F, UICamera.viewPort.center.y - UICamera.viewPort.height / 4F, UICamera.viewPort.width / 2F, UICamera.viewPort.height / 2F) : UICamera.viewPort,
			UIRender.GetStyle(_Critical ? "battery_critical" : "battery_low")
		);
	}

	private void Update() {
		// The icon is shown for the first 0.3 s of each 1 s period. At Time.time 2.25 the
		// remainder 0.25 is ≤ 0.3, so it is visible, and at 2.5 it is hidden.
		SetAlpha(Time.time % ANIMATION_PERIOD <= VISIBILITY_TIME ? 1 : 0);
	}

	protected override void DoAwake() {
		base.DoAwake();
			
		UIRender.RegisterGroup(this, UICamera.viewPort, UIPriority.BatteryWarning);

		DontDestroyOnLoad(this);
	}

	protected override void DoDestroy() {
		base.DoDestroy();

		UIRender.UnregisterGroup(this);
	}

	public override UIEventType SupportEvents {
		get {
			return UIEventType.Invalid;
		}
	}

	#region Private methods

	private void CreateView() {
	}

	#endregion

}
