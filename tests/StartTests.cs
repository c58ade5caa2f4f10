using Xunit;

public class StartTests
{
	[Fact]
	public void mainMenuOpensMenusLinksAndQuits() {
		string output = GameProcess.Run("show;click FooterMenu/Garage;show;click mainMenuButton;click FooterMenu/Play;show;click mainMenuButton;"
			+ "click Facebook;click Twitter;wait 1;click FooterMenu/Quit;show");
		var s = output.Split("> show");
		Assert.Contains("menu: MainMenu", s[1]);
		Assert.Contains("map: _CarParking/Menu/MainMenu_1", s[1]);
		Assert.Contains("car: plate \"\" color #FFFFFFFF", s[1]);
		Assert.Contains("menu: GarageMenu", s[2]);
		Assert.Contains("menu: LevelSelectMenu", s[3]);
		Assert.Contains("OpenURL: https://www.facebook.com/samplestudio", s[3]);
		Assert.Contains("OpenURL: https://www.twitter.com/samplestudio", s[3]);
		string quit = s[3].Substring(s[3].IndexOf("clicked /MenuController/MainMenu/FooterMenu/Quit"));
		Assert.Contains("event TimeAnalytics/GameSettings.sound_mute label=False value=1", quit);
		Assert.Contains("Application ending after", quit);
		Assert.Contains("inGameTime : ", quit);
		Assert.Equal(4, s.Length);
	}
}
