/*
 * Hands its object to Pool.SetRecycleOrDestroy once delayTime seconds of Time.time have passed
 * after each enable.
 */
using UnityEngine;

public class DelayDestroy : MonoBehaviour {
	public float delayTime;
	private float curDelayTime;
	
	void OnEnable()
	{
		curDelayTime = delayTime + Time.time;
	}

	void Update () {
		if(curDelayTime <= Time.time)
		{
			Pool.SetRecycleOrDestroy(gameObject);
		}
	}
}
