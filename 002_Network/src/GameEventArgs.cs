/*
 * Base for table-scoped game events. Each event gets a local timestamp at construction, and copies
 * keep the original's timestamp, table, replay flag and id. CompareTo orders events by timestamp,
 * with null sorting first.
 */
using System;
using System.Xml.Linq;



public abstract class GameEventArgs : EventArgs, IComparable<GameEventArgs>
{
	public GameEventArgs()
	{
		Timestamp = DateTime.Now;
	}

	public GameEventArgs(ulong _TableID) : this()
	{
		TableID = _TableID;
	}

	public GameEventArgs(XContainer _Node) : this()
	{
		TableID = _Node.SelectSingleElement("/R/R").GetULongAttr("DESKID");
	}

	public GameEventArgs(GameEventArgs _Original)
	{
		TableID = _Original.TableID;
		Timestamp = _Original.Timestamp;
		Replay = _Original.Replay;
		Id = _Original.Id;
	}

	public DateTime Timestamp { get; protected set; }
	public ulong TableID { get; protected set; }
	public bool Replay { get; set; }
	public ulong Id { get; protected set; }

	public virtual void Invoke()
	{
	}

	public virtual GameEventArgs Clone()
	{
		// A subclass that does not override Clone gets this log and a null result, so callers must
		// handle null.
		Print.LogError("Cannot clone " + GetType().ToString());
		return null;
	}
	
	public int CompareTo(GameEventArgs _Args)
	{
		if (_Args == null)
			return 1;
		return Timestamp.CompareTo(_Args.Timestamp);
	}
}
