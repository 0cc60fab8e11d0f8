using UnityEngine;

/// <summary>
/// The program's start: its Awake does what the first scene held, creating the managers that the rest of the
/// program reaches through their instance or that work on their own.
/// </summary>
public class GameManager : MonoBehaviour
{
	#region Variables
	public static GameManager instance { get; private set; }
	#endregion

	#region MonoBehaviour
	private void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
		RemoteConfig.Load();
		gameObject.AddComponent<GameClient>();
		PluginUtility.CreateSinglton<EventManager>();
		// The first use of TournamentManager creates it; after a fresh scene it is created again.
		if (TournamentManager.instance == null)
			PluginUtility.CreateSinglton<TournamentManager>();
		gameObject.AddComponent<SpeechManager>();
		CreateTextManager();
		PluginUtility.CreateSinglton<AtlasManager>();
		Print.Log("GameManager started");
		DontDestroyOnLoad(new GameObject("BatteryStatusManager").AddComponent<BatteryStatusManager>());
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
	#endregion

	/// <summary>
	/// Creates the TextManager with its line-break rule assets set before its Awake reads them, as the scene held it.
	/// </summary>
	private void CreateTextManager()
	{
		GameObject go = new GameObject("TextManager");
		go.SetActive(false);
		go.transform.SetParent(transform);
		go.AddComponent<TextManager>().LineBreakRules = Resources.LoadAll<TextAsset>("LineBreakRules");
		go.SetActive(true);
	}

	/// <summary>
	/// Quits the application through the engine.
	/// </summary>
	public static void ApplicationQuit()
	{
		Print.Log("Application quit");
		Application.Quit();
	}
}
