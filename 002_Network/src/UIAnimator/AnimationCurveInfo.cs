using UnityEngine;

namespace UIAnimator
{
	/// <summary>
	/// One curve of an animation clip: the full type name of what it animates, the property path and the curve.
	/// </summary>
	public class AnimationCurveInfo
	{
		public string			Type;
		public string			PropertyName;
		public AnimationCurve	Curve;
	}
}
