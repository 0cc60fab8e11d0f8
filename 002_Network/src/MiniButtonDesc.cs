/// <summary>
/// A minibutton and its weight in the random choice of the minibutton shown
/// </summary>
public class MiniButtonDesc
{
	public readonly MiniButtonType Type;
	public readonly int Weight;

	public MiniButtonDesc(MiniButtonType _Type, int _Weight)
	{
		Type = _Type;
		Weight = _Weight;
	}
}
