/// <summary>
/// The server asks the client to connect to another server.
/// </summary>
public class ReconnectEventArgs : EventArgs
{
	public ReconnectEventArgs(DnsEndPoint _Server)
	{
		Server = _Server;
	}

	public DnsEndPoint Server { get; private set; }
}
