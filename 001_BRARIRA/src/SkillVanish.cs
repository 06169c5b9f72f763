/*
 * Sends this object to Pool.SetRecycleOrDestroy once the player is more than 10 units past it in
 * z.
 */
using UnityEngine;

public class SkillVanish : MonoBehaviour {
	public Transform myTF;

	void Update(){
		if(Player.self == null){
			return;
		}
		
		if(Player.self.myTF.position.z - myTF.position.z > 10){
			Pool.SetRecycleOrDestroy(gameObject);
		}
	}
}
