/*
 * Drives one fresh Game from the menu into level selection and back, checking the reported state,
 * panels and shown values, and that Errors() stays empty.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void PlayThenBackShowsLevelsThenMenu ()
	{
		Game g = new Game ();
		Assert.Equal ("state: GAMEMENU\npanels: MenuPanel", g.Do ("show"));
		string levels = g.Do ("click PlayBtn", "show");
		Assert.Contains ("state: GAMELEVEL", levels);
		Assert.Contains ("Level18Num: 18", levels);
		Assert.Contains ("Coins: 4000", levels);
		Assert.Equal ("state: GAMEMENU\npanels: MenuPanel", g.Do ("click BackBtn", "show"));
		Assert.Empty (g.Errors ());
	}
}
