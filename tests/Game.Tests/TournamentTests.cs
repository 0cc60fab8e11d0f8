/*
 * The tests log in through LoginManager against StandInServers.GameServer and check what
 * TournamentManager, EventManager's tournament history and the account's MarathonDailyBonus make
 * of the login replies. Login blocks until the promise succeeds. Notice fetches the single saved
 * start notice for a tournament ID. The weekly test calls TestSetup.StartGame again midway to see
 * what survives a restart. It unhooks its handler in finally because EventSink's event is static
 * and would otherwise keep counting in later tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Promises;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>
/// Weekly tournaments and the marathon bonus as the login reply of the game-server stand-in gives them.
/// </summary>
public class TournamentTests
{
	private static void Login(Promise<Network.Packets.Login.ResponseArgs> _Login)
	{
		bool ok = false;
		_Login.OnSuccess(r => ok = true);
		Assert.True(EngineDriver.RunUntil(() => ok, 1000));
	}

	private static string NewEmail()
	{
		return Guid.NewGuid().ToString("N") + "@mail.test";
	}

	private static WeeklyTournamentStartedEventArgs Notice(int _ID)
	{
		// Single throws if the history holds no notice, or several, for the ID, so duplicates fail
		// the test.
		return EventManager.instance.History[ServerEventType.Tournaments].List.OfType<WeeklyTournamentStartedEventArgs>().Single(a => a.Info.ID == _ID);
	}

	[Fact]
	public void WeeklyStartNoticesUnreadUntilReadOrFinished()
	{
		TestSetup.StartGame();
		GameServerStandIn server = StandInServers.GameServer;
		// First has a negative offset and is reported at login. Next's two-second offset makes its
		// start arrive while the engine runs.
		int first = server.AddTournament("First", 1, TimeSpan.FromMinutes(-1), TimeSpan.FromMinutes(1) + TimeSpan.FromSeconds(2));
		int next = server.AddTournament("Next", 2, TimeSpan.FromSeconds(2), TimeSpan.FromHours(1));
		List<int> started = new List<int>();
		Action<WeeklyTournamentStartedEventArgs> onStarted = a => started.Add(a.Info.ID);
		EventSink.WeeklyTournamentStarted += onStarted;
		try
		{
			string email = NewEmail();
			Login(LoginManager.Instance.PokerLogin(email, "secret"));
			// A second login through AutoLogin does not report First again: started still holds it
			// once.
			Login(LoginManager.Instance.AutoLogin());
			Assert.Equal(new[] { first }, started);
			Assert.Equal(1, TournamentManager.instance.GetUnreadCount());
			Assert.Equal("Sit'n'Go", TournamentManager.instance.SitNGoTournamentDeskTypes[0].Name);

			Assert.True(EngineDriver.RunUntil(() => started.Count == 2));
			// Extra frames make sure Next is not reported a second time.
			EngineDriver.Run(5);
			Assert.Equal(new[] { first, next }, started);

			// A new start keeps the history saved: the older notice is marked read, the current one stays unread.
			TestSetup.StartGame();
			Login(LoginManager.Instance.PokerLogin(email, "secret"));
			// Logging in again after the restart raises no new start events.
			Assert.Equal(2, started.Count);
			Assert.True(Notice(first).IsRead);
			Assert.False(Notice(next).IsRead);
			Assert.Equal(1, TournamentManager.instance.GetUnreadCount());

			EventSink.InvokeWeeklyTournamentFinished(new WeeklyTournamentFinishedEventArgs(false, -1));
			// This finished event leaves the unread count at 1; only the server finishing Next
			// clears it.
			Assert.Equal(1, TournamentManager.instance.GetUnreadCount());
			server.FinishTournament(next);
			Assert.True(EngineDriver.RunUntil(() => TournamentManager.instance.GetUnreadCount() == 0));
			Assert.True(Notice(next).IsRead);
			// Once Next has finished, there is no current weekly tournament.
			Assert.Null(TournamentManager.instance.CurrentWeeklyTournament);

			int third = server.AddTournament("Third", 3, TimeSpan.FromMinutes(-1), TimeSpan.FromHours(1));
			Login(LoginManager.Instance.AutoLogin());
			Assert.Equal(1, TournamentManager.instance.GetUnreadCount());
			// Read marks the current notice read, bringing the unread count to 0.
			TournamentManager.instance.Read();
			Assert.Equal(0, TournamentManager.instance.GetUnreadCount());
			Assert.True(Notice(third).IsRead);
			server.FinishTournament(third);
			EngineDriver.Run(10);
		}
		finally
		{
			EventSink.WeeklyTournamentStarted -= onStarted;
		}
	}

	[Fact]
	public void WeeklyRatingFromTheServer()
	{
		TestSetup.StartGame();
		GameServerStandIn server = StandInServers.GameServer;
		int id = server.AddTournament("Past", 1, TimeSpan.FromHours(-2), TimeSpan.FromHours(1), 1, 3, 10);
		ulong[] players = new ulong[3];
		for (int i = 0; i < 3; i++)
		{
			Login(LoginManager.Instance.PokerLogin(NewEmail(), "secret"));
			players[i] = Account.instance.ID;
			// Points of 500, 400 and 300 make the overall order match the login order. The last
			// login, players[2], is the account the My properties describe.
			server.AddPoints(id, players[i], 500 - i * 100);
		}
		server.AddFriends(players[1], players[2]);
		WeeklyTournamentInfo info = TournamentManager.instance.WeeklyTournaments.Single(t => t.ID == id);
		WeeklyTournamentPlace[] got = null;
		Action<WeeklyTournamentPlace[]> callback = top => got = top;

		info.GetRatingAsync(false, callback);
		Assert.True(EngineDriver.RunUntil(() => got != null));
		// The overall rating lists players by points, highest first.
		Assert.Equal(players, got.Select(p => p.Player.ID));
		// The logged-in players[2] has the fewest points and is third overall.
		Assert.Equal(3, info.MyPlaceOverall.PlaceNumber);
		Assert.Equal(2, info.MyRankOverall.Number);
		Assert.Equal(1, info.Ranks[0].RewardCupId);
		Assert.Equal("Icons/Cups/1", info.GetCupIcon().Name);

		got = null;
		info.GetRatingAsync(true, callback);
		Assert.True(EngineDriver.RunUntil(() => got != null));
		// The friends rating holds only the two friends, players[1] and players[2], numbered 1 and
		// 2.
		Assert.Equal(new[] { 1, 2 }, got.Select(p => p.PlaceNumber));
		Assert.Equal(players[2], info.MyPlaceFriends.Player.ID);
		Assert.Equal(2, info.MyRankFriends.Number);

		server.AddPoints(id, players[2], 1000);
		WeeklyTournamentPlace[] before = info.RatingOverall;
		info.GetRatingAsync(false, callback, false);
		// With false as the last argument, the cached RatingOverall is handed back synchronously
		// even though the server changed.
		Assert.Same(before, got);
		got = null;
		info.GetRatingAsync(false, callback, true);
		Assert.True(EngineDriver.RunUntil(() => got != null));
		// With true the rating is fetched again. players[2] now has 1300 points and ranks first.
		Assert.Equal(1, info.MyPlaceOverall.PlaceNumber);
		Assert.Equal(1, info.MyRankOverall.Number);
	}

	[Fact]
	public void MarathonBonusFromTheAccountsDailyBonus()
	{
		TestSetup.StartGame();
		GameServerStandIn server = StandInServers.GameServer;
		Login(LoginManager.Instance.PokerLogin(NewEmail(), "secret"));
		MarathonDailyBonus marathon = Account.instance.MarathonDailyBonus;
		Assert.False(marathon.CanShow);
		Assert.Equal(1000, marathon.CurrentDayPrize.Quantity);
		Assert.Equal(2, marathon.TimerDayPrize.Level);
		// A fresh account waits 23 hours, that is 82800 seconds, for the next day.
		Assert.Equal(23 * 3600, marathon.LeftTime);

		server.RecordGame(Account.instance.ID, false);
		Login(LoginManager.Instance.AutoLogin());
		// After a recorded game and a new login the bonus can be shown. Setting Shown hides it
		// until Shown is cleared.
		Assert.True(marathon.CanShow);
		marathon.Shown = true;
		Assert.False(marathon.CanShow);
		marathon.Shown = false;

		server.SetDailyBonus(Account.instance.ID, 3, TimeSpan.FromHours(2));
		Login(LoginManager.Instance.AutoLogin());
		Assert.False(marathon.CanShow);
		Assert.Null(marathon.CurrentDayPrize);
		Assert.Equal(3, marathon.TimerDayPrize.Level);
		Assert.Equal(1, marathon.PreviousDayPrize.Level);
		// The two hours set on the server are 7200 seconds; the range allows for time passing
		// before the check.
		Assert.InRange(marathon.LeftTime, 7190, 7200);
	}
}
