/*
 * Checks the compact player cards: which labels the property flags produce and how they read, that
 * the labels rebuild when the player changes, and the open and close animations of the avatar.
 * Labels are found by node name through Text, which throws when a name is missing.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ProfileTests
{
	private static string Text(UINode _Profile, string _Name)
	{
		return _Profile.GetComponentsInChildren<UIText>().First(t => t.name == _Name).Text;
	}

	[Fact]
	public void LiteProfilesShowTheFlaggedPropertiesFollowThePlayerAndAnimate()
	{
		TestSetup.StartGame();
		UINode screen = UINode.Create(null, "screen", UICamera.viewPort);
		PlayerInfo player = new PlayerInfo() { ID = 42, Nick = "Ann", Amount = 12345, Level = 7, Location = "Oslo", Avatar = "avatar_1" };
		DateTime last = DateTime.Now.AddHours(-3);
		PlayerInfo.PropertyFlag flags = PlayerInfo.PropertyFlag.Nick | PlayerInfo.PropertyFlag.Amount | PlayerInfo.PropertyFlag.Level | PlayerInfo.PropertyFlag.Id
			| PlayerInfo.PropertyFlag.Location | PlayerInfo.PropertyFlag.Status | PlayerInfo.PropertyFlag.LastMessageDate;
		// The last argument supplies the last message date, so the "3 h" below does not depend on
		// real time passing.
		UIPlayerProfileLite lite = UIPlayerProfileLite.Create(screen, "lite", new Rect(0, 0, 400, 100), player, flags, 5, () => last);

		Assert.Equal("Ann", Text(lite, "name"));
		// 12345 is formatted as currency with two decimals.
		Assert.Equal("$12,345.00", Text(lite, "amount"));
		Assert.Equal("Level 7", Text(lite, "level"));
		Assert.Equal("ID:42", Text(lite, "id"));
		Assert.Equal("Location Oslo", Text(lite, "location"));
		// OnlineGID is not set yet, so the state reads Offline.
		Assert.Equal("Offline", Text(lite, "state"));
		Assert.Equal("3 h", Text(lite, "last_message_date"));
		UINode data = lite.GetChilds().First(c => c.name == "data");
		// The data column takes the 300 px to the right of a 100 px avatar and is centred
		// vertically: a 60-high block sits at y 20.
		Assert.Equal(new Rect(100, (100 - data.Rect.height) / 2, 300, data.Rect.height), data.Rect);
		UIText[] labels = data.GetComponentsInChildren<UIText>();
		// The labels stack with no gap, each starting where the previous one ends.
		for (int i = 1; i < labels.Length; i++)
			Assert.Equal(labels[i - 1].Rect.yMax, labels[i].Rect.y);
		UIImage picture = lite.GetComponentsInChildren<UIImage>().First(i => i.name == "picture");
		Assert.True(picture.Style.StateNormal.Sprite.Loaded);	// the player's own avatar, packed into the atlas

		// the player changes: the labels are built again
		player.Nick = "Bob";
		player.OnlineGID = GameID.POKER;
		// One step is enough for the card to rebuild its labels from the changed player.
		EngineDriver.Step();
		Assert.Equal("Bob", Text(lite, "name"));
		UIText state = lite.GetComponentsInChildren<UIText>().First(t => t.name == "state");
		Assert.Equal("Online", state.Text);
		Assert.Equal(PlayerInfo.StateToColor(PlayerInfo.State.Online), state.Style.FontColor);

		// the second card: its own avatar with the online mark, only the flagged labels
		UIPlayerProfileLite2 lite2 = UIPlayerProfileLite2.Create(screen, "lite2", new Rect(0, 100, 300, 80), player, PlayerInfo.PropertyFlag.Nick | PlayerInfo.PropertyFlag.Online);
		// Only Nick gives a text label; the Online flag shows up as the mark on the avatar.
		Assert.Equal(new[] { "name" }, lite2.GetComponentsInChildren<UIText>().Select(t => t.name));
		Assert.NotNull(lite2.GetComponentInChildren<UIPlayerAvatar2>().GetChilds().FirstOrDefault(c => c.name == "online"));

		// open: the avatar grows from 1% width, the labels come back at the end; close: it shrinks to nothing, the labels staying hidden
		Transform avatar = lite.GetChilds().First(c => c.name == "avatar_node").transform;
		// Only the active data node is taken, since the animation checks are based on that node
		// going inactive and back.
		data = lite.GetChilds().First(c => c.name == "data" && c.gameObject.activeSelf);
		lite.ShowOpenAnimation(0.5f);
		EngineDriver.Step();
		Assert.False(data.gameObject.activeSelf);
		// One step into a 0.5 s open, the avatar is still scaled below half.
		Assert.True(avatar.localScale.x < 0.5f);
		Assert.True(EngineDriver.RunUntil(() => data.gameObject.activeSelf, 100));
		Assert.Equal(1f, avatar.localScale.x);
		lite.ShowCloseAnimation(0.5f);
		EngineDriver.Step();
		Assert.False(data.gameObject.activeSelf);
		EngineDriver.Run(30);
		Assert.False(data.gameObject.activeSelf);
		// After closing, the avatar is at zero scale and the data node stays hidden.
		Assert.Equal(0f, avatar.localScale.x);
	}
}
