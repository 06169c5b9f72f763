/*
 * While _fllowNPC is set, eases toward the main camera, closing a deltaTime×2 share of the gap
 * each frame.
 */
using UnityEngine;

public class NPCCameraMgr : MonoBehaviour 
{
    [HideInInspector]
    public bool _fllowNPC;
	
	// Update is called once per frame
	void Update () 
    {
        if (_fllowNPC)
        {
            transform.position = Vector3.Lerp(transform.position, Camera.main.transform.position, Time.deltaTime * 2);
        }
	}
}
