/*
 * Turns chip amounts into lists of chip types and back, given chip nominals and costs from an
 * IChipInfoProvider. All static entry points go through one CommonChipMath instance created in the
 * static constructor. That instance either searches for an exact split through a backtracking
 * solver, or falls back to a greedy split close to the amount. The base class also has a memoized
 * fewest-chips search, GetNominalsForAmount, that its protected Change uses. Amounts are totalled
 * from chip types through the provider, or from a chip's FakeCost when that is positive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AltLinq;


public abstract class ChipMath
{
    /// <summary>
    /// The single implementation that ChangeChips forwards to.
    /// </summary>
    private static ChipMath m_Instance;

    /// <summary>
    /// Runs once before first use, so m_Instance is always null here and is always set to a
    /// CommonChipMath.
    /// </summary>
    static ChipMath()
    {
        if(m_Instance==null)
        {
            m_Instance = new CommonChipMath();
        }
    }

    /// <summary>
    /// The list has at most _MaxChipsNum entries, so it may sum to less than _Amount.
    /// </summary>
    public static List<ChipType> ChangeChips(IChipInfoProvider _IChipInfo, long _Amount, bool _MinimumStack, int _MaxChipsNum = 64)
    {
        return m_Instance.ChangeChipsInternal(_IChipInfo, _Amount, _MinimumStack, _MaxChipsNum);
    }

 
    /// <summary>
    /// Builds a stack that reuses the chip types of _RelativeChips, scaled by how _ChangeAmount
    /// compares to their total value, instead of computing nominals.
    /// </summary>
    public static List<ChipType> ChangeChipsRelative(IChipInfoProvider _ChipInfo, List<Chip> _RelativeChips, long _ChangeAmount, int _StackLimit)
    {
        if (_RelativeChips == null || _RelativeChips.Count == 0)
        { return ChangeChips(_ChipInfo, _ChangeAmount, true, _StackLimit); }
        List<ChipType> result = new List<ChipType>();
        long amount = GetChipsAmount(_ChipInfo, _RelativeChips);
        if (amount == 0)
        {
            return ChangeChips(_ChipInfo, _ChangeAmount, true, _StackLimit);
        }
        // Example: four chips worth 100 in total and a change of 250 give 2.5, so round(4 × 2.5) =
        // 10 chips when the limit allows.
        float relativness = (float)((double)_ChangeAmount / (double)amount);
        int relativRelatedCount = Mathf.RoundToInt(_RelativeChips.Count * relativness);
        relativRelatedCount = Mathf.Min(relativRelatedCount, _StackLimit);
        // The first min(limit, count) relative chips are always copied, so even a tiny change
        // amount yields that many chips.
        int firstIterationChips = Mathf.Min(_StackLimit, _RelativeChips.Count);
        for (int i = 0; i < firstIterationChips; ++i)
        {
            Chip chip = _RelativeChips[i];
            result.Add(chip.Type);
        }
        // Tops up by cycling from the start; in the example above, 6 more entries use indices
        // 0,1,2,3,0,1.
        for (int i = 0; i < Mathf.Max(0, relativRelatedCount - firstIterationChips); ++i)
        {
            ChipType type = _RelativeChips[i % _RelativeChips.Count].Type;
            result.Add(type);
        }
        return result;
    }


    /// <summary>
    /// Re-splits the total value of the given chips; this overload values each chip by its type's
    /// cost, not by FakeCost.
    /// </summary>
    public static List<ChipType> ChangeDownChips(IChipInfoProvider _ChipInfo, List<Chip> _Chips, bool _MinimumStack, int _MaxChipsNum = int.MaxValue)
    {
        List<ChipType> chipTypes = ChipListToTypeList(_Chips);
        return ChipMath.ChangeChips(_ChipInfo, GetChipsAmount(_ChipInfo, chipTypes), _MinimumStack, _MaxChipsNum);
    }

    public static List<ChipType> ChangeDownChips(IChipInfoProvider _ChipInfo, List<ChipType> _Chips, bool _MinimumStack, int _MaxChipsNum = int.MaxValue)
    {
        return ChipMath.ChangeChips(_ChipInfo, GetChipsAmount(_ChipInfo, _Chips), _MinimumStack, _MaxChipsNum);
    }

    /// <summary>
    /// Chips with a positive FakeCost add that value; the rest are priced by type through the
    /// provider. A null list totals 0.
    /// </summary>
    public static long GetChipsAmount(IChipInfoProvider _ChipInfo, List<Chip> _Chips)
    {
        if (_Chips == null)
        {
            return 0;
        }
        List<Chip> fakeCostChips = new List<Chip>();
        List<Chip> noFakeCostChips = new List<Chip>();
        for (int i = 0; i < _Chips.Count; ++i)
        {
            Chip chip = _Chips[i];
            if (chip.FakeCost > 0)
            {
                fakeCostChips.Add(chip);
            }
            else
            {
                noFakeCostChips.Add(chip);
            }
        }
        List<ChipType> types = ChipMath.ChipListToTypeList(noFakeCostChips);
        long fakeCost = 0;
        foreach (Chip chip in fakeCostChips)
        {
            fakeCost += chip.FakeCost;
        }
        return GetChipsAmount(_ChipInfo, types) + fakeCost;
    }
   
   	/// <summary>
   	/// Sums provider costs per type; an empty list gives 0.
   	/// </summary>
   	public static long GetChipsAmount(IChipInfoProvider _ChipInfo, List<ChipType> _Chips)
    {
        long amount = 0;
        foreach (ChipType chipType in _Chips)
        {
            amount += _ChipInfo.GetChipCostByType(chipType);
        }
        return amount;
    }

    /// <summary>
    /// Null entries are dropped, and a null list gives an empty result.
    /// </summary>
    public static List<ChipType> ChipListToTypeList(List<Chip> _Chips)
    {
        List<ChipType> result = new List<ChipType>();
        if (_Chips == null)
        {
            return result;
        }
        for (int i = 0; i < _Chips.Count; ++i)
        {
            if (_Chips[i] != null)
                result.Add(_Chips[i].Type);
        }
        return result;
    }

    /// <summary>
    /// Recursively finds a list of nominals summing to _Amount with the fewest entries, caching the
    /// best split per amount in _KnownResult. Example: nominals {5,2,1} and 7 give [2,5], since 7−5
    /// leaves the nominal 2 and no other first choice needs fewer than two chips.
    /// </summary>
    public static List<long> GetNominalsForAmount(List<long> _Nominals, long _Amount, Dictionary<long, List<long>> _KnownResult, int _MaxChipsCount = 64)
    {
        long bestAmount = _Amount + 1;
        // An amount equal to a nominal is always the one-chip answer.
        if (_Nominals.Contains(_Amount))
        {
            if (!_KnownResult.ContainsKey(_Amount))
            {
                _KnownResult.Add(_Amount, new List<long>());
            }
            _KnownResult[_Amount] = new List<long> { _Amount };
            return _KnownResult[_Amount];
        }
        // A stored non-empty split is reused; an empty stored list means no split was found yet,
        // so the search runs again.
        if(_KnownResult.ContainsKey(_Amount) && _KnownResult[_Amount].Count>0)
        {
            return _KnownResult[_Amount];
        }

        // Only nominals not above the amount can be the next chip.
        IEnumerable<long> possibleNominals = _Nominals.Where(r => r <= _Amount);
        if(!_KnownResult.ContainsKey(_Amount))
        {
            _KnownResult.Add(_Amount, new List<long>());
        }
        if(_KnownResult[_Amount].Count>_MaxChipsCount)
        {
            return new List<long>();
        }
        foreach (long possibleNominal in possibleNominals)
        {
            long newAmount = _Amount - possibleNominal;
            // A remainder of 0 finds no nominals and returns empty, so it is skipped; exact
            // single-chip matches are caught by the shortcut above instead.
            List<long> nominalsList = GetNominalsForAmount(_Nominals, newAmount, _KnownResult, _MaxChipsCount);
            if (nominalsList == null || nominalsList.Count == 0)
            {
                continue;
            }
            // Candidate count is the remainder's chips plus this one (a remainder without a split is
            // skipped above); the first best starts one above the amount, so all ones still fit, and
            // a split over the chip limit is not taken.
            int newBestAmount = 1 + nominalsList.Count;
            if (newBestAmount < bestAmount && newBestAmount <= _MaxChipsCount)
            {
                bestAmount = newBestAmount;

                if (!_KnownResult.ContainsKey(_Amount))
                {
                    _KnownResult.Add(_Amount, new List<long>());
                }
                _KnownResult[_Amount] = new List<long>();
                _KnownResult[_Amount].AddRange(nominalsList);
                _KnownResult[_Amount].Add(possibleNominal);
            }
        }
        if (!_KnownResult.ContainsKey(_Amount))
        {
            _KnownResult.Add(_Amount, new List<long>());
        }
        // An empty list means no split within _MaxChipsCount was found.
        return _KnownResult[_Amount];
    }

    /// <summary>
    /// Returns one count per nominal, in the order of _Nominals, by counting matching values in
    /// _Chips.
    /// </summary>
    private static List<int> ConvertToNominalsCount(List<long> _Nominals, IEnumerable<long> _Chips)
    {
        List<int> result = new List<int>();
        foreach (long _Value in _Nominals)
        {
            int valueSum = _Chips.Count(r => r == _Value);
            result.Add(valueSum);
        }
        return result;
    }

    /// <summary>
    /// Uses a fresh cache per call, so results are not shared between amounts of separate calls.
    /// </summary>
    protected static List<int> Change(long _Amount, List<long> _NominalList, bool _GetMinimumStack, int _MaxChipsNum = 64, int _StartNominalIndex=0)
    {
        List<long> alllChipsAmount = GetNominalsForAmount(_NominalList, _Amount, new Dictionary<long, List<long>>(), _MaxChipsNum);
        return ConvertToNominalsCount(_NominalList, alllChipsAmount);

    }



    /// <summary>
    /// Must return chip types whose costs come from the same provider.
    /// </summary>
    protected abstract List<ChipType> ChangeChipsInternal(IChipInfoProvider _IChipInfo, long _Amount, bool _MinimumStack, int _MaxChipsNum);

}


/// <summary>
/// Counts are held per nominal index, in the order of the reversed category list.
/// </summary>
public class CommonChipMath : ChipMath
{

    protected override List<ChipType> ChangeChipsInternal(IChipInfoProvider _IChipInfo, long _Amount, bool _MinimumStack, int _MaxChipsNum)
    {
        List<long> nominalList = new List<long>();
        long[] chipCategories = _IChipInfo.ChipCategories();
        foreach (long category in chipCategories)
        {
            nominalList.Add(category);
        }
        // The solver fills nominals in this reversed order, so it decides which nominal gets its
        // count chosen first.
        nominalList.Reverse();
        List<ChipType> result = new List<ChipType>();
        // This call resolves to CommonChipMath's own private Change, because C# takes candidates
        // from the more derived class first.
        List<int> nominalsList = Change(_Amount, nominalList, _MinimumStack, _MaxChipsNum);
        long summ = 0;
        foreach(int k in nominalsList)
        {
            summ += k;
        }
        // All-zero counts for a positive amount mean no exact split was found, so an approximate
        // split is used instead.
        if (_Amount>0 && summ == 0)
        {
            nominalsList = ChangeWithCloseNotEmptyResult(_Amount, nominalList);
        }
        // Stops adding chips once _MaxChipsNum is reached, even partway through one nominal's
        // count.
        int count = 0;
        for (int i = 0; i < nominalsList.Count; ++i)
        {
            int num = nominalsList[i];
            if (num == 0)
            {
                continue;
            }
            long nominal = nominalList[i];
            ChipType type = _IChipInfo.GetChipTypeByCost(nominal);
            for (int j = 0; j < num; ++j)
            {
                result.Add(type);
                count++;
                if (count >= _MaxChipsNum)
                {
                    break;
                }
            }
            if (count >= _MaxChipsNum)
            {
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Greedy fallback: walks nominals in list order and takes the largest count of each that keeps
    /// the running total at or below _Amount. Each count list includes 0, so every index gets an
    /// entry.
    /// </summary>
    private static List<int> ChangeWithCloseNotEmptyResult(long _Amount, List<long> _NominalList)
    {
        Dictionary<int, List<int>> AvaibleValuesMap = GetAvaibleValuesForMap(_Amount, _NominalList, true);
        Dictionary<int, int> correctedValues = new Dictionary<int, int>();
        long amountSumm = 0;
        for (int i = 0; i < _NominalList.Count; i ++)
        {
            long value = _NominalList[i];
            if (AvaibleValuesMap[i].Count == 0)
            {
                continue;
            }
            // Count lists are in descending order here, so the first fitting count is the largest.
            for (int j = 0; j < AvaibleValuesMap[i].Count; j++)
            {
                long intermediateSum = amountSumm + AvaibleValuesMap[i][j] * value;
                if (intermediateSum <= _Amount)
                {
                    amountSumm = intermediateSum;
                    correctedValues.Add(i, AvaibleValuesMap[i][j]);
                    break;
                }
            }

        }

        List<int> result = InitNominalList(correctedValues);
        int sum = 0;
        foreach (int a in result)
        {
            sum += a;
        }
        // If even that gives nothing, for example amount 3 with only nominal 5, the result is a
        // single chip of the last nominal, worth more than the amount.
        if (sum == 0)
        {
            result.Clear();
            for (int i = 0; i < _NominalList.Count - 1; i++)
            {
                result.Add(0);
            }
            result.Add(1);
        }
        return result;
    }

    /// <summary>
    /// Finds an exact split by backtracking. Example: nominals [5,1] and amount 7 with a minimum
    /// stack give counts [1,2]. Index 0 tries 1 chip of 5, then index 1 tries counts from 7 down
    /// until 5 + 2 = 7.
    /// </summary>
    private static List<int> Change(long _Amount, List<long> _NominalList, bool _GetMinimumStack, int _MaxChipsNum = -1)
    {
        Dictionary<int, int> Map = InitMap(_NominalList);

        // The solver tries counts from the end of each list, so ascending lists (minimum stack)
        // try the largest counts first, and descending lists try the smallest first.
        Dictionary<int, List<int>> AvaibleValuesMap = GetAvaibleValuesForMap(_Amount, _NominalList, !_GetMinimumStack, _MaxChipsNum);


        Dictionary<int, List<int>> resultIteration = null;
        // Stops at the first index that yields a full assignment.
        for (int i = 0; i < _NominalList.Count; ++i)
        {
            GetValidNominalNumForElement(i, _Amount, _NominalList, AvaibleValuesMap, _MaxChipsNum, out resultIteration);
            if (resultIteration != null)
            {
                break;
            }
        }

        bool resultMapContainsZero = false;
        if (resultIteration != null)
        {
            foreach (KeyValuePair<int, List<int>> kvp in resultIteration)
            {
                if (kvp.Value != null && kvp.Value.Count == 1)
                {
                    Map[kvp.Key] = kvp.Value[0];
                    continue;
                }
                resultMapContainsZero = true;
                break;
            }
        }
        // A result with any index left undecided is treated as no split, and every count returns
        // to zero.
        if (resultMapContainsZero)
        {
            Map = InitMap(_NominalList);
        }
        List<int> result = InitNominalList(Map);
        return result;
    }

    private static Dictionary<int, int> InitMap(List<long> _NominalList)
    {
        Dictionary<int, int> _Map = new Dictionary<int, int>();
        for (int i = 0; i < _NominalList.Count; ++i)
        {
            _Map[i] = 0;
        }
        return _Map;
    }

    /// <summary>
    /// Builds a list as long as the map and places each count at its key, so keys must be
    /// 0..Count−1.
    /// </summary>
    private static List<int> InitNominalList(Dictionary<int, int> _Map)
    {
        List<int> _NominalList = new List<int>(new int[_Map.Count]);
        foreach (KeyValuePair<int, int> kvp in _Map)
        {
            _NominalList[kvp.Key] = kvp.Value;
        }
        return _NominalList;
    }

    private static Dictionary<int, List<int>> GetAvaibleValuesForMap(long _Amount, List<long> _NominalList, bool _FromHightToSmall, int _MaxChipsNum = -1)
    {
        Dictionary<int, List<int>> _AvaibleMap = new Dictionary<int, List<int>>();

        for (int i = 0; i < _NominalList.Count; ++i)
        {
            _AvaibleMap[i] = GetAvaibleValuesForTheVar(_Amount, i, _NominalList, _MaxChipsNum);
            if (_FromHightToSmall)
            {
                _AvaibleMap[i].Reverse();
            }
        }

        return _AvaibleMap;
    }

    private static List<int> GetAvaibleValuesForTheVar(long _Amount, int _VarIndex, List<long> _Vars, int _MaxChipsNum = -1)
    {
        List<int> result = new List<int>();
        // Integer division already floors for positive values: 7 / 5 gives a maximum of 1 chip.
        int maxAvaibleValue = Mathf.FloorToInt((float)(_Amount / _Vars[_VarIndex]));
        if (_MaxChipsNum > 0)
        {
            // With a positive limit, no single nominal may offer more than _MaxChipsNum chips; -1
            // leaves it uncapped.
            maxAvaibleValue = Mathf.Min(maxAvaibleValue, _MaxChipsNum);
        }
        for (int i = 0; i <= maxAvaibleValue; ++i)
        {
            result.Add(i);
        }
        return result;
    }

    /// <summary>
    /// Returns a count for _SelfIndex that lets all other indices be filled so the total equals
    /// _Amount, or -1 if none exists. An index whose candidate list has one entry counts as already
    /// fixed. On success, _ResultValues holds the full map of fixed counts.
    /// </summary>
    private static int GetValidNominalNumForElement(int _SelfIndex, long _Amount, List<long> _NominalList,
        Dictionary<int, List<int>> _AvaibleIndicesMap, int _MaxChipsNum, out Dictionary<int, List<int>> _ResultValues)
    {
        _ResultValues = null;
        List<int> _AvaibleValues = new List<int>(_AvaibleIndicesMap[_SelfIndex]);
        // An already fixed index just reports its count.
        if (_AvaibleValues.Count == 1)
        {
            return _AvaibleValues[0];
        }
        long maxSumm = 0;
        for (int j = 0; j < _AvaibleIndicesMap.Count; j++)
        {
            if (j != _SelfIndex && _AvaibleIndicesMap[j].Count == 1)
            {
                maxSumm += _NominalList[j] * _AvaibleIndicesMap[j][0];
            }
        }
        // If the fixed indices alone reach the amount, this index must take zero chips; if they
        // overshoot, no count works.
        if (maxSumm == _Amount)
        {
            return 0;
        }

        if (maxSumm > _Amount)
        {
            return -1;
        }

        for (int i = _AvaibleValues.Count - 1; i >= 0; --i)
        {
            Dictionary<int, List<int>> resultValues;
            long currentSum = 0;
            // A shallow copy, so fixing counts for this candidate does not touch the caller's map.
            resultValues = new Dictionary<int, List<int>>(_AvaibleIndicesMap);
            resultValues[_SelfIndex] = new List<int> { _AvaibleValues[i] };
            for (int j = 0; j < _AvaibleIndicesMap.Count; j++)
            {
                if (j != _SelfIndex)
                {
                    int foundNum = GetValidNominalNumForElement(j, _Amount, _NominalList, resultValues, _MaxChipsNum, out _ResultValues);
                    if (foundNum < 0)
                    {
                        currentSum = -1;
                        break;
                    }
                    currentSum += _NominalList[j] * foundNum;
                    resultValues[j] = new List<int> { foundNum };
                    // Abandons the candidate as soon as the partial total passes the amount.
                    if (_NominalList[_SelfIndex] * _AvaibleValues[i] + currentSum > _Amount)
                    {
                        currentSum = -1;
                        break;
                    }
                }
            }
            if (currentSum < 0)
            {
                continue;
            }
            // Only an exact total is accepted.
            if (_NominalList[_SelfIndex] * _AvaibleValues[i] + currentSum == _Amount)
            {
                _ResultValues = resultValues;
                return _AvaibleValues[i];
            }
        }
        return -1;
    }
}
