using System.Linq;
using UnityEngine;
using Xunit;

public class NotificationTests
{
	#region Helpers
	private static UINode StartScreen()
	{
		TestSetup.StartGame();
		return UINode.Create(null, "screen", UICamera.viewPort);
	}

	private static void Tap(UINode _Node)
	{
		Tap(_Node.RectInWCS.center);
	}

	private static void Tap(Vector2 at)
	{
		at.y = UICamera.height - at.y;
		Input.PointerDown(at);
		EngineDriver.Step();
		Input.PointerUp(at);
		EngineDriver.Step();
	}

	private static Achievement FirstWin(GameID _Game)
	{
		AchievementManager.instance.AddGroup(new AchievementGroup() { ID = 1, Visible = true });
		return new Achievement() { GameID = _Game, Description = new AchievementDescription() { Name = "First win", Text = "Win a hand", Icon = "first_win", GroupID = 1, Rank = 2 } };
	}

	private static T Child<T>(UINode _Parent, string _Name) where T : UINode
	{
		return _Parent.GetComponentsInChildren<T>().First(n => n.name == _Name);
	}
	#endregion

	[Fact]
	public void ModalNotificationBuildsStacksAndRunsTheButtonAskedThenCloses()
	{
		UINode screen = StartScreen();
		int accepted = 0, declined = 0, returned = 0;
		UINotificationModal note = UINotificationModal.Create(screen, new UISize(300, 150), new UISize(600, 400), UINotificationUtility.IconContentControlStyle, 5f,
			n => UINotificationUtility.CreateAchievementIcon(n, FirstWin(GameID.POKER)),
			n => UINotificationUtility.CreateGlow(n, Color.white),
			n => UINotificationUtility.CreateMessage(n, "Title", "A text", null, ""),
			n => UINotificationUtility.CreateReward(n, HorizontalAlignment.Left, true, 100, 0, 5, 0),
			n => UINotificationUtility.CreateButtons(n, () => accepted++, () => declined++, 5f, UINotificationUtility.ButtonBehaviour.ActiveForOneClick));
		note.Return = () => returned++;
		// the achievement's icon from the atlas, its rank badge (its group is visible), the glow
		Assert.Equal(new[] { "icon", "rank", "glow" }, note.IconContainer.GetChilds().Select(c => c.name));
		Assert.True(Child<UIImage>(note, "image").Style.StateNormal.Sprite.Loaded);

		// the reward row (put first), the title and one text (empty ones skipped), stacked from the left of the content
		var content = note.ContentContainer.GetChilds();
		Assert.Equal(new[] { "reward", "title", "text" }, content.Select(c => c.name));
		Assert.All(content, c => Assert.Equal(note.ContentRect.x, c.Rect.x));
		Assert.Equal(content[0].Rect.yMax, content[1].Rect.y);
		Assert.Equal(content[1].Rect.yMax, content[2].Rect.y);
		Assert.Equal(new[] { "label", "icon", "label", "icon", "label" }, content[0].GetChilds().Select(c => c.name));
		// the content is narrower than the minimum: the banner is the minimum plus the icon and control columns
		Assert.Equal(300f + 120f + 170f, note.Rect.width);
		Assert.Equal((UICamera.width - note.Rect.width) / 2f, note.Rect.x);
		Assert.False(note.gameObject.activeSelf);

		note.Notify();
		EngineDriver.Run(40);
		Assert.Equal(1f, note.ColorAttribute.Alpha);
		Assert.Equal(10f, note.Offset.y);

		UIButton accept = Child<UIButton>(note, "accept_button"), decline = Child<UIButton>(note, "decline_button");
		Tap(accept);
		Assert.Equal(1, accepted);
		Assert.False(accept.Condition || decline.Condition);		// one click: both disabled
		Assert.True(EngineDriver.RunUntil(() => note == null, 60));	// closes at once, not after its life time
		Assert.Equal(0, declined);
		Assert.Equal(1, returned);
	}

