using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

public class CameraTests
{
	internal const string drive = "click FooterMenu/Play;click Levels/Slot1/level;click startButton;wait 0.1;";

	/// <summary>
	/// Starts the in-process scene if needed and goes back to its main menu.
	/// </summary>
	internal static void toMainMenu() {
		InProcess.Do("show");
		GameSession.menuController.showMainMenu(true);
		InProcess.Do("show");
	}

	static string[] all(string output, string pattern) {
		return Regex.Matches(output, pattern).Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void cameraButtonCyclesShowsNumberAndIsKept() {
		string home = GameProcess.NewHome();
		string output = GameProcess.Run(drive + "show;click CameraButton;show;click CameraButton;show;click CameraButton;show;click CameraButton;show;click CameraButton", "", home);
		Assert.Equal(new[] { "main", "orbit", "HoodCamera", "RearCamera", "main" }, all(output, "camera: (\\w+)"));
		Assert.Equal(new[] { "1", "2", "3", "4", "1" }, all(output, "CameraNoText \"(\\d)\""));
		Assert.Contains("camera: orbit", GameProcess.Run(drive + "show", "", home));
	}

	[Fact]
	public void hoodModeButtonTogglesSideMirrors() {
		string[] shows = GameProcess.Run(drive + "click CameraButton;click CameraButton;show;click CameraModeButton;show;click CameraModeButton;show").Split("> show");
		Assert.Equal(new[] { false, true, false }, shows.Skip(1).Select(s => s.Contains("HUD/MirrorLeftImage")));
		Assert.Contains("HUD/MirrorImage", shows[1]);
	}

	[Fact]
	public void orbitCameraTurnsWithTouchDrag() {
		string output = GameProcess.Run(drive + "click CameraButton;show;touch 1 100 100;touch 1 640 100;show;lift 1");
		Assert.Equal(new[] { "0.0", "50.0" }, all(output, "camera: orbit rotation \\([-\\d.]+, ([-\\d.]+),"));
	}

	[Fact]
	public void cameraOrderRunsMainThenCarCamerasAndUnknownNamesFallBack() {
		InProcess.Do("show");
		var names = new[] { "main", "orbit", "HoodCamera", "RearCamera", "nope" };
		Assert.Equal(new[] { "orbit", "HoodCamera", "RearCamera", "main", "main" }, names.Select(CamManager.getNextCameraName));
		Assert.Equal(new[] { 1, 2, 3, 4, 0 }, names.Select(CamManager.getCameraNo));
	}

	[Fact]
	public void sideMirrorsNeedDeveloperTogglesOnlyInDeveloperModeAndRenderAtMirrorFPS() {
		toMainMenu();
		InProcess.Do(drive.TrimEnd(';'));
		var cams = GameSession.camManager;
		var toggle = GameSession.menuController.developerMenu.mirrorLeftActiveToggle;
		try {
			cams.ChangeCamera("HoodCamera");
			if (cams.currentMirrorLeftCamera == null) cams.ChangeMode(1);
			toggle.isOn = false;
			Assert.NotNull(cams.currentMirrorLeftCamera);
			GameDebug.developerMode = true;
			cams.ChangeCamera("HoodCamera");
			Assert.Null(cams.currentMirrorLeftCamera);
			Assert.NotNull(cams.currentMirrorRightCamera);
			GameDebug.developerMode = false;
			cams.ChangeCamera("HoodCamera");
			InProcess.Do("wait 1");
			var renders = (int)typeof(CamManager).GetField("mirrorLeftRenderCount", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cams);
			Assert.InRange(renders, cams.mirrorFPS, cams.mirrorFPS + 2);
		} finally {
			GameDebug.developerMode = false;
			toggle.isOn = true;
			cams.ChangeCamera("HoodCamera");
			if (cams.currentMirrorLeftCamera != null) cams.ChangeMode(1);
			toMainMenu();
		}
	}
}
