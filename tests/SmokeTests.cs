using Xunit;

public class SmokeTests
{
	[Fact]
	public void processAndInProcessRun() {
		Assert.Contains("menu: MainMenu", GameProcess.Run("show"));
		Assert.Contains("menu: MainMenu", InProcess.Do("show"));
	}
}
