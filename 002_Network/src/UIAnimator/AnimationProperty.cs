using System;

namespace UIAnimator
{
	/// <summary>
	/// Marks a field whose animated value goes to the property of the given name instead.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class AnimationProperty : Attribute
	{
		public string PropertyName { get; private set; }

		public AnimationProperty(string _PropertyName)
		{
			PropertyName = _PropertyName;
		}
	}
}
