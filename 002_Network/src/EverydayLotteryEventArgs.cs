/*
 * Holds one everyday lottery win, its date, ID, prize and text, fixed by the constructor; the
 * replay flag is passed on to ServerEventArgs.
 */
using System;

/// <summary>
/// The account won the everyday lottery.
/// </summary>
public class EverydayLotteryEventArgs : ServerEventArgs
{
	/// <summary>
	/// Only _Replay goes to the base class; the other four arguments become the read-only
	/// properties below.
	/// </summary>
	public EverydayLotteryEventArgs(bool _Replay, DateTime _Date, int _ID, long _Prize, string _Text) : base(_Replay)
	{
		Date = _Date;
		ID = _ID;
		Prize = _Prize;
		Text = _Text;
	}

	public DateTime Date { get; private set; }
	public int ID { get; private set; }
	public long Prize { get; private set; }
	public string Text { get; private set; }
}
