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
}
