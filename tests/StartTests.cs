/*
 * Runs one script through the main menu's Garage, Play, two link buttons and Quit, checking each
 * menu and the URLs opened.
 */
using Xunit;
using static GameProcess;

public class StartTests
{
	[Fact]
	public void mainMenuOpensMenusLinksAndQuits() {
		string output = GameProcess.Run("show;click FooterMenu/Garage;show;click mainMenuButton;click FooterMenu/Play;show;click mainMenuButton;"
			+ "click Facebook;click Twitter;wait 1;click FooterMenu/Quit;show");
		var s = shows(output);
		Assert.Contains("menu: MainMenu", s[0]);
		Assert.Contains("map: _CarParking/Menu/MainMenu_1", s[0]);
		Assert.Contains("car: plate \"\" color #FFFFFFFF", s[0]);
		Assert.Contains("menu: GarageMenu", s[1]);
		Assert.Contains("menu: LevelSelectMenu", s[2]);
		Assert.Contains("OpenURL: https://www.facebook.com/samplestudio", s[2]);
		Assert.Contains("OpenURL: https://www.twitter.com/samplestudio", s[2]);
		// Cuts the output at the Quit click, so the analytics and ending lines are checked only
		// after it.
		string quit = s[2].Substring(s[2].IndexOf("clicked /MenuController/MainMenu/FooterMenu/Quit"));
		Assert.Contains("event TimeAnalytics/GameSettings.sound_mute label=False value=1", quit);
		Assert.Contains("Application ending after", quit);
		Assert.Contains("inGameTime : ", quit);
		// Four show commands give three sections, because the one after Quit prints nothing.
		Assert.Equal(3, s.Length);
	}
}
