/*
 * Holds a host name, port and address family as an EndPoint without resolving the name. The
 * constructor validates all three, and equality, hashing and text are derived from them.
 */
using System;
using System.Net;

using System.Net.Sockets;

public class DnsEndPoint : EndPoint
{
	private String m_Host;
	private Int32 m_Port;
	private AddressFamily m_Family;

	/// <summary>
	/// Delegates with AddressFamily.Unspecified, the only family accepted besides InterNetwork and
	/// InterNetworkV6.
	/// </summary>
	public DnsEndPoint(String _Host, Int32 _Port) : this(_Host, _Port, AddressFamily.Unspecified)
	{
		return;
	}
	public DnsEndPoint(String _Host, Int32 _Port, AddressFamily _AddressFamily)
	{
		if (_Host == null)
		{
			throw new ArgumentNullException("host");
		}

		if (string.IsNullOrEmpty(_Host))
		{
			throw new ArgumentException("host");
		}

		// Ports 0 through 65535 are accepted, so -1 or 65536 throws.
		if (_Port < 0 || _Port > 65535)
		{
			throw new ArgumentOutOfRangeException("port");
		}

		if ((_AddressFamily != AddressFamily.InterNetwork) && (_AddressFamily != AddressFamily.InterNetworkV6) && (_AddressFamily != AddressFamily.Unspecified))
		{
			throw new ArgumentException("addressFamily");
		}

		m_Host = _Host;
		m_Port = _Port;
		m_Family = _AddressFamily;
	}

	public override AddressFamily AddressFamily { get { return m_Family; } }
	public String Host { get { return m_Host; } }
	public Int32 Port { get { return m_Port; } }

	public override bool Equals(object comparand)
	{
		DnsEndPoint comparingEndpoint = comparand as DnsEndPoint;
		if (comparingEndpoint == null)
		{
			return false;
		}

		// Host names are compared with string ==, which is ordinal and case-sensitive.
		return (this.m_Family == comparingEndpoint.m_Family) &&
			   (this.m_Port == comparingEndpoint.m_Port) &&
			   (this.m_Host == comparingEndpoint.m_Host);
	}

	public override int GetHashCode()
	{
		return StringComparer.InvariantCultureIgnoreCase.GetHashCode(this.ToString());
	}

	/// <summary>
	/// Produces text such as "InterNetwork/host:8080", which GetHashCode also hashes.
	/// </summary>
	public override string ToString()
	{
		return m_Family.ToString() + "/" + m_Host + ":" + m_Port.ToString();
	}
}
