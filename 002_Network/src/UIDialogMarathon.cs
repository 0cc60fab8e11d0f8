using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The dialog of the marathon daily bonus: the marathon's days (the previous day's prize, today's and the next
/// one with its time left) and a button that claims today's prize.
/// </summary>
public static class UIDialogMarathon
{
	public const string ID = "UIDialogMarathon";

	/// <summary>
	/// Opens the dialog; opened automatically, it is not opened that way again.
	/// </summary>
	public static UIDialogModal Instantiate(bool _Automatically)
	{
		MarathonDailyBonus marathon = Account.instance.MarathonDailyBonus;
		if (_Automatically)
			marathon.Shown = true;
		string days = string.Join("\n", GetItems(marathon).Select(ItemToString).ToArray());
		UIContentButton claim = new UIContentButton() { Text = Language.Get("MARATHON_CLAIM"), Type = UIContentButton.ButtonType.Positive, Delegate = Claim, DontCloseOnPress = true };
		UIContentButton ok = new UIContentButton() { Text = Language.Get("GENERAL_OK"), HotKey = UnityEngine.KeyCode.Return };
		return UIDialogText.Instantiate(ID, Language.Get("MARATHON_TITLE"), days, new UIContentButton[] { ok, claim }, true, UIPriority.Dialog, UIDialog.BehaviourType.Nothing, true);
	}

	/// <summary>
	/// The marathon's days as the dialog shows them: the previous day's prize, today's, and the next with its time left.
	/// </summary>
	private static List<MarathonBonusItem> GetItems(MarathonDailyBonus _Marathon)
	{
		List<MarathonBonusItem> items = new List<MarathonBonusItem>();
		if (_Marathon.PreviousDayPrize != null)
			items.Add(new MarathonBonusItem(_Marathon.PreviousDayPrize, 0, false, false, true));
		if (_Marathon.CurrentDayPrize != null)
			items.Add(new MarathonBonusItem(_Marathon.CurrentDayPrize, 0, false, true));
		if (_Marathon.TimerDayPrize != null)
			items.Add(new MarathonBonusItem(_Marathon.TimerDayPrize, _Marathon.LeftTime));
		return items;
	}

	private static string ItemToString(MarathonBonusItem _Item)
	{
		string prize = _Item.IsGift ? Language.Get("MARATHON_GIFT") : _Item.IsProperty ? Language.Get("MARATHON_PROPERTY") : (_Item.CaptionBig + " " + _Item.CaptionSmall).Trim();
		string when = _Item.IsPrevious ? Language.Get("MARATHON_PREVIOUS") : _Item.IsCurrent ? Language.Get("MARATHON_TODAY")
			: Language.Format("MARATHON_TIME_LEFT", Utility.TimeSpanToWords(TimeSpan.FromSeconds(_Item.LeftTime)));
		return Language.Format("MARATHON_DAY", _Item.DayNumber) + ": " + prize + " (" + when + ")";
	}

	/// <summary>
	/// Claims today's prize: the server answers the balance and the new daily-bonus state, which the account takes,
	/// and the dialog shows the new days; a refusal shows the server's text.
	/// </summary>
	private static void Claim()
	{
		GameClient.instance.Send(new Network.Packets.TakeDailyBonus(delegate
		{
			Account.instance.MarathonDailyBonus.SaveClaimTime();
			Print.Log("Marathon prize taken, balance " + Account.instance.Info.RealAmount);
			Instantiate(false);
		}, delegate(string _Error)
		{
			Print.LogWarning("Marathon prize refused: " + _Error);
			UIDialogText.Instantiate(UIDialogModal.DEFAULT_ID, Language.Get("ERROR"), _Error, true, UIDialog.BehaviourType.Nothing);
		}));
	}
}
