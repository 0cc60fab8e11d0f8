using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using LinqTools;

/// <summary>
/// <see cref="Quest"/> data
/// </summary>
public class QuestInfo {
    /// <summary>
    /// Unique quest identifier
    /// </summary>
    public ulong ID;

    /// <summary>
    /// Quest type
    /// </summary>
    public int Type;

    /// <summary>
    /// Description icon identifier
    /// </summary>
    public int Icon;

    /// <summary>
    /// Quest name description identifier
    /// </summary>
    public string Name;

    /// <summary>
    /// Network jump destination
    /// </summary>
    public string JumpDestination;

    /// <summary>
    /// Number of quest steps required to perform
    /// </summary>
    public int RequiredProgress;

    /// <summary>
    /// Number of quest steps performed
    /// </summary>
    public int CurrentProgress;

    /// <summary>
    /// Reward in chips
    /// </summary>
    public int RewardChips;

    /// <summary>
    /// Reward in gold
    /// </summary>
    public int RewardGold;

	/// <summary>
	/// Reward in tickets
	/// </summary>
	public int RewardTickets;

	/// <summary>
	/// Reward in weekly points
	/// </summary>
	public int RewardWeeklyPoints;

    /// <summary>
    /// If task was completed
    /// </summary>
    public bool Done;

    /// <summary>
    /// If player recieved reward for the quest
    /// </summary>
    public bool Claimed;

    /// <summary>
    /// Required progress above this value is treated as an amount of money rather than a step
    /// count.
    /// </summary>
    private const int MONEY_THRESOLD = 99;

    public bool ProgressIsMoney {
        get {
            // For example REQUIRED of 100 counts as money, while 99 does not.
            return (RequiredProgress > MONEY_THRESOLD);
        }
    }

    public string Description {
        get {
            // The Name is looked up as a text key and is also its own fallback when no translation
            // exists.
            string questDescription = Language.Get(Name, true, Name);
            // Only money quests insert RequiredProgress into the text as {0}, e.g. 5000 into "Win
            // {0} chips".
            return ProgressIsMoney ? string.Format(questDescription, RequiredProgress) : questDescription;
        }
    }

	public Color HaloColor {
		// The Type ranges are checked in ascending order, so each branch covers the types above
		// the previous limit; reordering them changes the colours.
		get {
			// texture_activity_event_rounds_buy = (225, 70, 255)
			if (Type <= 7) return new Color32(225, 70, 255, 255);
			// texture_activity_event_rounds_win = (225, 21, 0)
			if (Type <= 12) return new Color32(225, 21, 0, 255);
			// texture_activity_event_rounds_play = (0, 170, 255)
			if (Type <= 19) return new Color32(0, 170, 255, 255);
			// texture_activity_event_rounds_store = (45, 255, 0)
			if (Type <= 32) return new Color32(45, 255, 0, 255);
			// texture_activity_event_rounds_fb = (0, 170, 255)

			return new Color32(0, 170, 255, 255);
		}
	}


    /// <summary>
    /// Parse quest list
    /// </summary>
    /// <param name="_QuestsNode">Task tree index</param>
    /// <returns>List of tasks</returns>
    public static QuestInfo[] ParseAll(IEnumerable<XElement> _QuestsNode) {
		// Null or empty input gives an empty array, never null.
		if (_QuestsNode == null || !_QuestsNode.Any()) return new QuestInfo[0] ;
        var result = new List<QuestInfo>();

        foreach (var q in _QuestsNode) {
            var quest = Parse(q);
            // Parse throws rather than returning null, so this check never skips an item in
            // practice.
            if (quest != null) {
                result.Add(quest);
            }
        }

        return result.ToArray();
	}

    /// <summary>
    /// Missing attributes default to zero or empty; DONE and CLAIMED are true only when they equal
    /// exactly 1.
    /// </summary>
    public static QuestInfo Parse(XElement _QuestNode) {
        if (_QuestNode == null) {
            throw new Exception("Error in XML-response format: QUEST not found");
        }

        // The REWARD child is optional, and every reward field falls back to 0 when it is absent.
        var rewardNode = _QuestNode.Element("REWARD");

        return new QuestInfo() {
            ID               = _QuestNode.GetULongAttr ("ID"),
            Type             = _QuestNode.GetIntAttr ("TYPE", 0),
            Icon             = _QuestNode.GetIntAttr ("PIC_ID", 0),
            Name             = WWW.UnEscapeURL(_QuestNode.GetStrAttr ("NAME", string.Empty)),
            CurrentProgress  = _QuestNode.GetIntAttr ("CURRENT", 0),
            RequiredProgress = _QuestNode.GetIntAttr ("REQUIRED", 0),
            Done             = _QuestNode.GetIntAttr ("DONE", 0) == 1,
            Claimed          = _QuestNode.GetIntAttr ("CLAIMED", 0) == 1,
            JumpDestination  = _QuestNode.GetStrAttr ("TARGET", string.Empty),

            // RewardNode may be NULL
            RewardChips      = (rewardNode != null) ? rewardNode.GetIntAttr ("CHIPS", 0)  : 0,
            RewardGold       = (rewardNode != null) ? rewardNode.GetIntAttr ("GOLD", 0)   : 0,
            RewardTickets    = (rewardNode != null) ? rewardNode.GetIntAttr ("SCRATCH", 0): 0,
            RewardWeeklyPoints = (rewardNode != null) ? rewardNode.GetIntAttr ("WEEKLY_POINTS", 0): 0,
        };
    }

    public override string ToString() {
        return string.Format (
            "Quest #{0} type {1} ({2}) progress: {3}/{4} ({5}, {6}). Reward: {7} chips, {8} gold, {9} tickets ",
            ID,
            Type,
            Description,
            CurrentProgress,
            RequiredProgress,
            Done    ? "Done"    : "Incomplete",
            Claimed ? "Claimed" : "Unclaimed",
            RewardChips, RewardGold, RewardTickets
        );
    }

    /// <summary>
    /// Only mutable state is copied; the ID, type, name and reward values stay as they were parsed
    /// first.
    /// </summary>
    public void UpdateProgress(QuestInfo _newInfo) {
        CurrentProgress = _newInfo.CurrentProgress;
        Done = _newInfo.Done;
        Claimed = _newInfo.Claimed;
    }
}
