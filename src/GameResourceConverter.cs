/*
 * Holds four editable strings; RequireComponent makes Unity add a GameMapChanger to the same
 * GameObject.
 */
using UnityEngine;


[RequireComponent(typeof (GameMapChanger))]
public class GameResourceConverter : MonoBehaviour
{
	public string gameCodeName;
	public string oldPrefabPath;
	public string newPrefabPath;
	public string newPrefabName;
}
