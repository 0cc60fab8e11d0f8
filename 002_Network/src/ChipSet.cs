using System;

/// <summary>
/// The chips a table uses: its denominations, smallest first, one chip type each in ChipType order.
/// </summary>
public class ChipSet : IChipInfoProvider
{
	#region Variables
	private readonly long[] m_Nominals;
	#endregion

	public ChipSet(params long[] _Nominals)
	{
		m_Nominals = (long[])_Nominals.Clone();
		Array.Sort(m_Nominals);
	}

	#region IChipInfoProvider
	public long[] ChipCategories()
	{
		return (long[])m_Nominals.Clone();
	}

	public long GetChipCostByType(ChipType _Type)
	{
		return m_Nominals[(int)_Type];
	}

	/// <summary>
	/// The type of the denomination with this cost; a cost the set lacks takes the largest denomination not above it.
	/// </summary>
	public ChipType GetChipTypeByCost(long _Cost)
	{
		int _Index = 0;
		while (_Index + 1 < m_Nominals.Length && m_Nominals[_Index + 1] <= _Cost)
		{
			++_Index;
		}
		return (ChipType)_Index;
	}
	#endregion
}
