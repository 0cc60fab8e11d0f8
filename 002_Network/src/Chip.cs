using UnityEngine;

/// <summary>
/// One chip on the table: its kind, and the amount it stands for when that is not its kind's cost.
/// </summary>
public class Chip : MonoBehaviour
{
	#region Variables
	public ChipType Type;
	/// <summary>
	/// When above 0, the amount this chip counts for instead of its type's cost.
	/// </summary>
	public long FakeCost;
	#endregion
}
