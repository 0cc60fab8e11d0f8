using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Core.Network;
using NetPacket;
using UnityEngine;

/// <summary>
/// The connection to the game server (AppConfig.GAME_SERVER): sends packets as XML, matches each reply to its
/// packet by request ID, gives every pushed message to the NetEvent parsers, and runs the results on the main
/// thread in Update.
/// </summary>
public class GameClient : MonoBehaviour
{
	#region Variables
	public static GameClient instance { get; private set; }

	private readonly RequestList m_Requests = new RequestList();
	private readonly Queue<Action> m_MainThreadActions = new Queue<Action>();
	private readonly NetEvent[] m_Parsers = { new Network.EventNotify(), new Network.EventServer() };
	private MessageSocket m_Socket;
	#endregion

	/// <summary>
	/// The ID of the server connected to, as the server announced it.
	/// </summary>
	public string ConnectedServerID { get; set; }

	public bool IsConnected
	{
		get { return m_Socket != null && m_Socket.IsOpen; }
	}

	#region MonoBehaviour
	private void Awake()
	{
		instance = this;
	}

	private void Update()
	{
		while (true)
		{
			Action action;
			lock (m_MainThreadActions)
			{
				if (m_MainThreadActions.Count == 0)
					return;
				action = m_MainThreadActions.Dequeue();
			}
			try
			{
				action();
			}
			catch (Exception ex)
			{
				Print.LogException(ex);
			}
		}
	}

	private void OnDestroy()
	{
		Disconnect(true);
		if (instance == this)
			instance = null;
	}
	#endregion

	/// <summary>
	/// Sends a packet, connecting first when needed; a packet that cannot be sent fails on the next frame.
	/// </summary>
	public void Send(Packet _Packet)
	{
		int requestID = m_Requests.Add(_Packet);
		try
		{
			if (!IsConnected)
				Connect();
			m_Socket.Send(_Packet.ToRequest(requestID));
		}
		catch (Exception ex)
		{
			Print.LogError("GameClient: cannot send " + _Packet.Command + ": " + ex.Message);
			if (m_Requests.Take(requestID) != null)
				RunOnMainThread(() => _Packet.Abort(Language.Get("ERROR_CANT_CONNECT_TO_SERVER")));
		}
	}

	/// <summary>
	/// Closes the connection; when quitting, the waiting requests are dropped too.
	/// </summary>
	public void Disconnect(bool _Quit)
	{
		if (m_Socket != null)
		{
			Print.Log("GameClient: disconnect" + (_Quit ? " (quit)" : string.Empty));
			m_Socket.Close();
			m_Socket = null;
		}
		ConnectedServerID = null;
		if (_Quit)
			ClearRequests(false);
	}

	/// <summary>
	/// Forgets the requests waiting for a reply; with _Fail each of them fails with the connection error.
	/// </summary>
	public void ClearRequests(bool _Fail)
	{
		foreach (Packet packet in m_Requests.TakeAll())
		{
			if (_Fail)
				packet.Abort(Language.Get("ERROR_CANT_CONNECT_TO_SERVER"));
		}
	}

	/// <summary>
	/// Moves to the server with the given ID: reconnects now or at the next packet, and logs in again with the
	/// saved token when asked.
	/// </summary>
	public void ChangeServer(string _ServerID, bool _Reconnect, bool _Relogin)
	{
		Print.Log("GameClient: change server to " + _ServerID);
		Disconnect(false);
		ClearRequests(true);
		if (_Reconnect)
			Connect();
		if (_Relogin)
			LoginManager.Instance.AutoLogin();
	}

	private void Connect()
	{
		string[] address = AppConfig.GAME_SERVER.Split(':');
		MessageSocket socket = null;
		socket = m_Socket = new MessageSocket(address[0], int.Parse(address[1]), OnMessage, () => OnClosed(socket));
		Print.Log("GameClient: connected to " + AppConfig.GAME_SERVER);
	}

	/// <summary>
	/// Socket thread: a reply goes to its packet, any other message to the parsers.
	/// </summary>
	private void OnMessage(XDocument _Message)
	{
		XElement head = _Message.SelectSingleElement("/R/R");
		Packet packet = head != null ? m_Requests.Take(head.GetIntAttr("RID", 0)) : null;
		if (packet != null)
		{
			RunOnMainThread(() => packet.Complete(_Message));
			return;
		}
		long time = _Message.Root.GetLongAttr("TIME", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
		foreach (NetEvent parser in m_Parsers)
		{
			Action action = parser.ParseEvent(time, _Message);
			if (action != null)
				RunOnMainThread(action);
		}
	}

	/// <summary>
	/// Socket thread: when the server closed the current connection, its waiting requests fail.
	/// </summary>
	private void OnClosed(MessageSocket _Socket)
	{
		RunOnMainThread(() =>
		{
			if (_Socket != m_Socket)
				return;
			Print.LogWarning("GameClient: connection closed");
			m_Socket = null;
			ConnectedServerID = null;
			ClearRequests(true);
		});
	}

	private void RunOnMainThread(Action _Action)
	{
		lock (m_MainThreadActions)
			m_MainThreadActions.Enqueue(_Action);
	}
}
