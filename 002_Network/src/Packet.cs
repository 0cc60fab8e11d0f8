using System;
using System.Xml.Linq;

/// <summary>
/// A request sent through GameClient: the command (the class name in capitals) with its parameters on the P
/// node; the reply is handed to ResponseParser, then the success or error callback runs on the main thread.
/// </summary>
public abstract class Packet
{
	#region Variables
	private readonly Action m_Success;
	private readonly Action<string> m_Error;
	#endregion

	protected Packet() : this(null, null) {}

	protected Packet(Action _Success, Action<string> _Error)
	{
		m_Success = _Success;
		m_Error = _Error;
		Params = new XElement("P");
	}

	public string Command
	{
		get { return GetType().Name.ToUpperInvariant(); }
	}

	/// <summary>
	/// The request's parameters (attributes and children of its P node).
	/// </summary>
	public XElement Params { get; private set; }

	public bool IsOK { get; protected set; }
	public string ErrorMSG { get; protected set; }

	/// <summary>
	/// Reads the reply, setting IsOK or ErrorMSG.
	/// </summary>
	public abstract void ResponseParser(XContainer _Packet);

	/// <summary>
	/// Whether the reply's head (/R/R) says OK; when not, ErrorMSG takes its MSG (or the generic error text).
	/// </summary>
	protected bool HeadIsOK(XContainer _Packet)
	{
		XElement head = _Packet.SelectSingleElement("/R/R");
		if (head.GetStrAttr("CODE") == "OK")
			return true;
		ErrorMSG = head.GetStrAttr("MSG", Language.Get("ERROR"));
		return false;
	}

	/// <summary>
	/// The message sent: &lt;R&gt;&lt;R CMD=".." RID=".."/&gt;&lt;P .../&gt;&lt;/R&gt;.
	/// </summary>
	public XDocument ToRequest(int _RequestID)
	{
		return new XDocument(new XElement("R", new XElement("R", new XAttribute("CMD", Command), new XAttribute("RID", _RequestID)), Params));
	}

	/// <summary>
	/// Ends the packet with the server's reply.
	/// </summary>
	public void Complete(XContainer _Reply)
	{
		ResponseParser(_Reply);
		Finish();
	}

	/// <summary>
	/// Ends the packet without a reply (not sent, or the connection closed).
	/// </summary>
	public void Abort(string _Error)
	{
		IsOK = false;
		ErrorMSG = _Error;
		Finish();
	}

	protected virtual void OnSuccess()
	{
		if (m_Success != null)
			m_Success();
	}

	protected virtual void OnError(string _Error)
	{
		if (m_Error != null)
			m_Error(_Error);
	}

	private void Finish()
	{
		if (IsOK)
			OnSuccess();
		else
			OnError(ErrorMSG);
	}
}
