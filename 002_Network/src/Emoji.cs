/*
 * Loads emoji images into a shared runtime atlas on demand, taking each texture from Resources
 * under "Emoji/" plus the hunk's emoji style. RequestSymbolsIntexture walks a UIString, remembers
 * every emoji hunk it meets and passes the ones not yet loaded to GenerateStyles. GenerateStyles
 * flushes each texture into the atlas at once. It holds back rebuild events until its outermost
 * pass ends, then fires at most one.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class Emoji : SingleAtlas
{
	private const int EMOJI_SIZE = 64;
	public static Emoji instance;
	/// <summary>
	/// Every emoji hunk requested so far. GenerateStyles reloads this set when a flush fails, and
	/// cuts it down to the current request if that reload fails too.
	/// </summary>
	HashSet<CharHunk> m_Styles = new HashSet<CharHunk>();
	
	static Emoji()
	{
		PluginUtility.CreateSinglton<Emoji>();
	}

	// Use this for initialization
	void Awake () {
		instance = this;
		Init();
	}

	public void RequestSymbolsIntexture(UIString _String)
	{
		HashSet<CharHunk> needLoad = new HashSet<CharHunk>();
		foreach(CharHunk hunk in _String)
		{
			if(hunk.IsEmoji)
			{
				if(!m_Styles.Contains(hunk))
					m_Styles.Add(hunk);
				if(!StyleIsLoaded(hunk.Hunk))
					needLoad.Add(hunk);
			}
		}
        GenerateStyles(needLoad, true);
    }

	protected override RectanglePacker CrtRectanglePacker (int _Width, int _Height)
	{
		// Packer rows are EMOJI_SIZE + 2 = 66 pixels high.
		return new StraightPacker(_Width, EMOJI_SIZE + 2);
	}

	protected override void Defragmentation (bool _Force = true)
	{
		Print.LogWarning(name + " defragmentation");
		// Nothing is repacked here: it logs a warning and then calls ClearImagesFromMemory.
		ClearImagesFromMemory();
	}

	void GenerateStyles(HashSet<CharHunk> _Hunks, bool _Root)
	{
		// Only the outermost call mutes rebuild events, so the nested reload passes below and each
		// flush do not trigger a rebuild each. A pending rebuild fires once at the end.
		if(_Root)
			m_MuteRebuildEvent = true;		
		foreach(CharHunk hunk in _Hunks)
		{
			if(!StyleIsLoaded(hunk.Hunk))
			{
				Texture2D emojiTexture = LoadEmojiTex(hunk);
				if(emojiTexture == null)
					continue;
				UIAtlasRect rect = null;
				if(!m_Sprites.TryGetValue(hunk.Hunk, out rect))
				{
					m_Sprites.Add(hunk.Hunk, rect = new UIAtlasRect("emoji_" + hunk.Hunk, UIScaleMode.StretchToFill));
				}
				rect.Loaded = true;
				// DestroyEmoji is passed in as the texture's unload callback.
				FlushImmidiate(new UIRuntimeAtlas.TexturePackOrder(hunk.Hunk, new ResourceManager.TexturePtr(emojiTexture, emojiTexture.format, DestroyEmoji), rect, EMOJI_SIZE));
				
                // If the flush left this style unloaded, reload every known emoji and end this
                // pass; when they no longer fit either, only the emoji of this request are kept.
                if (!StyleIsLoaded(hunk.Hunk))
				{
					if (_Root)
					{
						GenerateStyles(m_Styles, false);
						if (!StyleIsLoaded(hunk.Hunk))
						{
							m_Styles.IntersectWith(_Hunks);
							GenerateStyles(m_Styles, false);
						}
					}
					break;
				}
			}
		}
		if(_Root)
		{
			m_MuteRebuildEvent = false;
			if(m_RebuildRequest)
				InvokeRebuildEvent();
		}
	}

	void DestroyEmoji(Texture2D _Texture)
	{
		ResourceManager.TexturePtr.UnloadCallback(_Texture);
	}
	
	Texture2D LoadEmojiTex(CharHunk _Hunk)
	{
		return Resources.Load("Emoji/" + _Hunk.EmojiStyle) as Texture2D;
	}
}
