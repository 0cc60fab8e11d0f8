/*
 * Parses a daily bonus XML element into times, level data and a flat list of prizes. Each prize is
 * tagged with the level of the PRIZES group it came from. Times arrive as millisecond offsets and
 * become absolute times when parsed; the read-only properties then compare them with the clock or
 * search the prize array. Prize.IsProperty and IsGift consult the shop manager on every read. When
 * the shop has no matching item they log a warning and treat the prize as not a property.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusInfo
{
	public readonly DateTime Available;
	public readonly DateTime Expires;
	public readonly int Level;
    public readonly int MaxLevel;
	public readonly int CurrentLevel;
	public readonly Prize[] Prizes;
    public readonly string DailyBonusType;

	public DailyBonusInfo(XElement _DailyBonus)
	{
		// A null element throws at once, so no half-filled object is built.
		if (_DailyBonus == null)
			throw new ArgumentNullException("Error in XML-response format: Node DAILY_BONUS not found");

		Available = HWUtils.getTime() + TimeSpan.FromMilliseconds(_DailyBonus.GetDoubleAttr("MILLIS_TILL_AVAILABLE"));
		Expires = HWUtils.getTime() + TimeSpan.FromMilliseconds(_DailyBonus.GetDoubleAttr("MILLIS_TILL_EXPIRED"));
		MaxLevel = _DailyBonus.GetIntAttr("MAX_LEVEL", 1);
        DailyBonusType = _DailyBonus.GetStrAttr("TYPE", string.Empty);
		CurrentLevel = _DailyBonus.GetIntAttr("CURRENT_LEVEL", 1);

		// Level starts at MaxLevel and drops to the smallest LEVEL among PRIZES groups; a group
		// without LEVEL takes the running minimum. With MaxLevel 7 and groups at 5 and 3, Level
		// ends at 3.
		Level = MaxLevel;
		var prizeList = new List<Prize>();
		foreach (var prizesNode in _DailyBonus.SelectElements("PRIZES"))
		{
			var prizesLevel = prizesNode.GetIntAttr("LEVEL", Level);
			Level = Mathf.Min(prizesNode.GetIntAttr("LEVEL", Level), Level);
			foreach (var prizeNode in prizesNode.SelectElements("PRIZE"))
				prizeList.Add(new Prize(prizeNode, prizesLevel));
		}
		Prizes = prizeList.ToArray();
	}

	public bool IsAvailable
	{
		get { return Available < DateTime.Now; }
	}

	public Prize Winner
	{
		// First throws when no prize has Happened set.
		get { return new List<Prize>(Prizes).First(p => p.Happened); }
	}

	public Prize NextPrize
	{
		// Throws like Winner when no prize sits at CurrentLevel.
		get { return new List<Prize>(Prizes).First(p => p.Level == CurrentLevel); }
	}
	
	public DateTime Notification
	{
		// Before the bonus opens this gives the opening time, after that the expiry time.
		get	{ return IsAvailable ? Expires : Available; }
	}

	public override string ToString()
	{
		return "DailyBonusInfo" + '\n' +
		       "Available: " + Available.ToString() + '\n' +
		       "Expires: " + Expires.ToString() + '\n' +
		       "Level: " + Level + '\n' +
		       "Prizes:" + '\n' +
		       string.Join("\n", new List<Prize>(Prizes).Select(p => p.ToString()).ToArray());
	}

	public class Prize
	{
		public readonly bool Happened;
		public readonly string Id;
		public readonly bool Border;
		public readonly string Type;
		public readonly string CaptionBig;
		public readonly string CaptionSmall;
		public readonly int Quantity;
		public readonly int Level;

		public Prize(XElement _PrizeNode, int _Level)
		{
			Happened     = _PrizeNode.GetBoolAttr("HAPPENED", false);
			Id           = _PrizeNode.GetStrAttr("ICON_ID");
			Border       = _PrizeNode.GetBoolAttr("BORDER", false);
			// Lower-cased so the string checks in IsGiftOrProperty match whatever casing the XML
			// uses.
			Type         = _PrizeNode.GetStrAttr("TYPE").ToLowerInvariant();
			CaptionSmall = _PrizeNode.GetStrAttr("CAPTION_SMALL", string.Empty);
			CaptionBig   = _PrizeNode.GetStrAttr("CAPTION_BIG", string.Empty);
			Quantity     = _PrizeNode.GetIntAttr("QUANTITY", 0);
			Level        = _Level;
		}

        public bool IsGift
        {
            // True for a gift or property type unless the shop item for Id is a property, so a
            // property type with no matching shop item counts as a gift.
            get { return IsGiftOrProperty && !IsProperty; }
        }

	    public bool IsProperty
	    {
	        get
	        {
	            if (!IsGiftOrProperty)
                { return false; }
                
                // Looked up on each read rather than stored at parse time.
                var item = ShopManager.instance.GetItemByTypeID(Id);
                if (item != null)
	            {
                    return item.IsProperty;
	            }
	            Print.LogWarning("Couldn't find shop item for id " + Id);
	            return false;
	        }
	    }

		private bool IsGiftOrProperty
		{
			get { return Type == "gift" || Type == "property"; }
		}
	}
}
