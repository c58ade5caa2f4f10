/*
 * Checks the camera cycle, mirror images and orbit control in two ways. GameProcess.Run takes a
 * semicolon-separated command script and returns the printed output, which the tests match with
 * regexes; two runs given the same home show what carries over between them. InProcess.Do runs
 * commands in the test's own process, so those tests reach GameSession objects directly and undo
 * their changes in finally blocks, ending on the main menu.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;
using static GameProcess;

public class CameraTests
{
	/// <summary>
	/// Returns group 1 of each match in output order, so the camera pattern over two shows gives
	/// the two camera names in turn.
	/// </summary>
	static string[] all(string output, string pattern) {
		return Regex.Matches(output, pattern).Select(m => m.Groups[1].Value).ToArray();
	}

	[Fact]
	public void cameraButtonCyclesShowsNumberAndIsKept() {
		string home = GameProcess.NewHome();
		// The fifth click moves on to orbit with no show after it, so a second run on the same
		// home that starts at orbit proves the last choice is kept.
		string output = GameProcess.Run(startLevel1 + "show;click CameraButton;show;click CameraButton;show;click CameraButton;show;click CameraButton;show;click CameraButton", "", home);
		Assert.Equal(new[] { "main", "orbit", "HoodCamera", "RearCamera", "main" }, all(output, "camera: (\\w+)"));
		Assert.Equal(new[] { "1", "2", "3", "4", "1" }, all(output, "CameraNoText \"(\\d)\""));
		Assert.Contains("camera: orbit", GameProcess.Run(startLevel1 + "show", "", home));
	}

	[Fact]
	public void hoodModeButtonTogglesSideMirrors() {
		var s = shows(GameProcess.Run(startLevel1 + "click CameraButton;click CameraButton;show;click CameraModeButton;show;click CameraModeButton;show"));
		Assert.Equal(new[] { false, true, false }, s.Select(show => show.Contains("HUD/MirrorLeftImage")));
		Assert.Contains("HUD/MirrorImage", s[0]);
	}

	[Fact]
	public void orbitCameraTurnsWithTouchDragAndKeepsStillOnALiftedFirstFingerUntilAllEnd() {
		// Finger 1 dragging from x 100 to 640 turns the yaw from 0.0 to 50.0. Finger 2's drag
		// after finger 1 lifts leaves it at 50.0. Once all fingers are up, finger 3's same drag
		// adds 50 more, giving 100.0.
		string output = GameProcess.Run(startLevel1 + "click CameraButton;show;touch 1 100 100;touch 1 640 100;show;touch 2 100 100;lift 1;touch 2 640 100;show;lift 2;touch 3 100 100;touch 3 640 100;show;lift 3");
		Assert.Equal(new[] { "0.0", "50.0", "50.0", "100.0" }, all(output, "camera: orbit rotation \\([-\\d.]+, ([-\\d.]+),"));
		Assert.DoesNotContain("ERROR", output);
	}

	[Fact]
	public void cameraOrderRunsMainThenCarCamerasAndUnknownNamesFallBack() {
		InProcess.Do("show");
		Assert.Equal("main", CamManager.getNextCameraName("nope"));
		Assert.Equal(0, CamManager.getCameraNo("nope"));
	}

	[Fact]
	public void aSwitchDestroysTheOldMirrorTextureAndSkipsAMirrorOutputWithoutCamera() {
		InProcess.toMainMenu();
		// startLevel1 is built to have commands appended after it, so its trailing separator is
		// trimmed before it runs alone.
		InProcess.Do(startLevel1.TrimEnd(';'));
		var cams = GameSession.camManager;
		var rear = GameSession.playerCar.gameObject.GetComponentsInChildren<CarCameraBase>(true).First(c => c.cameraName == "RearCamera");
		try {
			cams.ChangeCamera("HoodCamera");
			var old = cams.currentMirrorCamera.targetTexture;
			cams.ChangeCamera("HoodCamera");
			// Running a frame lets the deferred Destroy take effect, after which the replaced
			// texture compares equal to null.
			InProcess.Do("show");
			Assert.True(old == null);
			Assert.True(cams.currentMirrorCamera.targetTexture != null);
			rear.mirrorOutput = cams.mirrorImage;
			cams.ChangeCamera("RearCamera");
			Assert.Equal("RearCamera", cams.currentCameraName);
			Assert.Null(cams.currentMirrorCamera);
		} finally {
			rear.mirrorOutput = null;
			InProcess.toMainMenu();
		}
	}

	[Fact]
	public void sideMirrorsNeedDeveloperTogglesOnlyInDeveloperModeAndRenderAtMirrorFPS() {
		InProcess.toMainMenu();
		InProcess.Do(startLevel1.TrimEnd(';'));
		var cams = GameSession.camManager;
		var toggle = GameSession.menuController.developerMenu.mirrorLeftActiveToggle;
		try {
			cams.ChangeCamera("HoodCamera");
			if (cams.currentMirrorLeftCamera == null) cams.ChangeMode(1);
			// Outside developer mode turning the toggle off has no effect, so the left mirror
			// camera remains.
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
			// The private render count read by reflection after wait 1 must equal mirrorFPS, with
			// up to two extra renders allowed.
			Assert.InRange(renders, cams.mirrorFPS, cams.mirrorFPS + 2);
		} finally {
			// Restores developer mode, the toggle and the mirror mode, since later in-process
			// tests share this session.
			GameDebug.developerMode = false;
			toggle.isOn = true;
			cams.ChangeCamera("HoodCamera");
			if (cams.currentMirrorLeftCamera != null) cams.ChangeMode(1);
			InProcess.toMainMenu();
		}
	}
}
