/*
 * Builds a splash screen with a cover-scaled background, a centered logo, a title near the bottom
 * and a 14-cell diamond progress bar. CreateView lays out every image and stores the bar's part
 * widths. DoUpdate then widens a clipping node over the colored diamonds, revealing them one cell
 * at a time above a row of black diamonds. The null check on the clipping node keeps DoUpdate idle
 * until CreateView has run.
 */
using UnityEngine;

public class UISplashBeast : UISplash
{
	private const int DIAMONDS_NUM = 14;

	private UINode m_ClippingProgress;
	private float  m_LeftDiamondWidth;
	private float  m_MiddleDiamondWidth;
	private float  m_RightDiamondWidth;
	private float  m_ProgressWidth;

	protected override string SkinPath
	{
		get { return "BeastSplash"; }
	}

	protected override void CreateView()
	{
		UIStyle backgroundStyle = Skin.GetStyle("beast_splash_background");

		// Fits the height first and, if that leaves the background narrower than the area, fits
		// the width instead and crops evenly. With an 800x600 area and a 400x600 sprite, the
		// result is 800x1200 at y -300.
		float scale = RectInLCS.height / backgroundStyle.SpriteSize.height;
		float width  = backgroundStyle.SpriteSize.width  * scale;
		float height = RectInLCS.height;
		if (width < RectInLCS.width)
		{
			scale  = RectInLCS.width / width;
			width  = RectInLCS.width;
		    height = height * scale;
		}

		Rect backgroundRect = new Rect((RectInLCS.width - width) * 0.5f, (RectInLCS.height - height) * 0.5f, width, height);
		
		UIImage.Create(this, "bg", backgroundRect, backgroundStyle);

		UIStyle logoStyle = Skin.GetStyle("beast_poker_splash_logo");
		Rect logoRect = new Rect(0.5f * (RectInLCS.width - logoStyle.SpriteSize.width), 0.5f * (RectInLCS.height - logoStyle.SpriteSize.height), logoStyle.SpriteSize.width, logoStyle.SpriteSize.height);

		UIImage.Create(this, "logo", logoRect, logoStyle);

		UIStyle titleStyle  = Skin.GetStyle("beast_poekr_splash_title");
		float titleHeight   = titleStyle.SpriteSize.height;
		float titleWidth    = titleStyle.SpriteSize.width;
		float titleXPos     = 0.5f * (RectInLCS.width - titleWidth);
		float titleYPos     = RectInLCS.height - titleHeight - 85f;
		Rect titleRect      = new Rect(titleXPos, titleYPos, titleWidth, titleHeight);
		
		UIImage.Create(this, "title", titleRect, titleStyle);

		UIStyle middleDiamondStyle = Skin.GetStyle("beast_poker_splash_diamond_middle");
		UIStyle rightDiamondStyle = Skin.GetStyle("beast_poker_splash_diamond_right");
		UIStyle leftDiamondStyle = Skin.GetStyle("beast_poker_splash_diamond_left");
		UIStyle blackDiamondStyle = Skin.GetStyle("beast_poker_splash_diamond_black");

		// Left and right caps plus 12 middle cells make the 14 cells of DIAMONDS_NUM.
		float progressBarWidth = leftDiamondStyle.SpriteSize.width + rightDiamondStyle.SpriteSize.width + 12f * middleDiamondStyle.SpriteSize.width;
		float progressBarHeight = middleDiamondStyle.SpriteSize.height;
		float progressBarX = 0.5f * (RectInLCS.width - progressBarWidth);
		float progressBarY = titleRect.yMax - 15f;
		Rect progressBarRect = new Rect(progressBarX, progressBarY, progressBarWidth, progressBarHeight);

		Rect leftDiamondRect = new Rect(0f, 0f, leftDiamondStyle.SpriteSize.width, progressBarHeight);
		Rect middleDiamondRect = new Rect(leftDiamondRect.xMax, 0f, 12f * middleDiamondStyle.SpriteSize.width, progressBarHeight);
		Rect rightDiamondRect = new Rect(middleDiamondRect.xMax, 0f, rightDiamondStyle.SpriteSize.width, progressBarHeight);

		// The black row is right-aligned within the left cap, vertically centered on it, and spans
		// all 14 cells.
		Rect blackDiamondsRect = new Rect(progressBarRect.x + (leftDiamondStyle.SpriteSize.width - blackDiamondStyle.SpriteSize.width), progressBarRect.y + 0.5f * (leftDiamondStyle.SpriteSize.height - blackDiamondStyle.SpriteSize.height), DIAMONDS_NUM * blackDiamondStyle.SpriteSize.width, blackDiamondStyle.SpriteSize.height);

		UIImage.Create(this, "black_dimaonds", blackDiamondsRect, blackDiamondStyle);

		m_ClippingProgress = UINode.Create(this, "clipping", progressBarRect, false);
		// With clipping on, the node's width decides how much of the colored diamonds shows.
		m_ClippingProgress.EnableAttribute(UIAttributeClipping.ID, true);

		UIImage.Create(m_ClippingProgress, "left", leftDiamondRect, leftDiamondStyle);
		UIImage.Create(m_ClippingProgress, "middle", middleDiamondRect, middleDiamondStyle);
		UIImage.Create(m_ClippingProgress, "right", rightDiamondRect, rightDiamondStyle);

		m_LeftDiamondWidth = leftDiamondRect.width;
		// This stores one middle cell's width, not the 12-cell rect's width.
		m_MiddleDiamondWidth = middleDiamondStyle.SpriteSize.width;
		m_RightDiamondWidth = rightDiamondRect.width;
		m_ProgressWidth = progressBarRect.width;
		
		base.CreateView();
    }

	protected override void  DoUpdate()
	{
		base.DoUpdate();

		if (ExtensionUINode.IsNotNULL(m_ClippingProgress))
		{
			const float step = 1f / (float)DIAMONDS_NUM;
			// The remainder of progress within one cell; adding step
			// minus it rounds up to the next cell boundary. With 14 cells, 0.10 becomes 1/7, and
			// an exact boundary still moves up one full cell.
			float cellRemainder = Mathf.Repeat(m_Progress, step);
			float progress = m_Progress + (step - cellRemainder);

			// The offsets remove the caps' extra width so each cell of progress reveals one middle
			// width. With caps 40, middle 30 and bar 440, progress 1/7 gives 10 + 420/7 = 70.
			float progressBarOffset = m_LeftDiamondWidth - m_MiddleDiamondWidth;
			float rightOffset = m_RightDiamondWidth - m_MiddleDiamondWidth;
			float leftProgress = progressBarOffset + (m_ProgressWidth - progressBarOffset - rightOffset) * progress;
			// Past the start of the right cap, the whole bar shows, so the right cap never appears
			// cut.
			if (leftProgress > m_ProgressWidth - m_RightDiamondWidth)
				leftProgress = m_ProgressWidth;
			// At zero progress the rounding gives 40 in the example above, and this clamp keeps at
			// least the left cap visible.
			leftProgress = Mathf.Max(m_LeftDiamondWidth, leftProgress);

			m_ClippingProgress.Rect = new Rect(m_ClippingProgress.Rect.x, m_ClippingProgress.Rect.y, leftProgress, m_ClippingProgress.Rect.height);
		}
	}
}
