/*
 * Connects the parking HUD to the player car and tracks screen touches, all through static state.
 * init must run first: it finds the HUD under GameSession.parkingInterface, caches the pedal and
 * steering buttons and the camera controls, and wires the camera buttons. update is meant to run
 * each frame; it copies the button inputs to the player car's RCCCarControllerV2 and then
 * refreshes the touch table. reset clears the buttons and the touch table.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game HUD (pedals, steering, camera buttons) and the screen touches.
/// </summary>
public static class InputManager
{
	public class ScreenInput
	{
		public Vector2 pos;
		public Vector2 pos_old;
		/// <summary>
		/// True in the frame the touch began.
		/// </summary>
		public bool newInput;
	}

	public static Text text_cameraNo;
	public static Button button_Camera_Mode1;

	/// <summary>
	/// The touches by fingerId since every touch last ended; screenInputList_First is the oldest one's id, -1 for none.
	/// </summary>
	public static Dictionary<int, ScreenInput> screenInputList = new Dictionary<int, ScreenInput> ();
	public static int screenInputList_First = -1;

	private static GameObject hud;
	private static ButtonInput gas;
	private static ButtonInput brake;
	private static ButtonInput left;
	private static ButtonInput right;

	#region init
	/// <summary>
	/// show_GUI, reset and update use the references found here, so they depend on this running
	/// first.
	/// </summary>
	public static void init ()
	{
		LogManager.Log ("[InputManager] init");
		hud = GameSession.parkingInterface.transform.Find ("DORVANEX_Canvas/HUD").gameObject;
		gas = hud.transform.Find ("Gas").GetComponent<ButtonInput> ();
		brake = hud.transform.Find ("Brake").GetComponent<ButtonInput> ();
		left = hud.transform.Find ("Left").GetComponent<ButtonInput> ();
		right = hud.transform.Find ("Right").GetComponent<ButtonInput> ();
		text_cameraNo = hud.transform.Find ("CameraNoText").GetComponent<Text> ();
		button_Camera_Mode1 = hud.transform.Find ("CameraModeButton").GetComponent<Button> ();

		hud.transform.Find ("CameraButton").GetComponent<Button> ().onClick.AddListener (() => {
			PlayerData.cameraName = CamManager.getNextCameraName (GameSession.camManager.currentCameraName);
			GameSession.camManager.ChangeCamera (PlayerData.cameraName);
		});
		button_Camera_Mode1.onClick.AddListener (() => {
			GameSession.camManager.ChangeMode (1);
		});
	}
	#endregion

	#region state
	public static void show_GUI (bool show)
	{
		hud.SetActive (show);
	}

	public static void reset ()
	{
		gas.reset ();
		brake.reset ();
		left.reset ();
		right.reset ();
		screenInputList.Clear ();
		screenInputList_First = -1;
	}
	#endregion

	#region update
	public static void update (bool notRunning)
	{
		updateCar (notRunning);
		updateScreenInput ();
	}

	private static void updateCar (bool notRunning)
	{
		if (GameSession.playerCar == null || GameSession.playerCar.gameObject == null) {
			return;
		}
		RCCCarControllerV2 car = GameSession.playerCar.gameObject.GetComponent<RCCCarControllerV2> ();
		if (car == null) {
			return;
		}
		// While the game is not running, all three inputs are zeroed, so the car gets no pedal or
		// steering from buttons held at that moment.
		if (notRunning) {
			car.gasInput = 0f;
			car.brakeInput = 0f;
			car.steerInput = 0f;
		} else {
			car.gasInput = gas.input;
			car.brakeInput = brake.input;
			// Steering is right minus left: right alone at 1 gives 1, left alone gives -1, and
			// both fully held give 0.
			car.steerInput = right.input - left.input;
		}
	}

	private static void updateScreenInput ()
	{
		HashSet<int> touching = new HashSet<int> ();
		foreach (Touch touch in Input.touches) {
			touching.Add (touch.fingerId);
			ScreenInput screenInput;
			if (screenInputList.TryGetValue (touch.fingerId, out screenInput)) {
				// Moving pos into pos_old first keeps pos minus pos_old equal to this frame's
				// movement.
				screenInput.pos_old = screenInput.pos;
				screenInput.pos = touch.position;
				screenInput.newInput = false;
			} else {
				screenInput = new ScreenInput ();
				// A new touch starts with both positions equal, so its first frame shows no
				// movement.
				screenInput.pos = screenInput.pos_old = touch.position;
				screenInput.newInput = true;
				screenInputList [touch.fingerId] = screenInput;
			}
		}

		// A lifted finger's entry stays, no longer moving, until every touch has ended.
		if (touching.Count == 0) {
			screenInputList.Clear ();
		}
		foreach (KeyValuePair<int, ScreenInput> entry in screenInputList) {
			if (!touching.Contains (entry.Key)) {
				entry.Value.pos_old = entry.Value.pos;
				entry.Value.newInput = false;
			}
		}

		// Entries leave only through Clear, so First needs a new value only after the table has
		// emptied. It then takes the first key enumerated, or stays -1 when no finger is down.
		if (!screenInputList.ContainsKey (screenInputList_First)) {
			screenInputList_First = -1;
			foreach (int fingerId in screenInputList.Keys) {
				screenInputList_First = fingerId;
				break;
			}
		}
	}
	#endregion
}
