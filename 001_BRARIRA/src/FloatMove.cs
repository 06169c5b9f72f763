/*
 * Bobs an object up and down on a sine wave around its start position. Speed and amplitude are
 * random, and there is an optional random start delay of up to 1.5 seconds.
 */
using UnityEngine;

public class FloatMove : MonoBehaviour {
  
    public float perRadian =0.03f;
    public float radian ;
    public float radius =0.1f;
    private Vector3 oldPos;
    public bool _isRandom;
    private float _tempRandomTime;
    bool isActive;

	// Use this for initialization
	void Start () {
        perRadian = Random.Range(0.01f, 0.02f);
        radius = Random.Range(0.15f, 0.5f);
        oldPos = transform.position;
        if (_isRandom)
        {
            _tempRandomTime = Random.value * 1.5f;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(_isRandom && _tempRandomTime > 0)
        {
            _tempRandomTime -= Time.deltaTime;
            return;
        }
        // The phase advances per frame, not per second. At 0.02 radians per frame one full cycle
        // takes about 314 frames.
        radian += perRadian;
        float dy = Mathf.Sin(radian) * radius;
        transform.position = oldPos + new Vector3(0,dy,0);
    }
}
