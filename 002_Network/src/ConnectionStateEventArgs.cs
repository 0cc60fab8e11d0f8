/*
 * Holds a connection state flag and a table list, both set only by the constructor.
 */
using System;



public class ConnectionStateEventArgs : EventArgs
{
	public ConnectionStateEventArgs(bool _State, TableInfo[] _Tables)
	{
		State = _State;
		Tables = _Tables;
	}

	public bool State { get; private set; }

	public TableInfo[] Tables { get; private set; }
}
