/*
 * Spawn point marker with one boolean flag, playerCar, set per GameObject.
 */
using UnityEngine;

public class PlayerCar_SpawnPoint : MonoBehaviour
{
	public bool playerCar;
}
