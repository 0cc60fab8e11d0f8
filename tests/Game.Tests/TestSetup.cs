using UnityEngine;
using Xunit;

// The engine stand-in is one global scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The shared start of the tests: the stand-in servers once, then a fresh scene with the GameManager as the Host
/// creates it.
/// </summary>
public static class TestSetup
{
	public static GameManager StartGame()
	{
		Servers.StandInServers.StartAll();
		EngineDriver.Reset();
		// No saved session: the login screen shows its form instead of logging in again.
		PlayerPrefs.DeleteKey(MutualPlayerPrefs.AUTH_TOKEN_KEY);
		Account.AutoLogin = true;
		// As in a new process: no cross-login dialog (pushed by an earlier test) holds back the login flow.
		typeof(MenuLogin).GetField("m_StopDefaultLoginType", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		return new GameObject("GameManager").AddComponent<GameManager>();
	}
}
