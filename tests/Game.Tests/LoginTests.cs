/*
 * Drives the login screen end to end: each test starts the game, waits for the login form, then
 * feeds pointer taps and key presses through Input. After each input it advances the engine with
 * EngineDriver.Step, so the UI reacts before the next action. Results are read from the scene
 * (objects found by name), from Account.instance and from the StandInServers objects. Tests that
 * change server or plugin settings restore them in finally blocks, so later tests see the
 * defaults. Start, LogIn and WaitLogged are internal because MainViewTests builds its logins from
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Servers;
using UnityEngine;
using Xunit;

/// <summary>
/// The login screen as the start opens it, driven through taps and keys, against the game-server stand-in.
/// </summary>
public class LoginTests
{
	#region Helpers
	/// <summary>Starts the program and waits for the login form.</summary>
	internal static void Start()
	{
		TestSetup.StartGame();
		// The form counts as shown once a UINode named fields_login exists; RunUntil gives false
		// if that does not happen within its bound of 100.
		Assert.True(EngineDriver.RunUntil(() => Find<UINode>("fields_login") != null, 100));
	}

	/// <summary>
	/// Gives null when no object has the name, so callers that dereference the result (Tap,
	/// ClearLogin) throw when the element is absent.
	/// </summary>
	private static T Find<T>(string _Name) where T : Component { GameObject go = GameObject.Find(_Name); return go == null ? null : go.GetComponent<T>(); }

	private static void Tap(string _Name)
	{
		Vector2 at = Find<UINode>(_Name).RectInWCS.center;
		// The node's rect and the pointer count y from opposite edges, so y is mirrored: with a
		// height of 1280 and a rect centre at y 200, the pointer goes to y 1080.
		at.y = UICamera.height - at.y;
		// Down and up are sent in separate frames, so the control sees a press followed by a
		// release.
		Input.PointerDown(at);
		EngineDriver.Step();
		Input.PointerUp(at);
		EngineDriver.Step();
	}

	private static void Type(string _Text) { Input.TypeText(_Text); EngineDriver.Step(); }
	private static void Key(KeyCode _Key) { Input.PressKey(_Key); EngineDriver.Step(); }

	/// <summary>Taps the e-mail field and clears the login saved by an earlier test.</summary>
	private static void ClearLogin()
	{
		Tap("fields_login");
		// Backspace is pressed one frame at a time until the field is empty, removing the login
		// the form prefilled from an earlier session.
		while (Find<UITextField>("fields_login").Text.Length > 0)
			Key(KeyCode.Backspace);
	}

	/// <summary>Types the e-mail and the password into the form and confirms the password with Return.</summary>
	internal static void LogIn(string _Email, string _Password)
	{
		// In the e-mail field Return moves on to the password field; in the password field Return
		// submits the form.
		ClearLogin();
		Type(_Email);
		Key(KeyCode.Return);
		Type(_Password);
		Key(KeyCode.Return);
	}

	internal static bool WaitLogged() { return EngineDriver.RunUntil(() => Account.instance.Status == AccountStatus.Logged, 1000); }

	private static string ErrorShown()
	{
		// The form being back with the splash gone means the request has ended. The label is read
		// only when error_group exists; null means no error was shown.
		Assert.True(EngineDriver.RunUntil(() => Find<UINode>("fields_login") != null && GameObject.Find("splash") == null, 1000));
		return GameObject.Find("error_group") != null ? Find<UIText>("error_label").Text : null;
	}

	/// <summary>Whether the statistics server got the event with the value within a few seconds.</summary>
	private static bool Logged(string _Event, string _Key, string _Value)
	{
		// Polls with real sleeps rather than engine steps: 500 tries of 10 ms is about 5 s. The
		// sleep sits in the loop's iterator, so it runs only after a failed check.
		for (int i = 0; i < 500; i++, System.Threading.Thread.Sleep(10))
		{
			// The collection is scanned while holding its lock.
			lock (StandInServers.Statistic.Events)
				if (StandInServers.Statistic.Events.Any(e => e.Value["event"] == _Event && e.Value.GetValueOrDefault(_Key) == _Value))
					return true;
		}
		return false;
	}

	/// <summary>
	/// A GUID in "N" form is 32 hex digits without hyphens, so every call gives an address no
	/// earlier test has used; the tests below log such an address straight in.
	/// </summary>
	private static string NewEmail() { return Guid.NewGuid().ToString("N") + "@mail.test"; }

	/// <summary>Starts the program, logs a new account in through the form and logs out to the form; gives its e-mail.</summary>
	private static string StartWithAnAccount()
	{
		Start();
		string email = NewEmail();
		LogIn(email, "secret");
		Assert.True(WaitLogged());
		// Instantiate(false, false) shows the form and leaves the account disconnected; the step
		// builds the form before the caller taps it.
		MenuLogin.Instantiate(false, false);
		EngineDriver.Step();
		return email;
	}
	#endregion

	[Fact]
	public void LoginIsEnabledForAValidEmailAndPasswordAndReachesTheMainView()
	{
		Start();
		UIButton login = Find<UIButton>("button_login");
		// The name has no domain yet; the domain is appended later, after the password.
		string name = Guid.NewGuid().ToString("N");
		ClearLogin();
		Type(name);
		Key(KeyCode.Tab);
		Type("secret");
		// A bare name with a password still keeps the login button disabled.
		Assert.False(login.Condition);		// no e-mail yet
		// Tab from the password field returns to the e-mail field, so the typed text is appended
		// to the name.
		Key(KeyCode.Tab);
		Type("@mail.test");
		Assert.True(login.Condition);
		Tap("fields_password");
		// Removing one character leaves "secre", and the button stays enabled, so a five-character
		// password is accepted.
		Key(KeyCode.Backspace);
		Assert.True(login.Condition);

		// InitTime is checked against this moment, so it must have been set by this login and not
		// by an earlier one.
		float before = Time.realtimeSinceStartup;
		Tap("button_login");
		Assert.True(WaitLogged());
		Assert.Null(GameObject.Find("splash"));
		Assert.Null(GameObject.Find("MenuLogin"));
		// The main menu fills the top-left multiview slot once the login completes.
		Assert.IsType<MenuMain>(MultiviewManager.instance.GetViewInSlot(MultiviewSlot.TopLeft));
		Assert.True(MenuLogin.InitTime >= before);
		Assert.True(Logged("application_loaded", "stage", "main_menu"));

		// Logging out shows the form again with the login saved.
		MenuLogin.Instantiate(false, false);
		EngineDriver.Step();
		// The e-mail from the last login is prefilled, and the form logs the account out.
		Assert.Equal(name + "@mail.test", Find<UITextField>("fields_login").Text);
		Assert.Equal(AccountStatus.Disconnect, Account.instance.Status);
	}

	[Fact]
	public void ErrorsOfTheServerAndTheSignInShowUnderTheForm()
	{
		string email = StartWithAnAccount();
		// The form still holds the account's e-mail from StartWithAnAccount, so only the password
		// is entered.
		Tap("fields_password");
		Type("wrong");
		Key(KeyCode.Return);
		Assert.Equal("Wrong password for " + email, ErrorShown());
		Assert.True(Logged("login_error", "text", "Wrong password for " + email));

		Tap("button_social");
		// With no signed-in social user, the social login fails with this text.
		Assert.Equal("not signed in", ErrorShown());
		// A cancelled sign-in shows no error at all. The flag is reset in finally, so later tests
		// sign in normally.
		Prime31.FacebookAndroid.UserCancels = true;
		try
		{
			Tap("button_social");
			Assert.Null(ErrorShown());
		}
		finally
		{
			Prime31.FacebookAndroid.UserCancels = false;
		}
		Assert.NotEqual(AccountStatus.Logged, Account.instance.Status);
	}

	[Fact]
	public void GuestLoginOffersTheUpdateAndAnEssentialOneQuitsOnCancel()
	{
		Start();
		GameServerStandIn server = StandInServers.GameServer;
		// A non-null UpdatePath makes the login reply offer an update dialog; finally clears it so
		// other tests log in without one.
		server.UpdatePath = "http://update.test/client";
		try
		{
			Tap("button_guest");
			Assert.True(WaitLogged());
			Assert.StartsWith("Guest", Account.instance.Info.Nick);
			Assert.Contains("Casino", Find<UIText>("text").Text);
			// button_1 opens the update path and closes the dialog, without asking to quit.
			Tap("button_1");
			Assert.Contains("http://update.test/client", Application.OpenedURLs);
			Assert.Null(GameObject.Find("dialog"));
			Assert.False(EngineDriver.QuitRequested);

			server.EssentialUpdate = true;
			// With EssentialUpdate set, the dialog shown after re-login quits the program when
			// button_0 is tapped.
			MenuLogin.Instantiate(true, false);		// logs in again with the saved token
			Assert.True(WaitLogged());
			Tap("button_0");
			Assert.True(EngineDriver.QuitRequested);
		}
		finally
		{
			server.UpdatePath = null;
			server.EssentialUpdate = false;
		}
	}

	[Fact]
	public void EscapeAsksToExitAndCrossloginRestoresTheLoginFlowByItsButton()
	{
		Start();
		Key(KeyCode.Escape);
		Assert.NotNull(Find<UIDialogModal>("EXIT_APP"));
		// A second Escape closes the dialog, and the program keeps running.
		Key(KeyCode.Escape);		// no: the dialog closes and the program goes on
		Assert.Null(GameObject.Find("EXIT_APP"));
		Assert.False(EngineDriver.QuitRequested);
		Key(KeyCode.Escape);
		// QuitRequested only records the request, so the test goes on to log in.
		Tap("button_1");
		Assert.True(EngineDriver.QuitRequested);
		LogIn(NewEmail(), "secret");
		Assert.True(WaitLogged());

		// the account logs in on another device: its session there, this client back at the login screen
		string email = Account.instance.Login;
		// Opens a second connection for the same e-mail; the server then pushes crosslogin to this
		// client.
		Core.Network.MessageSocket device = InvitationTests.OtherDevice(email);
		Assert.True(EngineDriver.RunUntil(() => GameObject.Find("CROSSLOGIN") != null, 200));
		Assert.Equal(AccountStatus.Disconnect, Account.instance.Status);
		Assert.NotNull(GameObject.Find("splash"));
		Assert.Null(GameObject.Find("fields_login"));
		// Dismissing the crosslogin dialog returns to the form with the expired-session error.
		Tap("button_0");
		Assert.Equal("The session has expired, please log in again", ErrorShown());
		LogIn(email, "secret");
		Assert.True(WaitLogged());
		// Closes the second connection so it does not stay logged in after the test.
		device.Close();
	}

	[Fact]
	public void ATableOfTheReplyIsPlayedAndTheFurtherOnesLeft()
	{
		Start();
		LogIn(NewEmail(), "secret");
		Assert.True(WaitLogged());
		GameServerStandIn server = StandInServers.GameServer;
		ulong me = Account.instance.ID, first = server.AddTable(1, "First", 100, 1000), second = server.AddTable(1, "Second", 100, 1000);
		server.Sit(first, me);
		// The account is seated at both tables before the re-login, so the login reply carries
		// both seats.
		server.Sit(second, me);

		MenuLogin.Instantiate(true, false);		// logs in again with the saved token: the reply lists both tables
		Assert.True(WaitLogged());
		Assert.True(EngineDriver.RunUntil(() => TableManager.instance.GetTableView(t => t.Session.Table.ID == first) != null, 1000));
		// SeatMoney null means the server no longer holds a seat at the second table. The client
		// plays the first table and leaves the other one.
		Assert.True(EngineDriver.RunUntil(() => server.SeatMoney(second, me) == null, 1000));
		Assert.NotNull(server.SeatMoney(first, me));
	}

	[Fact]
	public void SocialLoginAsksThePermissionsOfTheRemoteConfig()
	{
		// The servers start before the game does, so the edited config is what the game fetches at
		// start.
		StandInServers.StartAll();
		Dictionary<string, Dictionary<string, object>> config = StandInServers.RemoteConfig.Settings;
		Dictionary<string, object> served = config.GetValueOrDefault(AppConfig.CLIENT_TYPE);
		// Replaces the entry for this client type; served keeps the old one for finally.
		lock (config) config[AppConfig.CLIENT_TYPE] = new Dictionary<string, object> { { "rc_fb_read_permission_list", "public_profile,user_birthday" } };
		Prime31.FacebookAndroid.logout();
		Prime31.FacebookAndroid.SignedInUser = "fb-" + NewEmail();
		try
		{
			Start();
			// Waits until the game has read the edited config; tapping earlier would ask for the
			// default permissions.
			Assert.True(EngineDriver.RunUntil(() => RemoteConfig.FBReadPermissionList[0] == "public_profile", 500));
			Tap("button_social");
			Assert.True(WaitLogged());
			// The comma-separated config value is split into the permissions the sign-in asked
			// for.
			Assert.Equal(new object[] { "public_profile", "user_birthday" }, Prime31.FacebookAndroid.getSessionPermissions());
		}
		finally
		{
			lock (config) config[AppConfig.CLIENT_TYPE] = served ?? new Dictionary<string, object>();
			Prime31.FacebookAndroid.logout();
			Prime31.FacebookAndroid.SignedInUser = null;
		}
	}

	[Fact]
	public void ATokenLeftInTheDeviceFileByTheOtherAppLogsInAtTheStartWithItsMultiviewSetting()
	{
		Start();
		LogIn(NewEmail(), "secret");
		Assert.True(WaitLogged());
		ulong id = Account.instance.ID;
		// Two shared-preference files: the login one receives the token, the settings one the
		// per-account flag keyed by "ProfessionalMode" plus the ID.
		Device.SharedPreferences login = Device.SharedPreferences.Open(AppConfig.SHARED_PREFERENCE_NAMES.LOGIN), settings = Device.SharedPreferences.Open(AppConfig.SHARED_PREFERENCE_NAMES.POKERIST);
		login.Values["AuthToken"] = Account.instance.AuthToken;
		settings.Values["ProfessionalMode" + id] = true;
		PlayerPrefs.DeleteAll();		// the app's own saved settings are gone, as on a new install
		try
		{
			// The restart finds no token of its own, so it logs in with the one from the shared
			// file and takes multiview from the ProfessionalMode flag.
			TestSetup.StartGame();
			Assert.True(WaitLogged());
			Assert.Equal(id, Account.instance.ID);
			Assert.True(Account.instance.EnableMultiview);
		}
		finally
		{
			login.Values.Remove("AuthToken");
			settings.Values.Remove("ProfessionalMode" + id);
			PlayerPrefs.DeleteKey(MutualPlayerPrefs.ENABLE_MULTIVIEW);
			Account.instance.EnableMultiview = false;
		}
	}

	[Fact]
	public void ANewUserRegistersFromTheLoginScreenAndReachesTheMainViewATakenEmailIsRefused()
	{
		Start();
		string email = NewEmail();
		Tap("button_register");
		// On the register screen the button reads disabled right after opening.
		Assert.False(Find<UIButton>("button_register").Condition);
		// The register screen uses the same field names, so the LogIn helper fills it too.
		LogIn(email, "secret");		// Return in the password field registers
		Assert.True(WaitLogged());
		Assert.IsType<MenuMain>(MultiviewManager.instance.GetViewInSlot(MultiviewSlot.TopLeft));
		Assert.Equal(email, Account.instance.Login);

		MenuLogin.Instantiate(false, false);
		EngineDriver.Step();
		Tap("button_register");
		LogIn(email, "other");
		Assert.True(EngineDriver.RunUntil(() => Find<UIText>("error_label").Text == "The e-mail " + email + " is already taken", 1000));
		Assert.NotEqual(AccountStatus.Logged, Account.instance.Status);
		// Back leaves the register view and returns to the login menu.
		Tap("button_back");
		Assert.NotNull(Find<MenuLogin>("MenuLogin"));
		Assert.Null(Find<MenuRegister>("MenuRegister"));
	}

	[Fact]
	public void ResetPasswordIsSentForAKnownEmailAndRefusedForAnUnknownOne()
	{
		string email = StartWithAnAccount();
		Tap("button_forgot");
		// The forgot-password view is prefilled with the last login's e-mail.
		Assert.Equal(email, Find<UITextField>("fields_email").Text);		// the last login
		Tap("button_send");
		Assert.True(EngineDriver.RunUntil(() => Find<UIText>("answer").Text == Language.Format("RESET_PASSWORD_SENT", email), 1000));
		Tap("fields_email");
		// Appending "x" gives an address no account has.
		Type("x");
		Tap("button_send");
		Assert.True(EngineDriver.RunUntil(() => Find<UIText>("answer").Text == "No account has the e-mail " + email + "x", 1000));
	}
}
