/*
 * Replaces the player with the role prefab at _roleIndex, spawned where the old player stood, then
 * removes this pickup.
 */
using UnityEngine;

public class ChangeRole : MonoBehaviour {
	
	public int _roleIndex;
	
	void OnTriggerEnter(Collider other)
	{
		// If the collided object was a player unit.
		if (other.gameObject.layer == Data.self.playerLayer)
		{
			Vector3 pos = other.transform.position;
			Destroy(other.gameObject);
			Instantiate(Data.self.players[_roleIndex].gameObject,pos,Quaternion.identity);
			Player.self.SetGameStartState();
			Destroy(this.gameObject);
		}
	}
}
