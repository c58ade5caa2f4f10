// Unity's part: starts the scene, runs the frame loop and takes a player's input as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args) {
		// Parsing and printing use the invariant culture, so commands such as "wait 0.5" and
		// printed positions use a dot as the decimal separator.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// "--fps N" sets Time.captureFramerate, which wait later multiplies by seconds to get a
		// frame count. Without the flag the value is left as it is.
		int fps = Array.IndexOf(args, "--fps");
		if (fps >= 0) Time.captureFramerate = int.Parse(args[fps + 1]);

		Prefabs.register();
		// "--minimal" makes Scene.build skip the plugins and menus, so Scene.menuController stays
		// null in that mode.
		Scene.build(args.Contains("--minimal"));
		if (args.Contains("--developer")) GameDebug.developerMode = true;

		// Three frames run before the first command is read, so the first command meets the scene
		// after its opening frames rather than right after construction.
		frames(3);
		string line;
		// Reading ends at end of input or once a quit has been requested, for example by the quit
		// command.
		while (!Application.quitRequested && (line = Console.ReadLine()) != null) {
			line = line.Trim();
			// Blank lines and lines starting with # are skipped without running a frame.
			if (line == string.Empty || line.StartsWith("#")) continue;
			// A failing command prints its exception, and the loop goes on with the next line.
			try {
				command(line);
			} catch (Exception e) {
				say("error: " + e);
			}
			// One frame follows every command; the wait command counts this frame as its last one.
			if (!Application.quitRequested) frames(1);
		}
		// This is sent once after the loop, whether it ended by quit or by end of input.
		EngineLoop.SendToAll("OnApplicationQuit", null);
	}

	internal static void frames(int n) {
		// An exception in one frame is reported and the next frame still runs. A quit request
		// stops the remaining frames, and an n of zero or less runs none.
		for (int i = 0; i < n && !Application.quitRequested; i++) {
			try {
				EngineLoop.Frame();
			} catch (Exception e) {
				say("error in frame: " + e);
			}
		}
	}

	static void say(string s) {
		Console.WriteLine("> " + s);
	}

	internal static void command(string line) {
		// The line splits into at most three pieces, so the third keeps its spaces. "type
		// plateInput AB 123" gives verb type, arg plateInput and rest "AB 123".
		var words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		// With only a verb, arg is null, and target reports that as a missing path. rest defaults
		// to an empty string.
		string verb = words[0], arg = words.Length > 1 ? words[1] : null, rest = words.Length > 2 ? words[2] : string.Empty;
		switch (verb) {
		case "click":
			var button = control<Button>(arg);
			// control has already printed why it gave up, so the command just ends.
			if (button == null) return;
			button.onClick.Invoke();
			say("clicked " + path(button.transform));
			break;
		case "type":
			var input = control<InputField>(arg);
			if (input == null) return;
			// The text is set before onEndEdit fires, so listeners that read input.text see the
			// typed value.
			input.text = rest;
			input.onEndEdit.Invoke(rest);
			say("typed \"" + rest + "\" into " + path(input.transform));
			break;
		case "set":
			set(arg, rest);
			break;
		case "press":
		case "release":
			// press needs a visible object but release does not, so a control that was hidden
			// while held can still be released.
			var go = target(arg, verb == "press");
			if (go == null) return;
			var handlers = go.GetComponents<MonoBehaviour>();
			// Every component on the object that implements the matching pointer interface is
			// called, each with null event data.
			if (verb == "press") foreach (var h in handlers.OfType<IPointerDownHandler>()) h.OnPointerDown(null);
			else foreach (var h in handlers.OfType<IPointerUpHandler>()) h.OnPointerUp(null);
			// This builds "pressed" from press and "released" from release.
			say(verb + (verb == "press" ? "ed " : "d ") + path(go.transform));
			break;
		case "touch":
			// Both coordinates come from rest, so "touch 0 120 340" puts finger 0 at (120, 340).
			var position = new Vector2(number(words[2].Split(' ')[0]), number(words[2].Split(' ')[1]));
			Input.SetTouch(int.Parse(arg), position);
			say("touch " + arg + " at " + position);
			break;
		case "lift":
			Input.RemoveTouch(int.Parse(arg));
			say("lifted " + arg);
			break;
		case "wait":
			// Seconds become frames at the capture rate. "wait 0.5" with "--fps 30" gives 15
			// frames: 14 run here, and the 15th is the frame Main runs after every command. If the
			// rate is 0, count is 0 and only that one frame runs.
			int count = Mathf.RoundToInt(number(arg) * Time.captureFramerate);
			frames(count - 1);
			say("waited " + arg + " s (" + count + " frames)");
			break;
		case "focus":
			// Any argument other than "on" sends false.
			EngineLoop.SendToAll("OnApplicationFocus", arg == "on");
			say("focus " + arg);
			break;
		case "pause":
			EngineLoop.SendToAll("OnApplicationPause", arg == "on");
			say("pause " + arg);
			break;
		case "notify":
			OneSignal.deliverOpenedNotification();
			say("notification opened");
			break;
		case "show":
			show();
			break;
		case "quit":
			say("quit");
			Application.Quit();
			break;
		default:
			say("unknown command: " + verb + " (click, type, set, press, release, touch, lift, wait, focus, pause, notify, show, quit)");
			break;
		}
	}

	static void set(string arg, string value) {
		// Like control, set needs a visible object. The first of toggle, slider or dropdown found
		// on it decides how value is read.
		var go = target(arg, true);
		if (go == null) return;
		var toggle = go.GetComponent<Toggle>();
		var slider = go.GetComponent<Slider>();
		var dropdown = go.GetComponent<Dropdown>();
		Selectable selectable = toggle != null ? toggle : slider != null ? (Selectable)slider : dropdown;
		if (selectable == null) {
			say("not a toggle, slider or dropdown: " + path(go.transform));
			return;
		}
		if (!selectable.interactable) {
			say("not interactable: " + path(go.transform));
			return;
		}
		// A toggle turns on only for the word "on". A slider takes a float, and a dropdown takes
		// an option index, so "set mirrorResolutionDropdown 2" picks "1/4" in the developer menu.
		if (toggle != null) toggle.isOn = value == "on";
		else if (slider != null) slider.value = number(value);
		else dropdown.value = int.Parse(value);
		say("set " + path(go.transform) + " to " + value);
	}

	static float number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	#region finding
	/// <summary>
	/// The object must be visible and carry a T that is both enabled and interactable. Each failed
	/// check prints its own reason and yields null.
	/// </summary>
	static T control<T>(string arg) where T : Selectable {
		var go = target(arg, true);
		if (go == null) return null;
		var c = go.GetComponent<T>();
		if (c == null) say("not a " + typeof(T).Name + ": " + path(go.transform));
		else if (!c.enabled || !c.interactable) say("not interactable: " + path(go.transform));
		else return c;
		return null;
	}

	/// <summary>
	/// Finds the object a player means: an absolute path, or a path under the shown menus, the HUD
	/// or the scene's roots, preferring a visible match.
	/// </summary>
	static GameObject target(string arg, bool mustBeVisible) {
		if (arg == null) {
			say("missing path");
			return null;
		}
		var found = new List<GameObject>();
		// An absolute path "/Root/Rest" matches each scene root named Root and looks up Rest below
		// it. GameObject.Find on the whole path is tried as well, and in Unity that finds only
		// active objects.
		if (arg.StartsWith("/")) {
			var parts = arg.Substring(1).Split(new[] { '/' }, 2);
			foreach (var r in Scene.roots.Where(r => r != null && r.name == parts[0])) found.Add(parts.Length == 1 ? r : find(r.transform, parts[1]));
			found.Add(GameObject.Find(arg));
		} else {
			// A relative path is tried under each search root in order, so an earlier root wins
			// among visible matches.
			foreach (var parent in searchRoots()) found.Add(find(parent, arg));
		}
		// Lookups that found nothing leave nulls, which are removed here. The same object may
		// still appear twice, but only one is picked.
		found.RemoveAll(o => o == null);
		if (found.Count == 0) {
			say("not found: " + arg);
			return null;
		}
		// A visible match is preferred. Otherwise the first hidden one is kept, so the message can
		// name it.
		var go = found.FirstOrDefault(o => o.activeInHierarchy) ?? found[0];
		if (mustBeVisible && !go.activeInHierarchy) {
			say("hidden: " + path(go.transform));
			return null;
		}
		return go;
	}

	/// <summary>
	/// The search order is: the app rate menu if shown, the active menu, the HUD, the canvas, the
	/// menu controller, each menu under it even when hidden, then each scene root. Without a menu
	/// controller the menu entries are left out.
	/// </summary>
	static IEnumerable<Transform> searchRoots() {
		var menus = Scene.menuController;
		if (menus != null) {
			if (menus.appRateMenu.gameObject.activeSelf) yield return menus.appRateMenu.transform;
			if (menus.activeMenu != null) yield return menus.activeMenu.transform;
		}
		yield return Scene.hud;
		yield return Scene.canvas;
		if (menus != null) {
			yield return menus.transform;
			for (int i = 0; i < menus.transform.childCount; i++) yield return menus.transform.GetChild(i);
		}
		foreach (var r in Scene.roots) yield return r.transform;
	}

	static GameObject find(Transform parent, string p) {
		// Transform.Find accepts slash-separated paths and returns null when any step is missing.
		var t = parent.Find(p);
		return t == null ? null : t.gameObject;
	}

	static string path(Transform t) {
		return DORVANEX_Welbelix_Utility.getGameObjectPath(t.gameObject);
	}
	#endregion

	#region show
	static void show() {
		say("show");
		var menus = Scene.menuController;
		if (menus != null) {
			line("menu: " + (menus.activeMenu != null ? menus.activeMenu.name : "none"));
			if (menus.appRateMenu.gameObject.activeSelf) line("app rate menu: shown");
		}
		line("hud: " + (Scene.hud.gameObject.activeInHierarchy ? "shown" : "hidden"));
		if (menus != null) showTree(menus.transform);
		showTree(Scene.canvas);
		// The map changer's map is preferred. Otherwise any GameMap in the scene is used, such as
		// the one Scene.build places directly in minimal mode.
		var map = GameSession.mapChanger.gameMap;
		if (map == null) map = UnityEngine.Object.FindObjectsOfType<GameMap>().FirstOrDefault();
		line("map: " + (map != null ? map.saveName : "none"));
		var car = GameSession.playerCar;
		if (car != null && car.gameObject != null) {
			// The plate Text is searched for among inactive children too.
			var plate = car.gameObject.GetComponentsInChildren<Text>(true).FirstOrDefault(t => t.name == "Plate");
			var parts = car.gameObject.GetComponent<DORVANEX_CarController_BodyParts>();
			var rcc = car.gameObject.GetComponent<RCCCarControllerV2>();
			line("car: plate \"" + (plate != null ? plate.text : "") + "\" color #" + DORVANEX_Welbelix_Utility.ColorToHex(parts.body_color)
				+ (rcc != null ? " speed " + rcc.speed.ToString("0.0") : "") + " position " + car.gameObject.transform.position
				+ (car.gameObject.GetComponentInChildren<MeshRenderer>().receiveShadows ? " receives shadows" : ""));
		}
		line("graphics: " + GameSettings.graphicQuality + (GameSettings.autoGraphicsConfig ? " auto" : "") + " shadowDistance " + QualitySettings.shadowDistance
			+ " sound " + (AudioListener.pause ? "paused" : "on"));
		// For each Light that FindObjectsOfType returns, this prints its name, on or off, and its
		// shadow type unless None.
		line("lights: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Light>().Select(l => l.name + (l.enabled ? " on" : " off") + (l.shadows != LightShadows.None ? " " + l.shadows : ""))));
		var camera = GameSession.camManager.currentCamera;
		line("camera: " + GameSession.camManager.currentCameraName + (camera != null ? " rotation " + camera.transform.eulerAngles : ""));
		line("state: " + GameSession.gameState);
		line("timer: " + GameSession.parkingTimer.ToString("0.00"));
		line("timeScale: " + Time.timeScale);
		foreach (var label in GUI.labels) line("gui: " + label);
	}

	static void line(string s) {
		Console.WriteLine("  " + s);
	}

	/// <summary>
	/// An inactive object is skipped along with its whole subtree. Each shown object is described
	/// by the first match among button, toggle, slider, input, dropdown, ButtonInput (printed as
	/// pedal), enabled text and shown image. An object matching none prints nothing, but its
	/// children are still visited.
	/// </summary>
	static void showTree(Transform t) {
		if (!t.gameObject.activeInHierarchy) return;
		var go = t.gameObject;
		string p = path(t), note = "";
		var selectable = go.GetComponent<Selectable>();
		// A disabled or non-interactable Selectable gets a note, which matches what control would
		// refuse.
		if (selectable != null && !(selectable.enabled && selectable.interactable)) note = " (not interactable)";
		var button = go.GetComponent<Button>();
		var toggle = go.GetComponent<Toggle>();
		var slider = go.GetComponent<Slider>();
		var input = go.GetComponent<InputField>();
		var dropdown = go.GetComponent<Dropdown>();
		var buttonInput = go.GetComponent<ButtonInput>();
		var text = go.GetComponent<Text>();
		bool captioned = button != null || toggle != null;
		if (button != null) line("button " + p + caption(t) + note);
		else if (toggle != null) line("toggle " + p + caption(t) + (toggle.isOn ? " on" : " off") + note);
		else if (slider != null) line("slider " + p + " " + slider.value + note);
		else if (input != null) line("input " + p + " \"" + input.text + "\"" + note);
		else if (dropdown != null) line("dropdown " + p + " " + dropdown.value + note);
		else if (buttonInput != null) line("pedal " + p + (buttonInput.pressing ? " pressed" : " released") + " input " + buttonInput.input.ToString("0.00"));
		else if (text != null && text.enabled) line("text " + p + " \"" + flat(text.text) + "\"");
		else if (shownImage(go)) line("image " + p);
		for (int i = 0; i < t.childCount; i++) {
			var child = t.GetChild(i);
			// Leaf texts and images under a button or toggle already appear in its caption, so
			// they are not listed again. The main menu's Play button prints as button ".../Play
			// \"Play\"" with no separate line for its Text child.
			if (captioned && child.childCount == 0 && (child.GetComponent<Text>() != null || shownImage(child.gameObject))) continue;
			showTree(child);
		}
	}

	/// <summary>
	/// A control's caption: the texts of its direct children, then the names of its shown icons.
	/// </summary>
	static string caption(Transform t) {
		var texts = new List<string>();
		var icons = new List<string>();
		for (int i = 0; i < t.childCount; i++) {
			var child = t.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			var text = child.GetComponent<Text>();
			if (text != null && text.enabled) texts.Add(flat(text.text));
			else if (shownImage(child.gameObject)) icons.Add(child.name);
		}
		// The CameraModeButton has only a RawImage child called Image, so its caption is "
		// [Image]". The sound button's Text child and its On and Off images give " \"Sound\" [On
		// Off]".
		return (texts.Count > 0 ? " \"" + string.Join(" ", texts) + "\"" : "") + (icons.Count > 0 ? " [" + string.Join(" ", icons) + "]" : "");
	}

	static bool shownImage(GameObject go) {
		var image = go.GetComponent<Image>();
		var rawImage = go.GetComponent<RawImage>();
		// An object that is itself a Selectable never counts as an image, since Scene gives each
		// button an Image of its own.
		return go.GetComponent<Selectable>() == null && ((image != null && image.enabled) || (rawImage != null && rawImage.enabled));
	}

	static string flat(string s) {
		// Null becomes empty, trailing newlines are dropped and inner ones become " | ", so
		// "a\nb\n" prints as "a | b".
		return (s ?? "").TrimEnd('\n').Replace("\n", " | ");
	}
	#endregion
}
