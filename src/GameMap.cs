using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A saved map: Resources/&lt;name&gt;.txt holds one line per prefab instance and one line per object
/// data value, fields separated by tabs or spaces ('#' starts a comment line):
///   prefab &lt;prefabPath&gt; &lt;name&gt; &lt;x&gt; &lt;y&gt; &lt;z&gt; &lt;rotX&gt; &lt;rotY&gt; &lt;rotZ&gt;
///   data &lt;objectPath&gt; &lt;key&gt; &lt;value&gt;
/// Positions and rotations are local to the map object; objectPath is the object's path below the
/// map, e.g. "/PlayerCar".
/// </summary>
public class GameMap : MonoBehaviour
{
	public string saveName;
	/// <summary>
	/// When set, a prefab path is replaced by "&lt;path&gt;_&lt;prefabSuffix&gt;" where that prefab exists.
	/// </summary>
	public string prefabSuffix = string.Empty;

	#region object data
	public class ObjectData
	{
		public Dictionary<string, Dictionary<string, string>> data = new Dictionary<string, Dictionary<string, string>> ();
	}

	public interface ObjectDataInterface
	{
		string[] GameMap_ObjectData_Keys ();
		void GameMap_ObjectData_OnLoad (ObjectData levelObjectData, string selfPath);
	}
	#endregion

	#region load
	public void load (string name)
	{
		saveName = name;

		TextAsset asset = Resources.Load (name) as TextAsset;
		if (asset == null) {
			LogManager.LogError ("[GameMap] map not found : " + name);
			return;
		}

		ObjectData objectData = new ObjectData ();
		List<GameObject> loaded = new List<GameObject> ();
		foreach (string rawLine in asset.text.Split ('\n')) {
			string line = rawLine.Trim ();
			if (line == string.Empty || line.StartsWith ("#")) {
				continue;
			}
			string[] f = line.Split (new char[]{ ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (f [0] == "prefab" && f.Length == 9) {
				GameObject o = loadPrefab (f [1], f [2], new Vector3 (number (f [3]), number (f [4]), number (f [5])), new Vector3 (number (f [6]), number (f [7]), number (f [8])));
				if (o != null) {
					loaded.Add (o);
				}
			} else if (f [0] == "data" && f.Length >= 4) {
				if (!objectData.data.ContainsKey (f [1])) {
					objectData.data [f [1]] = new Dictionary<string, string> ();
				}
				objectData.data [f [1]] [f [2]] = string.Join (" ", f, 3, f.Length - 3);
			} else {
				LogManager.LogError ("[GameMap] bad line in " + name + " : " + line);
			}
		}

		foreach (GameObject o in loaded) {
			foreach (MonoBehaviour m in o.GetComponentsInChildren<MonoBehaviour> (true)) {
				ObjectDataInterface dataObject = m as ObjectDataInterface;
				if (dataObject == null) {
					continue;
				}
				string path = DORVANEX_Welbelix_Utility.getGameObjectPath (m.gameObject, gameObject);
				if (objectData.data.ContainsKey (path)) {
					dataObject.GameMap_ObjectData_OnLoad (objectData, path);
				}
			}
		}

		LogManager.Log ("[GameMap] loaded : " + name + " (" + loaded.Count + " objects)");
	}

	private GameObject loadPrefab (string prefabPath, string objectName, Vector3 position, Vector3 eulerAngles)
	{
		if (!string.IsNullOrEmpty (prefabSuffix) && Resources.Load (prefabPath + "_" + prefabSuffix, typeof(GameObject)) != null) {
			prefabPath = prefabPath + "_" + prefabSuffix;
		}
		GameObject prefab = Resources.Load (prefabPath, typeof(GameObject)) as GameObject;
		if (prefab == null) {
			LogManager.LogError ("[GameMap] prefab not found : " + prefabPath);
			return null;
		}

		GameObject o = Instantiate (prefab);
		o.name = objectName;
		o.transform.parent = transform;
		o.transform.localPosition = position;
		o.transform.localEulerAngles = eulerAngles;

		GameMapLoadedPrefab loadedPrefab = o.AddComponent<GameMapLoadedPrefab> ();
		loadedPrefab.info.prefabPath = prefabPath;
		return o;
	}

	private static float number (string s)
	{
		return float.Parse (s, CultureInfo.InvariantCulture);
	}
	#endregion
}
