using UnityEngine;

/// <summary>
/// The atlas of the icons and avatars loaded while the program runs: a Prefetch packs the image into the atlas (once,
/// until the atlas drops it) and gives a style showing it, or the empty style when there is no such image.
/// </summary>
public class AtlasManager : SingleAtlas
{
	#region Variables
	private const int ICON_SIZE = 128;
	#endregion

	#region Properties
	public static AtlasManager instance { get; private set; }

	public static AtlasManager Instance
	{
		get { return instance; }
	}

	/// <summary>Bytes held by all runtime atlases.</summary>
	public long TotalAtlasSize
	{
		get { return UIRuntimeAtlas.TotalAtlasSize; }
	}
	#endregion

	private void Awake()
	{
		instance = this;
		InitialSize = 512;
		MaxSize = 2048;
		Init();
	}

	#region Prefetch
	public UIStyle PrefetchAchievementIcon(string _Icon)
	{
		return Prefetch("Icons/Achievements/" + _Icon);
	}

	public UIStyle PrefetchAvatar(ulong _PlayerID, string _Avatar)
	{
		return Prefetch("Avatars/" + _Avatar);
	}

	public UIStyle PrefetchGameIcon(int _IconID)
	{
		return Prefetch("Icons/Games/" + _IconID);
	}

	public UIStyle PrefetchCupIcon(CupInfo _Cup)
	{
		return _Cup == null ? UIStyle.none : Prefetch("Icons/Cups/" + _Cup.ID);
	}

	public UIStyle PrefetchStoreItemIcon(string _Icon)
	{
		return Prefetch("Icons/Store/" + _Icon);
	}

	public UIStyle PrefetchWeeklyTnRewardIcon(int _PictureID)
	{
		return Prefetch("Icons/WeeklyRewards/" + _PictureID);
	}

	private UIStyle Prefetch(string _Path)
	{
		UIAtlasRect rect;
		if (!m_Sprites.TryGetValue(_Path, out rect))
			m_Sprites.Add(_Path, rect = new UIAtlasRect(_Path, UIScaleMode.ScaleToFit));
		// A flush that grows the atlas drops every sprite, this one too: it is packed again into the grown atlas.
		for (int i = 0; i < 2 && !rect.Loaded; i++)
		{
			Texture2D texture = Resources.Load(_Path) as Texture2D;
			if (texture == null)
			{
				Print.LogWarning("AtlasManager: no image " + _Path);
				return UIStyle.none;
			}
			FlushImmidiate(new UIRuntimeAtlas.TexturePackOrder(_Path, new ResourceManager.TexturePtr(texture, texture.format, ResourceManager.TexturePtr.UnloadCallback), rect, ICON_SIZE));
		}
		UIStyle style = new UIStyle() { Name = _Path, SpriteWidth = ICON_SIZE, SpriteHeight = ICON_SIZE };
		style.StateNormal.Sprite = rect;
		style.StateNormal.ScaleMode = rect.ScaleMode;
		return style;
	}
	#endregion
}
