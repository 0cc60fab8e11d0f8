using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A text split into pieces: each emoji on its own, plain characters in runs between them.
/// </summary>
public class UIString : IEnumerable<CharHunk>
{
	#region Variables
	private readonly List<CharHunk> m_Hunks = new List<CharHunk>();
	#endregion

	public UIString(string _Text)
	{
		Text = _Text ?? string.Empty;
		StringBuilder plain = new StringBuilder();
		for (int i = 0; i < Text.Length; i++)
		{
			int length = char.IsSurrogatePair(Text, i) ? 2 : 1;
			if (IsEmoji(length == 2 ? char.ConvertToUtf32(Text, i) : Text[i]))
			{
				if (plain.Length > 0)
					m_Hunks.Add(new CharHunk(plain.ToString(), false));
				plain.Length = 0;
				m_Hunks.Add(new CharHunk(Text.Substring(i, length), true));
			}
			else
			{
				plain.Append(Text, i, length);
			}
			i += length - 1;
		}
		if (plain.Length > 0)
			m_Hunks.Add(new CharHunk(plain.ToString(), false));
	}

	public string Text { get; private set; }

	/// <summary>
	/// Pictographs, emoticons and symbols, and the dingbats of the basic plane.
	/// </summary>
	private static bool IsEmoji(int _CodePoint)
	{
		return (_CodePoint >= 0x1F000 && _CodePoint <= 0x1FAFF) || (_CodePoint >= 0x2600 && _CodePoint <= 0x27BF);
	}

	public IEnumerator<CharHunk> GetEnumerator()
	{
		return m_Hunks.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}
