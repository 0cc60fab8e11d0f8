// Base of the plain HTTP server stand-ins (stubs/Servers): listens on 127.0.0.1 only, on a free port unless one is
// given, and hands each request to the subclass on its own thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Servers
{
	public abstract class HttpStandIn : IDisposable
	{
		private readonly HttpListener m_Listener = new HttpListener();
		public int Port { get; private set; }
		/// <summary>"127.0.0.1:port", the value a host mapping points at.</summary>
		public string Address { get { return "127.0.0.1:" + Port; } }

		protected HttpStandIn(int _Port = 0)
		{
			Port = _Port == 0 ? FreePort() : _Port;
			m_Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
			m_Listener.Start();
			Task.Run(Loop);
		}

		public static int FreePort()
		{
			TcpListener _L = new TcpListener(IPAddress.Loopback, 0);
			_L.Start();
			int _Port = ((IPEndPoint)_L.LocalEndpoint).Port;
			_L.Stop();
			return _Port;
		}

		private async Task Loop()
		{
			while (m_Listener.IsListening)
			{
				HttpListenerContext _Context;
				try { _Context = await m_Listener.GetContextAsync(); }
				catch (Exception) { return; }
				try
				{
					string _Body = new StreamReader(_Context.Request.InputStream, Encoding.UTF8).ReadToEnd();
					Dictionary<string, string> _Query = ParseForm(_Context.Request.Url.Query.TrimStart('?'));
					int _Status = 200;
					string _Answer = Handle(_Context.Request.Url.AbsolutePath, _Query, ParseForm(_Body), ref _Status);
					byte[] _Bytes = Encoding.UTF8.GetBytes(_Answer ?? string.Empty);
					_Context.Response.StatusCode = _Status;
					_Context.Response.OutputStream.Write(_Bytes, 0, _Bytes.Length);
				}
				catch (Exception _E)
				{
					_Context.Response.StatusCode = 500;
					Console.Error.WriteLine("stand-in server: " + _E.Message);
				}
				_Context.Response.Close();
			}
		}

		/// <summary>Decodes "a=1&amp;b=2" (query or form body).</summary>
		public static Dictionary<string, string> ParseForm(string _Text)
		{
			Dictionary<string, string> _Result = new Dictionary<string, string>();
			foreach (string _Pair in (_Text ?? string.Empty).Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int _Eq = _Pair.IndexOf('=');
				string _Key = WebUtility.UrlDecode(_Eq < 0 ? _Pair : _Pair.Substring(0, _Eq));
				_Result[_Key] = _Eq < 0 ? string.Empty : WebUtility.UrlDecode(_Pair.Substring(_Eq + 1));
			}
			return _Result;
		}

		/// <summary>Answers one request: the path, its query, its form body; sets the status when not 200.</summary>
		protected abstract string Handle(string _Path, Dictionary<string, string> _Query, Dictionary<string, string> _Form, ref int _Status);

		public void Dispose() { m_Listener.Close(); }
	}
}
