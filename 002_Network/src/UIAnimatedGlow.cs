using System;
using UnityEngine;

/// <summary>
/// A glow of sprites laid over each other, each turned and faded every frame by its own functions of the time.
/// </summary>
public class UIAnimatedGlow : UINode
{
	/// <summary>
	/// A sprite of the glow: its style, the degrees it turns in a frame and its opacity, both from (time, frame time).
	/// </summary>
	public class SpriteConfig
	{
		public SpriteConfig(UIStyle _Style, Func<float, float, float> _Rotation, Func<float, float, float> _Alpha)
		{
			Style = _Style;
			Rotation = _Rotation;
			Alpha = _Alpha;
		}

		public UIStyle Style { get; private set; }
		public Func<float, float, float> Rotation { get; private set; }
		public Func<float, float, float> Alpha { get; private set; }
	}

	#region Variables
	private SpriteConfig[] m_Configs;
	private UIImage[] m_Sprites;
	private float m_Time;
	#endregion

	public static UIAnimatedGlow Create(UINode _Parent, Rect _Rect, params SpriteConfig[] _Sprites)
	{
		UIAnimatedGlow glow = UITools.CreateObject<UIAnimatedGlow>(_Parent, "glow");
		glow.Create(_Rect);
		glow.IgnoreEvents = true;
		glow.m_Configs = _Sprites;
		glow.m_Sprites = new UIImage[_Sprites.Length];
		for (int i = 0; i < _Sprites.Length; i++)
		{
			glow.m_Sprites[i] = UIImage.Create(glow, "glow_" + i, glow.RectInLCS, _Sprites[i].Style);
			glow.m_Sprites[i].IgnoreEvents = true;
		}
		glow.Animate(0f);
		return glow;
	}

	private void Update()
	{
		m_Time += Time.deltaTime;
		Animate(Time.deltaTime);
	}

	private void Animate(float _DeltaTime)
	{
		for (int i = 0; i < m_Sprites.Length; i++)
		{
			m_Sprites[i].transform.Rotate(0f, 0f, m_Configs[i].Rotation(m_Time, _DeltaTime));
			Color color = Color;
			color.a *= m_Configs[i].Alpha(m_Time, _DeltaTime);
			m_Sprites[i].Color = color;
		}
	}
}
