/*
 * One reward tier of a weekly tournament, covering places FirstPlace to LastPlace, parsed from
 * XML, with an icon chosen by its main reward type.
 */
using System.Xml.Linq;

public class WeeklyTournamentRank
{
	public int Number;
	public int FirstPlace;
	public int LastPlace;
	public int RewardCupId;
	public int RewardChips;
	public int RewardGold;
	public string RewardProperty;
	public RewardType MainReward;
	public int RewardPicID; // Picture id for reward

	public WeeklyTournamentRank()
	{
	}

	public WeeklyTournamentRank(XElement _rankElem)
	{
		this.Number = _rankElem.GetIntAttr("VALUE");
		this.FirstPlace = _rankElem.GetIntAttr("FROM");
		this.LastPlace = _rankElem.GetIntAttr("TO");
		this.RewardCupId = _rankElem.GetIntAttr("CUP");
		this.RewardChips = _rankElem.GetIntAttr("CHIPS");
		this.RewardGold = _rankElem.GetIntAttr("GOLD");
		this.RewardProperty = _rankElem.GetStrAttr("PROPERTY");
		this.MainReward = _rankElem.GetEnumAttr("MAIN_REWARD", RewardType.Cup);
		this.RewardPicID = _rankElem.GetIntAttr("REWARD_PIC_ID", 0);
	}

	public enum RewardType
	{
		Chips = 0,
		Gold,
		Property,
		Cup
	}

	/// <summary>
	/// Cups use the cup atlas, properties use the shop item's icon, and chips and gold use the
	/// weekly reward picture id; a cup id of 0, an empty property or an unknown shop item yields
	/// null.
	/// </summary>
	public UIStyle GetIcon()
	{
		switch (MainReward)
		{
		case RewardType.Cup:
			if (RewardCupId != 0)
			{
				return AtlasManager.instance.PrefetchCupIcon(CupManager.instance.GetCupInfo(RewardCupId));
			}
			break;
		case RewardType.Property:
			if (!string.IsNullOrEmpty(RewardProperty))
			{
				ShopItem item = ShopManager.instance.GetItemByTypeID(RewardProperty);
				if (item != null)
				{
					return AtlasManager.instance.PrefetchStoreItemIcon(item.Icon);
				}
			}
			break;
		case RewardType.Chips:
		case RewardType.Gold:
			return AtlasManager.instance.PrefetchWeeklyTnRewardIcon(RewardPicID);
		}
		return null;
	}
}
