using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A runtime atlas of one square texture. Packing an image that finds no room doubles the texture up to
/// <see cref="MaxSize"/>, or defragments the atlas at its largest; either way the sprites it held are left unloaded
/// for their owner to load again.
/// </summary>
public class SingleAtlas : UIRuntimeAtlas
{
	#region Variables
	public int InitialSize = 256;
	public int MaxSize = 1024;

	protected Dictionary<string, UIAtlasRect> m_Sprites = new Dictionary<string, UIAtlasRect>();
	/// <summary>While set, a rebuild is only recorded in m_RebuildRequest.</summary>
	protected bool m_MuteRebuildEvent;
	protected bool m_RebuildRequest;

	private Texture2D m_Texture;
	private RectanglePacker m_Packer;
	#endregion

	/// <summary>Raised when sprites of the atlas moved or were dropped: their users lay out again.</summary>
	public event Action Rebuild;

	#region Properties
	public Texture2D Texture
	{
		get { return m_Texture; }
	}

	public override long AtlasSize
	{
		get { return m_Texture == null ? 0 : (long)m_Texture.width * m_Texture.height * 4; }
	}
	#endregion

	protected void Init()
	{
		Register();
		CreateAtlas(InitialSize);
	}

	public bool StyleIsLoaded(string _Name)
	{
		UIAtlasRect rect;
		return m_Sprites.TryGetValue(_Name, out rect) && rect.Loaded;
	}

	protected virtual RectanglePacker CrtRectanglePacker(int _Width, int _Height)
	{
		return new RectanglePacker(_Width, _Height);
	}

	protected override void Defragmentation(bool _Force = true)
	{
		ClearImagesFromMemory();
	}

	/// <summary>
	/// Packs the order's image into the atlas now and frees the image.
	/// </summary>
	protected void FlushImmidiate(UIRuntimeAtlas.TexturePackOrder _Order)
	{
		if (m_Texture == null)
			CreateAtlas(InitialSize);
		Rect place;
		if (m_Packer.Pack(_Order.Size, _Order.Size, out place) && place.yMax <= m_Texture.height)
		{
			_Order.Rect.Loaded = true;
		}
		else if (m_Texture.width < MaxSize)
		{
			CreateAtlas(m_Texture.width * 2);
		}
		else
		{
			Defragmentation(true);
			_Order.Rect.Loaded = false;
		}
		_Order.Texture.Destroy();
		InvokeRebuildEvent();
	}

	/// <summary>
	/// Frees the atlas texture; every sprite is unloaded until packed again.
	/// </summary>
	protected void ClearImagesFromMemory()
	{
		if (m_Texture != null)
			Destroy(m_Texture);
		m_Texture = null;
		foreach (UIAtlasRect rect in m_Sprites.Values)
			rect.Loaded = false;
		InvokeRebuildEvent();
	}

	protected void InvokeRebuildEvent()
	{
		if (m_MuteRebuildEvent)
		{
			m_RebuildRequest = true;
			return;
		}
		m_RebuildRequest = false;
		if (Rebuild != null)
			Rebuild();
	}

	private void CreateAtlas(int _Size)
	{
		if (m_Texture != null)
			Destroy(m_Texture);
		m_Texture = new Texture2D(_Size, _Size, TextureFormat.RGBA32, false);
		m_Texture.name = name + "_atlas";
		m_Packer = CrtRectanglePacker(_Size, _Size);
		foreach (UIAtlasRect rect in m_Sprites.Values)
			rect.Loaded = false;
	}
}
