using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the atlases the program packs at run time from loose images; keeps the live ones so that all can be
/// defragmented at once and their memory counted.
/// </summary>
public abstract class UIRuntimeAtlas : MonoBehaviour
{
	/// <summary>
	/// An image to pack into an atlas as the sprite _Rect, _Size pixels square.
	/// </summary>
	public class TexturePackOrder
	{
		public TexturePackOrder(string _Name, ResourceManager.TexturePtr _Texture, UIAtlasRect _Rect, int _Size)
		{
			Name = _Name;
			Texture = _Texture;
			Rect = _Rect;
			Size = _Size;
		}

		public string Name { get; private set; }
		public ResourceManager.TexturePtr Texture { get; private set; }
		public UIAtlasRect Rect { get; private set; }
		public int Size { get; private set; }
	}

	#region Variables
	private static readonly List<UIRuntimeAtlas> s_Atlases = new List<UIRuntimeAtlas>();
	#endregion

	#region Properties
	/// <summary>Bytes held by the atlas textures of all live atlases.</summary>
	public static long TotalAtlasSize
	{
		get
		{
			long size = 0;
			foreach (UIRuntimeAtlas atlas in s_Atlases)
				size += atlas.AtlasSize;
			return size;
		}
	}

	/// <summary>Bytes held by this atlas's texture.</summary>
	public abstract long AtlasSize { get; }
	#endregion

	/// <summary>
	/// Defragments every live atlas (on _Force, even one that would keep its sprites).
	/// </summary>
	public static void DefragmentateAtlases(bool _Force)
	{
		foreach (UIRuntimeAtlas atlas in s_Atlases.ToArray())
			atlas.Defragmentation(_Force);
	}

	protected abstract void Defragmentation(bool _Force = true);

	protected void Register()
	{
		if (!s_Atlases.Contains(this))
			s_Atlases.Add(this);
	}

	private void OnDestroy()
	{
		s_Atlases.Remove(this);
	}
}
