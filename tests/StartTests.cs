/*
 * A fresh start lands on the menu, plays the menu music and writes no errors.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheMenuWithItsMusic()
	{
		Play.start();
		string screen = Host.show();
		Assert.Contains("screens: menu", screen);
		Assert.Contains("music: musicMenu (playing)", screen);
		Assert.Equal("", Play.errors());
	}
}
