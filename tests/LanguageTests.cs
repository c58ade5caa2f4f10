/*
 * Checks that texts follow the LANG variable handed to the game process. One run under tr_TR.UTF-8
 * walks through a level start, a win, a crash, a timeout and the settings menu, asserting the
 * Turkish texts in each show. A second run with the default en_US.UTF-8 checks the same settings
 * labels in English.
 */
using Xunit;
using static GameProcess;

public class LanguageTests
{
	[Fact]
	public void turkishTextsUnderATurkishLocaleEnglishOtherwise() {
		// The second retry waits 61 seconds without driving, so the level times out and s[3]
		// carries the timeout text.
		var s = shows(GameProcess.Run(openLevel1 + "show;click mainMenuButton;" + winLevel1
			+ "release Brake;show;click retryButton;wait 0.1;press Gas;press Left;wait 2;release Gas;release Left;show;click retryButton;wait 61;show;"
			+ "click mainMenuButton;click FooterMenu/Settings;show;set autoGraphicsConfigToggle off;set graphicQualitySlider 0;show", "", null, "tr_TR.UTF-8"));
		Assert.Contains("levelNameText \"Bölüm : 1\"", s[0]);
		Assert.Contains("TimeText_new \"Yeni Süre : 5.03\"", s[1]);
		Assert.Contains("TimeText_best \"En İyi : 5.03\"", s[1]);
		Assert.Contains("playerRankText \"SIRA : 1\"", s[1]);
		Assert.Contains("infoText \"Kaza Yaptın !!!\"", s[2]);
		Assert.Contains("infoText \"Süre Doldu !!!\"", s[3]);
		Assert.Contains("graphicQualitySelectedText \"Yüksek\"", s[4]);
		Assert.Contains("shadowsEnabledSelectedText \"Açık\"", s[4]);
		Assert.Contains("graphicQualitySelectedText \"Düşük\"", s[5]);
		Assert.Contains("shadowsEnabledSelectedText \"Kapalı\"", s[5]);

		string english = GameProcess.Run("click FooterMenu/Settings;show");
		Assert.Contains("graphicQualitySelectedText \"High\"", english);
		Assert.Contains("shadowsEnabledSelectedText \"Enabled\"", english);
	}
}
