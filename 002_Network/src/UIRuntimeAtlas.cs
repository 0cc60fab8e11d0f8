using System.Collections.Generic;

/// <summary>
/// A texture atlas filled at run time; the atlases known are defragmented together.
/// </summary>
public abstract class UIRuntimeAtlas
{
	private static readonly List<UIRuntimeAtlas> s_Atlases = new List<UIRuntimeAtlas>();

	public static void DefragmentateAtlases(bool _Force)
	{
		foreach (UIRuntimeAtlas atlas in s_Atlases.ToArray())
			atlas.Defragmentation(_Force);
	}

	protected abstract void Defragmentation(bool _Force = true);
}
