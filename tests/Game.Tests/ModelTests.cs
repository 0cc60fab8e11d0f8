/*
 * Feeds hand-written XML into the model classes without a server, checking parsed values, defaults
 * for missing attributes and the exceptions bad input raises. Assert.Throws matches the exact
 * exception type, so Throws<Exception> means a plain Exception and not a subclass. The shop test
 * starts the game before using the catalogue. The language test clears two private static caches
 * by reflection so the next lookup reloads the strings for a new device language. The strings test
 * scans the source tree for string keys and checks every strings file holds them. The include test
 * loads a temporary file tree through XmlUtility.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

/// <summary>
/// The server's XML read into the data models, the strings table and the XML includes.
/// </summary>
public class ModelTests
{
	/// <summary>
	/// XElement.Parse throws XmlException on malformed text, so a typo in a snippet fails the test
	/// before any model code runs.
	/// </summary>
	private static XElement X(string _Xml) { return XElement.Parse(_Xml); }

	[Fact]
	public void PlayerAndStatsParse()
	{
		// With no game ID given, PlayerStats comes from the STATS with GID 1 (9 games, best win
		// 500). ONLINE 2 reads as BLACKJACK.
		PlayerInfo player = PlayerInfo.Parse(X("<PLAYER ID='7' NICK='Ann' AMOUNT='150' LEVEL='3' ONLINE='2'><GAMESTATS><STATS GID='2' GAMES='4'/><STATS GID='1' GAMES='9' GAMESWON='2' BESTWIN='500'/></GAMESTATS></PLAYER>"));
		Assert.Equal((ulong)7, player.ID);
		Assert.Equal(150, player.RealAmount);
		Assert.Equal(GameID.BLACKJACK, player.OnlineGID);
		Assert.Equal(9, player.PlayerStats.Games);
		Assert.Equal(500, player.PlayerStats.BestWin);
		// Passing BLACKJACK picks the GID 2 STATS instead, giving 4 games.
		Assert.Equal(4, PlayerInfo.Parse(X("<PLAYER ID='7' AMOUNT='1'><GAMESTATS><STATS GID='2' GAMES='4'/></GAMESTATS></PLAYER>"), GameID.BLACKJACK).PlayerStats.Games);
		// CopyFrom returns the instance it copied into, so the call chains.
		Assert.Equal("Ann", new PlayerInfo().CopyFrom(player).Nick);
		Assert.Null(PlayerInfo.Parse(null));
		Assert.Throws<FormatException>(() => PlayerInfo.Parse(X("<PLAYER ID='x' AMOUNT='1'/>")));

		PlayerStatsInfo stats = new PlayerStatsInfo(X("<PLSTATS GAMES='12' GAMESWON='5'/>"));
		PlayerStatsInfo clone = stats.Clone();
		Assert.Equal(new[] { 12, 5 }, new[] { clone.Games, clone.GamesWon });
		// Missing attributes read as 0.
		Assert.Equal(0, new PlayerStatsInfo(X("<PLSTATS/>")).Games);
	}

	[Fact]
	public void PropertiesRegionAndQuestsParse()
	{
		Property[] properties = Property.ParseAll(X("<P><PROPERTY TYPEID='hat' BOUGHT='3' GIVEN='2'/><PROPERTY TYPEID='car'/></P>").Elements());
		// The count of a property adds BOUGHT and GIVEN, 3 + 2 = 5. An absent type gives a count
		// of 0, not null.
		Assert.Equal(5, Property.GetPropertyByTypeID(properties, "hat").Count);
		Assert.Equal(0, Property.GetPropertyByTypeID(properties, "boat").Count);
		Assert.Empty(Property.ParseAll(null));
		// A null element raises a plain Exception, while ParseAll(null) above gives an empty
		// array.
		Assert.Throws<Exception>(() => new Property((XElement)null));

		Assert.Equal(RegionSettingsType.Default, RegionSettings.Parse(null).Type);
		Assert.Equal(RegionSettingsType.Default, RegionSettings.Parse(X("<REGION TYPE='unknown'/>")).Type);

		// NAME is percent-decoded and its {0} filled with REQUIRED, so "Win%20%7B0%7D%20chips"
		// becomes "Win 5000 chips". TYPE 8 marks money progress; a missing TYPE does not.
		QuestInfo[] quests = QuestInfo.ParseAll(X("<QUESTS><QUEST ID='1' TYPE='8' NAME='Win%20%7B0%7D%20chips' REQUIRED='5000' CURRENT='10' DONE='1'><REWARD CHIPS='100' GOLD='2'/></QUEST><QUEST ID='2' NAME='ERROR' REQUIRED='99' CLAIMED='2'/></QUESTS>").Elements());
		Assert.Equal(2, quests.Length);
		Assert.True(quests[0].ProgressIsMoney);
		Assert.Equal("Win 5000 chips", quests[0].Description);
		Assert.Equal(new[] { 100, 2 }, new[] { quests[0].RewardChips, quests[0].RewardGold });
		Assert.True(quests[0].Done);
		Assert.False(quests[1].ProgressIsMoney);
		// The name ERROR becomes the strings table's text for that key, "Error".
		Assert.Equal("Error", quests[1].Description);
		// CLAIMED set to 2 does not count as claimed, and with no REWARD element the rewards are
		// 0.
		Assert.False(quests[1].Claimed);
		Assert.Equal(0, quests[1].RewardChips);
		// UpdateProgress copies the other quest's current progress (10) into this one.
		quests[1].UpdateProgress(quests[0]);
		Assert.Equal(10, quests[1].CurrentProgress);
		Assert.Empty(QuestInfo.ParseAll(null));
		Assert.Throws<Exception>(() => QuestInfo.Parse(null));
	}

	/// <summary>
	/// Builds a bonus with 24 h (86400000 ms) until expiry, CURRENT_LEVEL 2 and four PRIZE elements
	/// over three levels; only the time until available varies.
	/// </summary>
	private static DailyBonusInfo Bonus(long _TillAvailable)
	{
		return new DailyBonusInfo(X("<DAILY_BONUS MILLIS_TILL_AVAILABLE='" + _TillAvailable + "' MILLIS_TILL_EXPIRED='86400000' MAX_LEVEL='5' CURRENT_LEVEL='2'>" +
			"<PRIZES LEVEL='1'><PRIZE ICON_ID='a' TYPE='CHIPS' QUANTITY='100'/></PRIZES>" +
			"<PRIZES LEVEL='2'><PRIZE ICON_ID='b' TYPE='Gift' HAPPENED='1'/><PRIZE ICON_ID='c' TYPE='chips'/></PRIZES>" +
			"<PRIZES LEVEL='3'><PRIZE ICON_ID='d' TYPE='gold'/></PRIZES></DAILY_BONUS>"));
	}

	[Fact]
	public void DailyBonusAvailabilityAndPrizes()
	{
		// A negative time until available means the bonus can be taken now.
		DailyBonusInfo ready = Bonus(-1000);
		Assert.True(ready.IsAvailable);
		// With CURRENT_LEVEL 2 and the bonus available, Level reads 1.
		Assert.Equal(1, ready.Level);
		// Prizes flattens every level's PRIZE elements: 1 + 2 + 1 = 4.
		Assert.Equal(4, ready.Prizes.Length);
		Assert.Equal("b", ready.NextPrize.Id);
		// Winner is the prize marked HAPPENED, with TYPE lowercased from "Gift".
		Assert.Equal("gift", ready.Winner.Type);
		// Notification is the expiry time while the bonus is available and the availability time
		// while it is not.
		Assert.Equal(ready.Expires, ready.Notification);
		DailyBonusInfo later = Bonus(3600000);
		Assert.False(later.IsAvailable);
		Assert.Equal(later.Available, later.Notification);
		Assert.Throws<ArgumentNullException>(() => new DailyBonusInfo(null));
	}

	[Fact]
	public void ShopCatalogueGroupsPropertiesAndGivesPrizeKindsAndRankIcons()
	{
		TestSetup.StartGame();
		Property[] properties = Property.ParseAll(X("<P><PROPERTY TYPEID='vip_card'/><PROPERTY TYPEID='gift_rose'/><PROPERTY TYPEID='unknown'/></P>").Elements());
		// Of the three properties only vip_card belongs to group 2; an unknown type ID is in no
		// group.
		Assert.Equal(new[] { "vip_card" }, Property.GetPropertyByGroup(properties, new ShopClass(2)).Select(p => p.TypeID));
		Assert.True(new DailyBonusInfo.Prize(X("<PRIZE ICON_ID='vip_card' TYPE='Property'/>"), 1).IsProperty);
		DailyBonusInfo.Prize gift = new DailyBonusInfo.Prize(X("<PRIZE ICON_ID='gift_rose' TYPE='gift'/>"), 1);
		Assert.True(gift.IsGift && !gift.IsProperty);
		// A property prize whose ID the catalogue lacks counts as a gift. TYPE is matched
		// regardless of case ("Property", "property").
		Assert.True(new DailyBonusInfo.Prize(X("<PRIZE ICON_ID='unknown' TYPE='property'/>"), 1).IsGift);
		Assert.False(new DailyBonusInfo.Prize(X("<PRIZE ICON_ID='x' TYPE='chips'/>"), 1).IsGift);

		WeeklyTournamentRank rank = new WeeklyTournamentRank(X("<RANK VALUE='1' FROM='1' TO='1' CUP='0' CHIPS='0' GOLD='0' PROPERTY='vip_card' MAIN_REWARD='Property'/>"));
		Assert.NotSame(UIStyle.none, rank.GetIcon());
		rank.RewardProperty = "unknown";
		// An unknown reward property gives no icon at all, while a known one gives an icon other
		// than UIStyle.none.
		Assert.Null(rank.GetIcon());
	}

	[Fact]
	public void WeeklyTournamentsTimesRanksAndPlaces()
	{
		// Given in the order 2, 1, 0, the tournaments come back in ascending ID order, which here
		// is also start order: finished, running, upcoming.
		WeeklyTournamentInfo[] all = WeeklyTournamentInfo.ParseAll(X("<T><TN ID='2' TITLE='Next' MILLIS_TILL_START='3600000' MILLIS_TILL_FINISH='7200000'/>" +
			"<TN ID='1' TITLE='Now' CUP='4' MILLIS_TILL_START='-3600000' MILLIS_TILL_FINISH='3600000' MILLIS_BANNER_DURATION='1000'/><TN ID='0' TITLE='Old' MILLIS_TILL_START='-7200000' MILLIS_TILL_FINISH='-3600000'/></T>").Elements());
		Assert.Equal(new[] { 0, 1, 2 }, all.Select(t => t.ID));
		Assert.True(all[0].IsPrevious && !all[0].IsActive);
		Assert.True(all[1].IsActive && all[1].FinishedRecently);
		// The running one carries MILLIS_BANNER_DURATION 1000. The upcoming one, without it, gets
		// 172800000 ms, i.e. 48 h.
		Assert.Equal(1000, all[1].StartShowBannerTimeMs);
		// 59 minutes rather than 60, since time passes between parsing and the check.
		Assert.True(all[2].IsUpcoming && all[2].TimeToStart > TimeSpan.FromMinutes(59));
		Assert.Equal(172800000L, all[2].StartShowBannerTimeMs);
		all[1].SetTournamentJustFinished();
		Assert.True(all[1].IsPrevious);

		all[1].Ranks = X("<R><RANK VALUE='1' FROM='1' TO='1' CUP='3' CHIPS='0' GOLD='0' PROPERTY=''/><RANK VALUE='2' FROM='2' TO='10' CUP='0' CHIPS='500' GOLD='0' PROPERTY='' MAIN_REWARD='Chips'/></R>")
			.Elements().Select(r => new WeeklyTournamentRank(r)).ToArray();
		// The first rank has no MAIN_REWARD; with CUP 3 its main reward reads as Cup.
		Assert.Equal(WeeklyTournamentRank.RewardType.Cup, all[1].GetRankByPlace(1).MainReward);
		// Place 7 falls within FROM 2 to TO 10, so the second rank's 500 chips apply. Place 0
		// matches no rank and gives null.
		Assert.Equal(500, all[1].GetRankByPlace(7).RewardChips);
		Assert.Null(all[1].GetRankByPlace(0));
		// A RANK with only VALUE fails on a missing numeric attribute with FormatException.
		Assert.Throws<FormatException>(() => new WeeklyTournamentRank(X("<RANK VALUE='1'/>")));

		WeeklyTournamentPlace[] places = WeeklyTournamentPlace.ParseAll(X("<TOP><PLACE VALUE='1'><PLAYER ID='5' AMOUNT='0'/></PLACE><PLACE VALUE='2'><PLAYER ID='6' AMOUNT='0'/></PLACE></TOP>"));
		Assert.Equal(new ulong[] { 5, 6 }, places.Select(p => p.Player.ID));
		Assert.Empty(WeeklyTournamentPlace.ParseAll(null));
	}

	[Fact]
	public void TablesAndGameEvents()
	{
		// GID 1 gives a poker table; its PLAYER children decide HasPlayer, and SB/BB print as
		// "5/10".
		TableInfo table = TableInfo.Parse(X("<DESK ID='9' GID='1' SB='5' BB='10' PLACES='6' MINBUYIN='100' MAXBUYIN='1000'><PLAYER ID='5'/><PLAYER ID='6'/></DESK>"), false);
		PokerTableInfo poker = Assert.IsType<PokerTableInfo>(table);
		Assert.True(poker.HasPlayer(6) && !poker.HasPlayer(7));
		Assert.Equal("5/10", poker.BlindsToString());
		Assert.Equal(1000, poker.Buyin.MaxBuyin);
		// A TNID attribute makes it a tournament table.
		Assert.IsType<PokerTournamentTableInfo>(TableInfo.Parse(X("<DESK ID='1' GID='1' TNID='3'/>"), false));
		Assert.True(TableInfo.Parse(X("<DESK ID='2' GID='3' SINGLE='1'/>"), false).IsSingle);
		Assert.Null(TableInfo.Parse(null, true));
		// The second argument decides null input: true gives null, false throws.
		Assert.Throws<Exception>(() => TableInfo.Parse(null, false));

		PlayNowEventArgs playNow = new PlayNowEventArgs(table);
		Assert.Equal((ulong)9, playNow.TableID);
		ChatMessageEventArgs chat = new ChatMessageEventArgs(9, new ChatText() { Nick = "Ann", Text = "hi" });
		// The 2 ms pause makes the second event's timestamp later. CompareTo orders by timestamp,
		// and any event sorts after null.
		System.Threading.Thread.Sleep(2);
		ChatMessageEventArgs later = new ChatMessageEventArgs(9, chat.Text);
		Assert.True(chat.CompareTo(later) < 0 && later.CompareTo(chat) > 0 && chat.CompareTo(null) > 0);
		GameEventArgs copy = chat.Clone();
		Assert.Equal(chat.Timestamp, copy.Timestamp);
		// Clone keeps the timestamp and shares the same Text object.
		Assert.Same(chat.Text, ((ChatMessageEventArgs)copy).Text);
		Assert.Null(new GameGiftReceivedEventArgs(9, "rose", 1, 2).Clone());
		ChatMessageEventArgs raised = null;
		Action<ChatMessageEventArgs> handler = a => raised = a;
		EventSink.ChatMessage += handler;
		// Invoke raises the EventSink event matching the event's type with the copy itself.
		copy.Invoke();
		EventSink.ChatMessage -= handler;
		Assert.Same(copy, raised);
	}

	private static void DeviceLanguage(string _Name)
	{
		Device.HWUtilsJava.Language = _Name;
		// Both caches are private statics cleared by reflection, so the next Language call
		// recomputes the language and reloads the strings. A renamed field makes GetField return
		// null and the call throw.
		typeof(HWUtils).GetField("m_CurrentLanguage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(Language).GetField("s_Strings", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	[Fact]
	public void LanguageTextsInTheDeviceLanguage()
	{
		string saved = Device.HWUtilsJava.Language;
		DeviceLanguage("Русский");
		Assert.Equal("Ошибка", Language.Get("ERROR"));
		DeviceLanguage("Klingon");
		// A language with no strings file falls back to English.
		Assert.Equal("Error", Language.Get("ERROR"));
		Assert.Equal("Ann is online", Language.Format("NOTIFICATION_MESSAGE_ONLINE", "Ann"));
		Assert.Equal("NO_SUCH_KEY", Language.Get("NO_SUCH_KEY"));
		// With these extra arguments a missing key gives null instead of the key itself.
		Assert.Null(Language.Get("NO_SUCH_KEY", true, null));
		DeviceLanguage(saved);
	}

	[Fact]
	public void EveryStringsFileHoldsEveryKeyTheCodeAsks()
	{
		string root = AppContext.BaseDirectory;
		// Climbs from the output folder until the solution file is found, taken as the repository
		// root.
		while (!File.Exists(Path.Combine(root, "Game.slnx")))
			root = Path.GetDirectoryName(root);
		// The keys: literals among the arguments of Language.Get/Format and of the calls that hand their key on to them
		HashSet<string> keys = new HashSet<string>();
		// The first pattern uses .NET balancing groups: each "(" pushes onto d, each ")" pops it,
		// and (?(d)(?!)) fails when d is not empty, so nested parentheses in the arguments end at
		// the call's own ")". The second pattern keeps quoted literals of capitals, digits and
		// underscores that start with a letter and do not end with an underscore.
		foreach (string file in new[] { "001_Miravel", "002_Network" }.SelectMany(d => Directory.GetFiles(Path.Combine(root, d, "src"), "*.cs", SearchOption.AllDirectories)))
			foreach (Match call in Regex.Matches(File.ReadAllText(file), @"(Language\.Get|Language\.Format|QuitToMenu|IsEnoughChips)\((?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!))\)"))
				foreach (Match key in Regex.Matches(call.Value, "\"([A-Z][A-Z0-9_]*[A-Z0-9])\""))
					keys.Add(key.Groups[1].Value);
		// Guards the scan itself: a broken pattern or path would find no keys and let every file
		// pass.
		Assert.Contains("DIALOG_LEAVE_TABLE_TITLE", keys);
		string[] files = Directory.GetFiles(Path.Combine(root, "002_Network", "Resources", "Strings"), "*.txt");
		// Keys made of a prefix and a value (GAME_NAME_POKER, RANDOM_HINT_1, ...) are English's: every file holds those too
		keys.UnionWith(File.ReadAllLines(files.Single(f => Path.GetFileName(f) == "en.txt")).Where(l => l.Contains('=')).Select(l => l.Split('=')[0]));
		foreach (string file in files)
		{
			HashSet<string> held = new HashSet<string>(File.ReadAllLines(file).Where(l => l.Contains('=')).Select(l => l.Split('=')[0]));
			// The file name prefix makes a failure show which file lacks which keys, sorted; a
			// passing file compares equal to just its name and colon.
			Assert.Equal(Path.GetFileName(file) + ":", Path.GetFileName(file) + ":" + string.Join(" ", keys.Where(k => !held.Contains(k)).OrderBy(k => k)));
		}
	}

	[Fact]
	public void XmlIncludesAreResolved()
	{
		// A GUID in the folder name keeps runs apart.
		string folder = Path.Combine(Path.GetTempPath(), "xmlinc" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(folder, "sub"));
		File.WriteAllText(Path.Combine(folder, "main.xml"), "<ROOT><A/><INCLUDE FILE='sub/part.xml'/><INCLUDE FILE='sub/list.xml' NODE='LIST/ITEMS'/></ROOT>");
		// "inner.xml" is resolved against sub, the folder of the including file, not against
		// main.xml's folder.
		File.WriteAllText(Path.Combine(folder, "sub", "part.xml"), "<PART><INCLUDE FILE='inner.xml'/></PART>");
		File.WriteAllText(Path.Combine(folder, "sub", "inner.xml"), "<INNER/>");
		File.WriteAllText(Path.Combine(folder, "sub", "list.xml"), "<LIST><ITEMS><I N='1'/><I N='2'/></ITEMS></LIST>");
		XDocument doc = XmlUtility.LoadXDocument(Path.Combine(folder, "main.xml"));
		// The document is already in memory, so the folder can go before the assertion.
		Directory.Delete(folder, true);
		Assert.Equal("<ROOT><A /><PART><INNER /></PART><I N=\"1\" /><I N=\"2\" /></ROOT>", doc.Root.ToString(SaveOptions.DisableFormatting));
	}
}
