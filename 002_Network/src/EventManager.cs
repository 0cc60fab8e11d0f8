using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Server events held back to be raised later (after a table's animation); leaving a table drops its game events.
/// </summary>
public class EventManager : MonoBehaviour
{
	#region Variables
	/// <summary>The kinds of events that belong to a game at a table.</summary>
	public static readonly Type[] GameEventTypes = { typeof(GameEventArgs) };

	public static EventManager instance { get; private set; }

	private readonly List<KeyValuePair<float, GameEventArgs>> m_Delayed = new List<KeyValuePair<float, GameEventArgs>>();
	#endregion

	#region Mono
	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		foreach (KeyValuePair<float, GameEventArgs> delayed in m_Delayed.ToArray())
		{
			if (delayed.Key <= Time.time && m_Delayed.Remove(delayed))
				delayed.Value.Invoke();
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}
	#endregion

	#region Methods
	/// <summary>
	/// Raises the event after the delay in seconds.
	/// </summary>
	public void DelayEvent(GameEventArgs _Args, float _Delay)
	{
		m_Delayed.Add(new KeyValuePair<float, GameEventArgs>(Time.time + _Delay, _Args));
	}

	/// <summary>
	/// Drops the held events of the given kinds.
	/// </summary>
	public void StopDelayEvents(Type[] _Types)
	{
		m_Delayed.RemoveAll(d => Array.Exists(_Types, t => t.IsInstanceOfType(d.Value)));
	}
	#endregion
}
