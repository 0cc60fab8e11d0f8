using System.Collections.Generic;

namespace NetPacket
{
	/// <summary>
	/// The packets sent and not yet answered, by the request ID their reply carries (RID). Used from the socket
	/// thread and the main thread.
	/// </summary>
	public class RequestList
	{
		#region Variables
		private readonly Dictionary<int, Packet> m_Packets = new Dictionary<int, Packet>();
		private int m_LastID;
		#endregion

		/// <summary>
		/// Keeps the packet and gives its new request ID.
		/// </summary>
		public int Add(Packet _Packet)
		{
			lock (m_Packets)
			{
				m_Packets[++m_LastID] = _Packet;
				return m_LastID;
			}
		}

		/// <summary>
		/// Removes and gives the packet of a request ID; null when none waits.
		/// </summary>
		public Packet Take(int _RequestID)
		{
			lock (m_Packets)
			{
				Packet packet;
				if (m_Packets.TryGetValue(_RequestID, out packet))
					m_Packets.Remove(_RequestID);
				return packet;
			}
		}

		/// <summary>
		/// Removes and gives every waiting packet, oldest first.
		/// </summary>
		public List<Packet> TakeAll()
		{
			lock (m_Packets)
			{
				List<int> ids = new List<int>(m_Packets.Keys);
				ids.Sort();
				List<Packet> packets = ids.ConvertAll(id => m_Packets[id]);
				m_Packets.Clear();
				return packets;
			}
		}
	}
}
