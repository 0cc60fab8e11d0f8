using System.Collections.Generic;
using UnityEngine;

namespace UIAnimator
{
	/// <summary>
	/// An animation clip's curves bound to the node (and its transform) they animate.
	/// </summary>
	public class NodeAnimationBinding
	{
		public List<AnimationCurveInfo>	Curves = new List<AnimationCurveInfo>();
		public UINode					Node;
		public Transform				Transform;
	}
}
