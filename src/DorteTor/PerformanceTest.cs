/*
 * Measures how much frame time each group of loaded map prefabs costs by comparing a baseline
 * average frame time against runs with one group hidden at a time. test() groups
 * GameMapLoadedPrefab objects by prefab path, swaps the terrain and directional lights for copies,
 * and starts a chain of three closures through InvokeRealTime. test_start resumes the game and
 * hides the current group; test_continue, scheduled testTime later, pauses, records fpsMonitor's
 * average, re-shows the group and advances; test_end builds the report, restores the originals,
 * game state and menu, then passes the text to endFunction. All three share the locals captured in
 * test().
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DorteTor
{
	public sealed class PerformanceTest
	{
		private static readonly PerformanceTest instance = new PerformanceTest ();


		public delegate void EndFunction (string output);

		private PerformanceTest ()
		{
		}

		public static PerformanceTest Instance {
			get {
				return instance;
			}
		}


		/// <summary>
		/// Receives the finished report text; when null the report is built but discarded.
		/// </summary>
		public static EndFunction endFunction = null;

		/// <summary>
		/// Length of each measured run, passed to InvokeRealTime.invoke before test_continue fires.
		/// </summary>
		public static int testTime = 5; //seconds
		/// <summary>
		/// Frames to wait before each run starts and before the report is built.
		/// </summary>
		public static int waitFrameCount = 50;


		//---

		private static InvokeRealTime.void_function test_start;
		private static InvokeRealTime.void_function test_continue;
		private static InvokeRealTime.void_function test_end;

		public static void test ()
		{
			FPS_Monitor fpsMonitor = GameObject.Find ("/FPS_Monitor").GetComponent<FPS_Monitor> ();


			GameObject activeMenu = GameSession.menuController.activeMenu;
			GameSession.GameState gameState = GameSession.gameState;

			//---

			Dictionary<string, List<GameObject>> objects = new Dictionary<string, List<GameObject>> ();
			GameMapLoadedPrefab[] prefabs = UnityEngine.Object.FindObjectsOfType<GameMapLoadedPrefab> ();
			foreach (GameMapLoadedPrefab p in prefabs) {
				// Paths containing "sahin" are never hidden, so they are only part of the
				// baseline.
				if (p.info.prefabPath.Contains("sahin")) {
					continue;
				}
				if (!(objects.ContainsKey (p.info.prefabPath))) {
					objects [p.info.prefabPath] = new List<GameObject> ();
				}
				objects [p.info.prefabPath].Add (p.gameObject);
			}

			List<string> testList = new List<string> (objects.Keys);

			// -1 marks the baseline run with nothing hidden; 0..Count-1 index testList.
			int currentTest = -1;
			float[] averageRenderTime = new float[testList.Count];
			float averageRenderTimeOrig = 0;
			float fpsOrig = 0;

			GameObject terrainOrig = GameSession.mapChanger.gameMap.transform.GetComponentInChildren<Terrain> ().gameObject;
			GameObject terrain = GameObject.Instantiate (terrainOrig);
			terrain.transform.position = terrainOrig.transform.position;
			terrain.transform.rotation = terrainOrig.transform.rotation;
			terrainOrig.SetActive (false);

			List<GameObject> directionalLightList = new List<GameObject> ();
			List<GameObject> directionalLightListOrig = new List<GameObject> ();
			foreach (GameObject origObj in GameObject.FindGameObjectsWithTag ("DirectionalLight")) {
				directionalLightList.Add (GameObject.Instantiate (origObj));
				directionalLightListOrig.Add (origObj);
				origObj.SetActive (false);
			}

			//---

			test_continue = () => {

				GameSession.gameState = GameSession.GameState.PAUSE;
				// Average seconds per frame, e.g. totalTime 2.5 over 150 frames gives 0.0167 s,
				// about 60 FPS.
				float at = fpsMonitor.totalTime / fpsMonitor.totalFrameCount;

				if (currentTest == -1) {
					averageRenderTimeOrig = at;
					fpsOrig = 1.0f / averageRenderTimeOrig;
				} else {
					averageRenderTime [currentTest] = at;

					// Re-show the group test_start hid so the next run measures only its own
					// group.
					foreach (GameObject gObj in objects[testList[currentTest]]) {
						gObj.SetActive (true);
					}
				}

				currentTest++;
				// After the last group, test_end runs instead of another test_start.
				if (currentTest < testList.Count) {
					InvokeRealTime.invokeAtFrame (test_start, waitFrameCount);
				} else {
					InvokeRealTime.invokeAtFrame (test_end, waitFrameCount);
				}
			};

			test_end = () => {

				//---

				string output = (averageRenderTimeOrig * 1000) + " ms all objects\n\n";
				foreach (string key in objects.Keys) {
					// Baseline minus hidden-run time: baseline 0.020 s and 0.016 s with the group
					// hidden prints 4.000 ms.
					string dData = string.Format ("{0:0.000} ms", ((averageRenderTimeOrig - averageRenderTime [testList.IndexOf (key)]) * 1000));
					float fps = 1.0f / averageRenderTime [testList.IndexOf (key)];
					// With those numbers fpsOrig is 50 and fps is 62.5, so this prints -12.50 FPS;
					// the sign is negative whenever hiding the group helps.
					string fpsData = string.Format ("({0:0.00} FPS)", (fpsOrig - fps));
					output += dData + "  " + fpsData + "  " + key + "\n";
				}

				//---

				terrainOrig.SetActive (true);
				// The copy made at the start of test() is removed and the original terrain
				// re-enabled.
				GameObject.Destroy (terrain);

				foreach (GameObject go in directionalLightList) {
					GameObject.Destroy (go);
				}
				directionalLightList = null;
				foreach (GameObject go in directionalLightListOrig) {
					go.SetActive (true);
				}

				//---

				GameSession.gameState = gameState;
				// Restores the game state and menu captured before the test began.
				GameSession.menuController.showMenu (activeMenu);
				if (endFunction != null) {
					endFunction (output);
				}
			};

			test_start = () => {

				GameSession.gameState = GameSession.GameState.RUNNING;

				if (currentTest > -1) {
					// Hide the group under test for this run; the baseline run skips this.
					foreach (GameObject gObj in objects[testList[currentTest]]) {
						gObj.SetActive (false);
					}
				}

				InvokeRealTime.invoke (test_continue, testTime);
				
			};

			//---

			GameSession.menuController.closeActiveMenu ();
			// The menu is closed first so the measured frames don't include it.
			InvokeRealTime.invokeAtFrame (test_start, waitFrameCount);   
		}
	}
}
