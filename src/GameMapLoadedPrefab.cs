using UnityEngine;

/// <summary>
/// Marks an object that GameMap instantiated, with the prefab it came from.
/// </summary>
public class GameMapLoadedPrefab : MonoBehaviour
{
	[System.Serializable]
	public class Info
	{
		public string prefabPath;
	}

	public Info info = new Info ();
}
