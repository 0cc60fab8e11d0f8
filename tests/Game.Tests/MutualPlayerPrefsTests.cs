using Device;
using Xunit;

public class MutualPlayerPrefsTests
{
	[Fact]
	public void UnityValueElseNativeValueCopiedOnceElseDefault()
	{
		PlayerPrefsController.DeleteAll();
		Account.instance.EnableMultiview = false;
		Account.instance.EnableVip = false;
		Account.instance.Info = new PlayerInfo();
		SharedPreferences _Login = SharedPreferences.Open(AppConfig.SHARED_PREFERENCE_NAMES.LOGIN);
		SharedPreferences _Lobby = SharedPreferences.Open(AppConfig.SHARED_PREFERENCE_NAMES.EMPTY);
		SharedPreferences _Settings = SharedPreferences.Open(AppConfig.SHARED_PREFERENCE_NAMES.POKERIST);
		_Login.Values["AuthToken"] = "native-token";
		_Login.Values["Normal.Login"] = "native@mail";
		_Login.Values["LoginMethod"] = "Guest";
		_Lobby.Values["FullFilter"] = 1;
		_Lobby.Values["BetFilter"] = 5;
		_Settings.Values["SettingVibration"] = true;

		// The Unity-side value wins
		MutualPlayerPrefs.SetLogin("unity@mail");
		Assert.Equal("unity@mail", MutualPlayerPrefs.GetLogin(""));

		// The native value is copied over once, then read from the Unity side
		Assert.Equal("native-token", MutualPlayerPrefs.GetAuthToken(""));
		_Login.Values.Remove("AuthToken");
		Assert.Equal("native-token", MutualPlayerPrefs.GetAuthToken(""));
		Assert.Equal("Guest", MutualPlayerPrefs.GetLoginType("Normal"));
		Assert.True(MutualPlayerPrefs.GetFirstLaunchWithOldPrefs(false));
		Assert.Equal(0, MutualPlayerPrefs.GetPokerTableFull(-1));
		Assert.Equal(1, MutualPlayerPrefs.GetEnableVibration(-1));

		// Nothing stored on either side (or out of range natively): the default, and nothing is written
		Assert.Equal(0.25f, MutualPlayerPrefs.GetVolume(0.25f));
		Assert.Equal(-1, MutualPlayerPrefs.GetPokerTableDifficulty(-1));
		Assert.Equal(5, MutualPlayerPrefs.GetPokerDeskCategory(-1));
		Assert.False(PlayerPrefsController.HasKey(MutualPlayerPrefs.SFX_VOLUME_KEY));

		// Reading the token marked an upgrade: the multiview flag follows the level when never stored
		Assert.Equal(0, MutualPlayerPrefs.GetEnableMultiview(-1));
		Assert.Equal(-1, MutualPlayerPrefs.GetEnableCardHints(-1));
	}
}
