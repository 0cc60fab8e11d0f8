using System;
using System.Xml.Linq;

namespace Network
{
	#region Класс EventServer

	/// <summary>
	/// Server-таг.
	/// </summary>
	public class EventServer : NetEvent
	{
		#region Методы

		/// <summary>
		/// Тут мы парсим ноду и делаем экшн.
		/// </summary>
		/// <param name="_Node">Нода.</param>
		public Action ParseEvent(long _Time, XContainer _Node)
		{
			try
			{
                // Only messages that contain the inner R element are handled; anything else yields
                // no action.
                var nodeR = _Node.SelectSingleElement("/R/R");
				if (nodeR == null)
					return null;

				// Обработка инфы о сервере.
				var nodeServer = _Node.SelectSingleElement("/R/P/SERVER");
				if (nodeServer != null)
				{
					string serverId = nodeServer.GetStrAttr("SERVERID");
					// The server id is captured now, but the client's connected server is only
					// updated when the returned action runs.
					return () => { GameClient.instance.ConnectedServerID = serverId; };
				}
			}
			catch (Exception ex)
			{
				// Parse errors are logged and produce no action, so the connected server id stays
				// unchanged.
				Print.LogError("EventServer process exception: " + ex.Message);
			}

			return null;
		}

		#endregion
	}

	#endregion
}
