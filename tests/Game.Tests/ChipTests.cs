/*
 * Checks chip arithmetic and hit testing on chip stacks against the table's chip set. It covers
 * splitting amounts into chip types, summing chips back, and changing chips down or relative to an
 * existing stack. It also turns a stack into a capsule and tests camera and hand-built lines
 * against it. Every test starts the game first, and the chips it needs come from one helper that
 * builds real components.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static ChipType;
using Line = IntersectionMathUtils.Line;

public class ChipTests
{
	/// <summary>
	/// Builds one Chip component per type on its own object and places chip i at x = i, so a
	/// three-chip stack spans x 0 to 2.
	/// </summary>
	private static List<Chip> Chips(params ChipType[] _Types)
	{
		List<Chip> _Chips = new List<Chip>();
		foreach (ChipType _T in _Types)
		{
			Chip _Chip = new GameObject("chip").AddComponent<Chip>();
			_Chip.Type = _T;
			_Chip.transform.position = new Vector3(_Chips.Count, 0, 0);
			_Chips.Add(_Chip);
		}
		return _Chips;
	}

	[Fact]
	public void AmountsSplitOverTheTablesChipSet()
	{
		TestSetup.StartGame();
		ChipSet _Set = new ChipSet(25, 1, 100, 5);
		// The stack asserted below sums as 100 + 25 + 5 + 5 + 1 = 136, largest first; the other
		// asserts fix Black at 100, Green at 25 and Red at 5.
		List<ChipType> _Change = ChipMath.ChangeChips(_Set, 136, true);
		Assert.Equal(new[] { Black, Green, Red, Red, White }, _Change);
		Assert.Equal(136, ChipMath.GetChipsAmount(_Set, _Change));
		Assert.Equal(30, ChipMath.ChangeChips(_Set, 30, false).Count);
		Assert.Equal(new[] { Black, Green, Red }, ChipMath.ChangeChips(_Set, 136, true, 3));
		Assert.Equal(new[] { White }, ChipMath.ChangeChips(new ChipSet(5, 25), 7, true));
		Assert.Equal(new[] { White }, ChipMath.ChangeChips(new ChipSet(5, 25), 3, true));
		Assert.Equal(new[] { Green }, ChipMath.ChangeDownChips(_Set, Chips(Red, Red, Red, Red, Red), true));

		List<Chip> _Stack = Chips(Black, Red);
		// A set FakeCost replaces the Red's value, so the stack sums to 100 + 40 = 140.
		_Stack[1].FakeCost = 40;
		Assert.Equal(140, ChipMath.GetChipsAmount(_Set, _Stack));

		List<Chip> _Greens = Chips(Green, Green, Green, Green);
		// With four greens given, 300 comes back as twelve greens (12 × 25); a cap of 6 limits the
		// count to six, and with no stack it is three blacks.
		Assert.Equal(12, ChipMath.ChangeChipsRelative(_Set, _Greens, 300, 64).FindAll(t => t == Green).Count);
		Assert.Equal(6, ChipMath.ChangeChipsRelative(_Set, _Greens, 300, 6).Count);
		Assert.Equal(new[] { Black, Black, Black }, ChipMath.ChangeChipsRelative(_Set, null, 300, 64));

		// Nominals come out largest first: 7 = 5 + 1 + 1.
		Assert.Equal(new long[] { 5, 1, 1 }, ChipMath.GetNominalsForAmount(new List<long> { 1, 5, 25 }, 7, new Dictionary<long, List<long>>()));
		Assert.Equal(new long[] { 1, 1 }, ChipMath.GetNominalsForAmount(new List<long> { 1, 5, 25 }, 2, new Dictionary<long, List<long>>()));
	}

	[Fact]
	public void LinesHitTheCapsuleAroundAStack()
	{
		TestSetup.StartGame();
		List<Chip> _Stack = Chips(Red, Red, Red);
		// Shifting by -1 puts the three chips at x -1, 0 and 1, so the capsule runs from -1 to 1
		// with radius 0.4.
		_Stack.ForEach(c => c.transform.position -= new Vector3(1, 0, 0));
		IntersectionMathUtils.Capsule _Capsule = IntersectionMathUtils.Chips2Capsule(_Stack);
		Assert.Equal((new Vector3(-1, 0, 0), new Vector3(1, 0, 0), 0.4f), (_Capsule.P0, _Capsule.P1, _Capsule.Radius));
		Assert.Equal(0, IntersectionMathUtils.Chips2Capsule(null).Radius);

		Camera _Camera = new GameObject("camera").AddComponent<Camera>();
		_Camera.transform.position = new Vector3(0, 0, -10);
		Line _Tap = IntersectionMathUtils.CameraLine(_Camera, new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
		Assert.True(IntersectionMathUtils.TestLineCapsuleIntersection(_Tap, _Capsule));
		// At y 0.5 the line stays outside the 0.4 radius; at x 1.3 it passes within 0.4 of the end
		// at x 1, and at x 1.5 it does not.
		Assert.False(IntersectionMathUtils.TestLineCapsuleIntersection(new Line(new Vector3(0, 0.5f, -10), new Vector3(0, 0.5f, 10)), _Capsule));
		Assert.True(IntersectionMathUtils.TestLineCapsuleIntersection(new Line(new Vector3(1.3f, 0, -10), new Vector3(1.3f, 0, 10)), _Capsule));
		Assert.False(IntersectionMathUtils.TestLineCapsuleIntersection(new Line(new Vector3(1.5f, 0, -10), new Vector3(1.5f, 0, 10)), _Capsule));
		Assert.True(IntersectionMathUtils.TestLineCapsuleIntersection(new Line(new Vector3(-5, 0.3f, 0), new Vector3(5, 0.3f, 0)), _Capsule));
	}
}
