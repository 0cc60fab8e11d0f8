using UnityEngine;
using Xunit;

public class AtlasTests
{
	[Fact]
	public void TextManagerAnswersLineBreakRulesFromItsAssets()
	{
		TestSetup.StartGame();
		TextManager text = TextManager.instance;
		Assert.True(text.IsNotPermittedInTheLineStart('。'));		// both rule files
		Assert.True(text.IsNotPermittedInTheLineStart('ゃ'));		// Japanese only
		Assert.True(text.IsNotPermittedInTheLineStart('℃'));		// Chinese only
		Assert.True(text.IsNotPermittedInTheLineEnd('「'));
		Assert.False(text.IsNotPermittedInTheLineEnd('。'));
		Assert.False(text.IsNotPermittedInTheLineStart('a'));
		Assert.False(text.IsNotPermittedInTheLineStart('L'));		// from the ignored first line
	}

	[Fact]
	public void EmojiPacksEachEmojiOnceAndReloadsAllKnownWhenAFlushDropsOne()
	{
		TestSetup.StartGame();
		Emoji emoji = Emoji.instance;
		int rebuilds = 0;
		emoji.Rebuild += () => rebuilds++;

		emoji.RequestSymbolsIntexture(new UIString("hi \U0001F600 \U0001F600\U0001F601! \U0001F648"));
		Assert.True(emoji.StyleIsLoaded("\U0001F600") && emoji.StyleIsLoaded("\U0001F601"));
		Assert.False(emoji.StyleIsLoaded("\U0001F648"));			// no art: skipped
		Assert.Equal(1, rebuilds);
		emoji.RequestSymbolsIntexture(new UIString("\U0001F600"));	// already packed: nothing done
		Assert.Equal(1, rebuilds);

		// 10 emoji in all, the 256 atlas holds 9: the 10th flush grows it and drops all; all known are packed again
		emoji.RequestSymbolsIntexture(new UIString("\U0001F602\U0001F603\U0001F604\U0001F605\U0001F606\U0001F607\U0001F608\U0001F609"));
		Assert.Equal(512, emoji.Texture.width);
		for (int c = 0x1F600; c <= 0x1F609; c++)
			Assert.True(emoji.StyleIsLoaded(char.ConvertFromUtf32(c)));
		Assert.Equal(2, rebuilds);

		UIRuntimeAtlas.DefragmentateAtlases(true);
		Assert.False(emoji.StyleIsLoaded("\U0001F600"));
		Assert.Null(emoji.Texture);

		// at its largest the atlas holds 9 of the 10 known: the 10th keeps only itself, not reloading all for ever
		emoji.MaxSize = 256;
		emoji.RequestSymbolsIntexture(new UIString("\U0001F600\U0001F601\U0001F602\U0001F603\U0001F604\U0001F605\U0001F606\U0001F607\U0001F608"));
		emoji.RequestSymbolsIntexture(new UIString("\U0001F609"));
		Assert.True(emoji.StyleIsLoaded("\U0001F609"));
		Assert.False(emoji.StyleIsLoaded("\U0001F600"));
	}
}
