/// <summary>
/// A piece of a UIString: one emoji, or a run of plain characters.
/// </summary>
public class CharHunk
{
	public CharHunk(string _Hunk, bool _IsEmoji)
	{
		Hunk = _Hunk;
		IsEmoji = _IsEmoji;
	}

	#region Properties
	/// <summary>The characters of the piece.</summary>
	public string Hunk { get; private set; }
	public bool IsEmoji { get; private set; }

	/// <summary>Name of the emoji's image: its code point in lower-case hex (e.g. 1f600).</summary>
	public string EmojiStyle
	{
		get { return IsEmoji ? char.ConvertToUtf32(Hunk, 0).ToString("x") : null; }
	}
	#endregion

	public override bool Equals(object _Other)
	{
		CharHunk other = _Other as CharHunk;
		return other != null && other.Hunk == Hunk && other.IsEmoji == IsEmoji;
	}

	public override int GetHashCode()
	{
		return Hunk.GetHashCode();
	}
}
