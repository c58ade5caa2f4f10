/*
 * Restores a car body's saved colours from level object data onto the required
 * DORVANEX_CarController_BodyParts, then refreshes them.
 */
using UnityEngine;


[RequireComponent(typeof(DORVANEX_CarController_BodyParts))]
public class Prefab_CarBody : MonoBehaviour , GameMap.ObjectDataInterface
{
	/// <summary>
	/// These are the same three keys checked in GameMap_ObjectData_OnLoad.
	/// </summary>
	public string[] GameMap_ObjectData_Keys()
	{
		return new string[]{"body_color","interior_color","dashboard_color"};
	}
	public void GameMap_ObjectData_OnLoad (GameMap.ObjectData levelObjectData,string selfPath){
		var data = levelObjectData.data[selfPath];
		var cp = GetComponent<DORVANEX_CarController_BodyParts>();

		// A colour is applied only when its key exists and holds non-empty hex; otherwise the
		// current colour stays.
		if(data.ContainsKey("body_color") && data["body_color"] != string.Empty){
			cp.body_color = DORVANEX_Welbelix_Utility.HexToColor(data["body_color"]);
		}
		if(data.ContainsKey("interior_color") && data["interior_color"] != string.Empty){
			cp.interior_color = DORVANEX_Welbelix_Utility.HexToColor(data["interior_color"]);
		}
		if(data.ContainsKey("dashboard_color") && data["dashboard_color"] != string.Empty){
			cp.dashboard_color = DORVANEX_Welbelix_Utility.HexToColor(data["dashboard_color"]);
		}
		
		// This runs even when no key matched.
		cp.updateColor(false);
	}
}
