/*
 * Pushes an effect along its own forward axis, but only on frames where a 100-unit forward raycast
 * hits Data.self.sceneLayerMask. Within one unit of the hit point it spawns distroyEffect there.
 * Two seconds later it spawns destroyEffect at the same point and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class EffectMove : MonoBehaviour {

	public float Speed = 10f;
	public GameObject distroyEffect;
	public GameObject destroyEffect;
	
	private bool isDestroy;
	Vector3 creatPoint;


	void Update () {
		if(isDestroy==true)
			return ;
		RaycastHit hit;
		if(Physics.Raycast(transform.position,transform.forward,out hit,100f,Data.self.sceneLayerMask))
		{
			if(Vector3.Distance(transform.position,hit.point)<=1)
			{ 
				creatPoint = hit.point; 

				GameObject effect = Instantiate(distroyEffect,creatPoint,Quaternion.identity) as GameObject;
				GameObject.Destroy(effect,2);

				StartCoroutine( destroySelf() );//协程

				// Set so Update returns early from now on and the impact spawns only once.
				isDestroy = true;
			}
			else
			{
				transform.Translate( Vector3.forward * Speed * TimeMgr.deltaTime,Space.Self); 
			}
		}
	}
	
	IEnumerator destroySelf(){
		yield return new WaitForSeconds(2);
		GameObject effect = Instantiate(destroyEffect,creatPoint,Quaternion.identity ) as GameObject;
		Destroy(effect,2);

		Destroy(gameObject);
	}
}
