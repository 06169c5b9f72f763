/*
 * Gives the object a random whole-degree yaw from 0 to 359 at start.
 */
using UnityEngine;


public class LightRotate : MonoBehaviour
{
	void Start ()
    {
        float y = Random.Range(0, 360);
        transform.eulerAngles=new Vector3(0,y,0);
	}
}
