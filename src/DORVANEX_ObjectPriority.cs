/*
 * Marker component holding one integer priority, editable per GameObject in the Inspector.
 */
using UnityEngine;

public class DORVANEX_ObjectPriority : MonoBehaviour
{
	public int priority;

}
