/*
 * Checks that complaint sending posts one support form per kind of complaint, waits for a
 * connected client before posting, and reports completion through the callback given. The reports
 * list is shared with the server for the whole run, so it is cleared under its lock before use and
 * read under the same lock. The second test checks the visible effect of an avatar complaint on a
 * later online notification for that player.
 */
using System.Collections.Generic;
using Servers;
using UnityEngine;
using Xunit;

public class ComplaintTests
{
	[Fact]
	public void EachKindPostsItsFormOnceConnectedAndCallsDone()
	{
		TestSetup.StartGame();
		List<KeyValuePair<string, Dictionary<string, string>>> _Reports = StandInServers.Support.Reports;
		lock (_Reports) _Reports.Clear();
		ComplaintSender _Sender = new GameObject("complaints").AddComponent<ComplaintSender>();
		int _Done = 0;

		// Nothing is posted before the client is connected; the processing overlay shows meanwhile
		_Sender.SendAvatarComplaint("4242", "avatar.png", () => _Done++);		// a player no other test shows: complaints stay for the run
		// Runs 20 frames with a condition that never holds, giving the sender time to post if it
		// would.
		EngineDriver.RunUntil(() => false, 20);
		Assert.Empty(_Reports);
		Assert.NotNull(GameObject.Find("processing"));
		bool _Logged = false;
		LoginManager.Instance.GuestLogin().OnSuccess(r => _Logged = true);
		// Guest login connects the client; the queued avatar complaint is posted then and its
		// callback runs, and the overlay is gone once both have happened.
		Assert.True(EngineDriver.RunUntil(() => _Done == 1 && _Logged, 1000));
		Assert.Null(GameObject.Find("processing"));

		_Sender.SendStatusComplaint(null, "rude status", () => _Done++);
		_Sender.SendBehaveComplaint("7", "chat log", () => _Done++);
		_Sender.SendTradingComplaint("8", string.Empty, () => _Done++);
		Assert.True(EngineDriver.RunUntil(() => _Done == 4, 1000));

		Dictionary<string, Dictionary<string, string>> _ByPath = new Dictionary<string, Dictionary<string, string>>();
		// Keys are the report paths, and Add throws on a second report with the same path, so each
		// kind must post exactly once.
		lock (_Reports) foreach (KeyValuePair<string, Dictionary<string, string>> _R in _Reports) _ByPath.Add(_R.Key, _R.Value);
		Assert.Equal(4, _ByPath.Count);
		Dictionary<string, string> _Avatar = _ByPath["/client/report/avatar"];
		// Sent once connected (the login may still be on its way); later ones carry the logged-in account
		Assert.Equal(Account.instance.AuthToken, _ByPath["/client/report/status"]["token"]);
		Assert.Equal(Account.instance.ID.ToString(), _ByPath["/client/report/status"]["account_id"]);
		Assert.Equal(HWUtils.getBundleDisplayName(), _Avatar["project"]);
		Assert.Equal(new[] { "Avatar", "4242", "avatar.png" }, new[] { _Avatar["topic"], _Avatar["disturber_id"], _Avatar["disturber_avatar"] });
		// The avatar form holds six fields in all, four of them checked here.
		Assert.Equal(6, _Avatar.Count);
		Assert.Equal(new[] { "Status", "rude status" }, new[] { _ByPath["/client/report/status"]["topic"], _ByPath["/client/report/status"]["disturber_status"] });
		// A null disturber id leaves the field out rather than sending it empty.
		Assert.False(_ByPath["/client/report/status"].ContainsKey("disturber_id"));
		Assert.Equal(new[] { "Behave", "7", "chat log" }, new[] { _ByPath["/client/report/chat"]["topic"], _ByPath["/client/report/chat"]["disturber_id"], _ByPath["/client/report/chat"]["disturber_chat_log"] });
		Assert.Equal("Trading", _ByPath["/client/report/trade"]["topic"]);
		// An empty chat log is likewise left out of the trading form.
		Assert.False(_ByPath["/client/report/trade"].ContainsKey("disturber_chat_log"));
	}

	[Fact]
	public void ASentAvatarComplaintShowsThatPlayerWithTheDefaultAvatar()
	{
		TableTests.StartAndLogin();
		// the player as the server's notification of his coming online shows him
		UINotificationModal _Note = null;
		// Has the server announce player 999 coming online, waits for the new notification and
		// returns the style name of its avatar image.
		System.Func<string> _Avatar = () =>
		{
			Servers.StandInServers.GameServer.Notify("buddystartedplaying", "<PLAYER ID='999' NICK='Rude' AVATAR='avatar_1'/>");
			_Note = InvitationTests.Online(_Note);
			return NotificationTests.Child<UIImage>(_Note, "image").Style.Name;
		};
		Assert.NotEqual("default_avatar", _Avatar());
		bool _Done = false;
		new GameObject("complaints").AddComponent<ComplaintSender>().SendAvatarComplaint("999", "avatar_1", () => _Done = true);
		Assert.True(EngineDriver.RunUntil(() => _Done, 1000));
		// After the complaint, the same announcement shows the default avatar instead of the one
		// sent.
		Assert.Equal("default_avatar", _Avatar());
	}
}
