/*
 * Copies targetTF's world position and rotation onto this transform on enable and every
 * LateUpdate; with no target it stays put.
 */
using UnityEngine;

public class SyncPositionAndRotation : MonoBehaviour {
	public Transform targetTF;
	private Transform myTF;
	
	void Awake()
	{
		myTF = transform;
	}
	
	void OnEnable()
	{
		if(targetTF == null)
			return;
		
		SetSync();
	}

	void LateUpdate () {
		if(targetTF == null)
			return;
		
		SetSync();
	}
	
	void SetSync()
	{
		myTF.position = targetTF.position;
		myTF.rotation = targetTF.rotation;
	}
}