	[Fact]
	public void ModalNotificationClosesByItselfAfterItsLifeTime()
	{
		UINode screen = StartScreen();
		int ran = 0;
		UINotificationModal note = UINotificationModal.Create(screen, new UISize(300, 150), new UISize(600, 400), UINotificationUtility.ContentControlStyle, 1f,
			n => UINotificationUtility.CreateTitle(n, "Title"),
			n => UINotificationUtility.CreateButton(n, "GO", () => ran++, UINotificationUtility.ButtonBehaviour.Disabled));
		Assert.Null(note.IconContainer);
		Assert.Equal(300f + 170f, note.Rect.width);
		UIButton button = Child<UIButton>(note, "button");
		Assert.False(button.Condition);
		Assert.Same(note.ButtonDisabledStyle.Name, button.Style.Name);

		note.Notify();
		EngineDriver.Run(30);
		Tap(button);												// disabled: nothing runs
		Assert.Equal(0, ran);
		Assert.NotNull(note);
		Assert.True(EngineDriver.RunUntil(() => note == null, 200));
	}

	[Fact]
	public void AchievementDialogOffersToPlayInTheAchievementsGameOnlyWhenItIsAnother()
	{
		StartScreen();
		UIDialogModal dialog = UIDialogAchievement.Instantiate(FirstWin(AppConfig.GAME_ID));
		string[] texts = dialog.GetComponentsInChildren<UIText>().Select(t => t.Text).ToArray();
		Assert.Equal(new[] { "ACHIEVEMENT", "First win", "Win a hand" }, texts);		// no flag of another game
		Assert.Equal("OK", Child<UIButton>(dialog, "button_0").Text);
		Assert.DoesNotContain(dialog.GetComponentsInChildren<UIButton>(), b => b.name == "button_1");
		Assert.True(Child<UIImage>(dialog, "icon").Style.StateNormal.Sprite.Loaded);
		Tap(Child<UIButton>(dialog, "button_0"));
		Assert.True(EngineDriver.RunUntil(() => dialog == null, 60));

		dialog = UIDialogAchievement.Instantiate(FirstWin(GameID.BLACKJACK));
		Assert.Equal("Blackjack", Child<UIText>(dialog, "flag_text").Text);
		UIButton play = Child<UIButton>(dialog, "button_1");
		Assert.Equal("PLAY IN BLACKJACK", play.Text);
		Tap(play);
		Assert.Equal("blackjack://open", Application.OpenedURLs.Last());
		Assert.True(EngineDriver.RunUntil(() => dialog == null, 60));
	}

	[Fact]
	public void TipPointsWhereAskedAndClosesOnATouchOutsideOrWithItsOwner()
	{
		UINode screen = StartScreen();
		UINode owner = UINode.Create(screen, "help", new Rect(500, 400, 40, 40));
		UITip tip = UITip.Instantiate(new Rect(200, 200, 508, 170), owner.RectInWCS, "Title", null, "Text", null, 520f, UITip.TriangleAlign.Bottom, owner);
		Assert.Equal(new Rect(508, 370, 24, 24), Child<UIImage>(tip, "tip_triangle").RectInWCS);
		Assert.Equal("Text", Child<UIText>(tip, "tip_text").Text);
		Tap(owner.RectInWCS.center);				// the control that opened it: stays
		Assert.NotNull(tip);
		Tap(new Vector2(10, 10));
		Assert.True(tip == null);

		tip = UITip.Instantiate(new Rect(200, 200, 508, 170), owner.RectInWCS, null, null, "Text", null, 520f, UITip.TriangleAlign.Top, owner);
		owner.Remove();
		EngineDriver.Run(2);
		Assert.True(tip == null);
	}

	[Fact]
	public void NotificationAvatarFollowsComplaintsAndSupport()
	{
		UINode screen = StartScreen();
		ComplaintManager.instance.AddComplaint(7, ComplaintManager.ComplaintType.Avatar);
		System.Func<PlayerInfo, string> avatar = p => Child<UIImage>(UINotificationModal.Create(screen, new UISize(300, 150), new UISize(600, 400),
			UINotificationUtility.IconContentStyle, 1f, n => UINotificationUtility.CreateAvatar(n, p)), "image").Style.Name;
		Assert.Equal("default_avatar", avatar(new PlayerInfo() { ID = 7, Avatar = "avatar_1" }));
		Assert.Equal("default_avatar", avatar(null));
		Assert.Equal("support_avatar", avatar(new PlayerInfo() { ID = 8, Avatar = "avatar_1", IsSupport = true }));
		Assert.Equal("Avatars/avatar_1", avatar(new PlayerInfo() { ID = 9, Avatar = "avatar_1" }));
	}
}
