using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Core.Network
{
	/// <summary>
	/// A TCP connection carrying XML messages, each UTF-8 text ended by a zero byte. Messages are read on the
	/// socket's own thread and handed to the callback there.
	/// </summary>
	public class MessageSocket
	{
		#region Variables
		private readonly TcpClient m_Client;
		private readonly NetworkStream m_Stream;
		private readonly Action<XDocument> m_OnMessage;
		private readonly Action m_OnClosed;
		private volatile bool m_Closed;
		#endregion

		/// <summary>
		/// Connects (throws when the server cannot be reached) and starts reading.
		/// </summary>
		public MessageSocket(string _Host, int _Port, Action<XDocument> _OnMessage, Action _OnClosed)
		{
			m_Client = new TcpClient();
			m_Client.Connect(_Host, _Port);
			m_Stream = m_Client.GetStream();
			m_OnMessage = _OnMessage;
			m_OnClosed = _OnClosed;
			new Thread(ReadLoop) { IsBackground = true, Name = "GameClient socket" }.Start();
		}

		public bool IsOpen
		{
			get { return !m_Closed && m_Client.Connected; }
		}

		public void Send(XDocument _Message)
		{
			byte[] data = Encoding.UTF8.GetBytes(_Message.ToString(SaveOptions.DisableFormatting) + "\0");
			lock (m_Stream)
				m_Stream.Write(data, 0, data.Length);
		}

		public void Close()
		{
			m_Closed = true;
			m_Client.Close();
		}

		private void ReadLoop()
		{
			List<byte> message = new List<byte>();
			byte[] buffer = new byte[8192];
			try
			{
				int count;
				while ((count = m_Stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					for (int i = 0; i < count; i++)
					{
						if (buffer[i] != 0)
						{
							message.Add(buffer[i]);
							continue;
						}
						string text = Encoding.UTF8.GetString(message.ToArray());
						message.Clear();
						try
						{
							m_OnMessage(XDocument.Parse(text));
						}
						catch (Exception ex)
						{
							Print.LogError("Bad message from the server: " + ex.Message);
						}
					}
				}
			}
			catch (IOException) {}
			catch (ObjectDisposedException) {}
			m_Closed = true;
			m_OnClosed();
		}
	}
}
