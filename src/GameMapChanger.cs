using UnityEngine;

/// <summary>
/// Owns the loaded map: loading a map replaces the previous one.
/// </summary>
public class GameMapChanger : MonoBehaviour
{
	public delegate void VoidFunction ();

	public VoidFunction after_debug_button;

	public GameMap gameMap { get; private set; }

	private string graphicQuality = string.Empty;

	/// <summary>
	/// Prefer the "&lt;prefabPath&gt;_&lt;suffix&gt;" prefab variants where they exist; string.Empty for none.
	/// Applies from the next loaded map on.
	/// </summary>
	public void setGraphicQuality (string suffix)
	{
		graphicQuality = suffix;
	}

	public void loadMap (int levelIndex)
	{
		loadMap ("_" + GameSession.gameCodeName + "/" + LevelInfo.l [levelIndex].map);
	}

	public void loadMap (string name)
	{
		LogManager.Log ("[GameMapChanger] loadMap : " + name);
		// the old map leaves the scene now, so lookups by tag no longer find its objects
		if (gameMap != null) {
			gameMap.gameObject.SetActive (false);
			Destroy (gameMap.gameObject);
		}

		GameObject mapObject = new GameObject ("GameMap");
		gameMap = mapObject.AddComponent<GameMap> ();
		gameMap.prefabSuffix = graphicQuality;
		gameMap.load (name);
	}
}
