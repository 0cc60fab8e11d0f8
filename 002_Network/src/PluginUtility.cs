using UnityEngine;

/// <summary>
/// Helpers for components that live on their own object for the whole run.
/// </summary>
public static class PluginUtility
{
	/// <summary>
	/// The one T in the scene: created on an object of its own name, kept across scenes, when there is none.
	/// </summary>
	public static T CreateSinglton<T>() where T : MonoBehaviour
	{
		T instance = Object.FindObjectOfType<T>();
		if (instance == null)
		{
			GameObject go = new GameObject(typeof(T).Name);
			Object.DontDestroyOnLoad(go);
			instance = go.AddComponent<T>();
		}
		return instance;
	}
}
