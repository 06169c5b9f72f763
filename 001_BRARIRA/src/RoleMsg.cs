using UnityEngine;

/// <summary>
/// Marks a role or pet slot of the select carousel.
/// </summary>
public class RoleMsg : MonoBehaviour
{
	public int _index;
	public bool _isPet;
	public NPCPlayer _npcPlayer;
	public Pet_new _pet;
}
