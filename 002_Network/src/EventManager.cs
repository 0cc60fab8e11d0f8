using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The account's history of server events by kind (events whose Type is not NotLoggable), kept in the
/// preferences per account: a list marked dirty is saved at the end of the frame.
/// </summary>
public class EventManager : MonoBehaviour
{
	#region Types
	/// <summary>
	/// The events of one kind, oldest first.
	/// </summary>
	public class EventsList
	{
		public List<ServerEventArgs> List = new List<ServerEventArgs>();

		/// <summary>
		/// True when the list changed since it was saved.
		/// </summary>
		public bool IsDirty { get; private set; }

		public void SetDirty()
		{
			IsDirty = true;
		}

		internal string Save()
		{
			IsDirty = false;
			StringWriter writer = new StringWriter();
			s_Serializer.Serialize(writer, List);
			return writer.ToString();
		}
	}
	#endregion

	#region Variables
	/// <summary>The kinds of events that belong to a game at a table.</summary>
	public static readonly Type[] GameEventTypes = { typeof(GameEventArgs) };

	private const string PREFS_HISTORY = "EventsHistory";
	private static readonly XmlSerializer s_Serializer = new XmlSerializer(typeof(List<ServerEventArgs>), new[] { typeof(WeeklyTournamentStartedEventArgs) });

	public static EventManager instance { get; private set; }

	public Dictionary<ServerEventType, EventsList> History { get; private set; } = new Dictionary<ServerEventType, EventsList>();

	private ulong m_AccountID;
	#endregion

	#region Mono
	private void Awake()
	{
		instance = this;
		EventSink.WeeklyTournamentStarted += Log;
	}

	private void LateUpdate()
	{
		foreach (KeyValuePair<ServerEventType, EventsList> pair in History)
		{
			if (pair.Value.IsDirty)
				PlayerPrefsController.SetString(PrefsKey(pair.Key), pair.Value.Save());
		}
	}

	private void OnDestroy()
	{
		EventSink.WeeklyTournamentStarted -= Log;
		if (instance == this)
			instance = null;
	}
	#endregion

	#region Methods
	/// <summary>
	/// Drops the held events of the given kinds: this version holds none back.
	/// </summary>
	public void StopDelayEvents(Type[] _Types)
	{
	}

	/// <summary>
	/// Takes the saved history of the account that logged in, saving the previous account's changes first.
	/// </summary>
	public void Load(ulong _AccountID)
	{
		LateUpdate();
		m_AccountID = _AccountID;
		History.Clear();
		foreach (ServerEventType type in Enum.GetValues(typeof(ServerEventType)))
		{
			string saved = PlayerPrefsController.GetString(PrefsKey(type));
			if (!string.IsNullOrEmpty(saved))
				History[type] = new EventsList() { List = (List<ServerEventArgs>)s_Serializer.Deserialize(new StringReader(saved)) };
		}
	}

	/// <summary>
	/// Adds an event to the history of its kind; events that are not loggable are left out.
	/// </summary>
	private void Log(ServerEventArgs _Args)
	{
		if (_Args.Type == ServerEventType.NotLoggable)
			return;
		EventsList list;
		if (!History.TryGetValue(_Args.Type, out list))
			History[_Args.Type] = list = new EventsList();
		list.List.Add(_Args);
		list.SetDirty();
	}

	private string PrefsKey(ServerEventType _Type)
	{
		return PREFS_HISTORY + "_" + m_AccountID + "_" + _Type;
	}
	#endregion
}
