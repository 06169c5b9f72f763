/*
 * Each physics step sets the rigidbody's velocity to speed times direction times multiplier per
 * axis, until ShootOnce launches it.
 */
using UnityEngine;

public class Move : MonoBehaviour
{
	//初速度
	public	Vector3	_speed = new Vector3(10, 10, 10);
	public	float	_speedMultiple = 1;
	public	Vector3 _direction;
	private	Vector3 _movement;

	private	bool	_isShootOnce;
	
	private void Update()
	{
		if(!_isShootOnce)
		{
			// Default speed, direction (1,0,0) and multiplier 2 give (20,0,0).
			_movement.Set(_speed.x * _direction.x * _speedMultiple, _speed.y * _direction.y * _speedMultiple, _speed.z * _direction.z * _speedMultiple);
		}
	}

	private void FixedUpdate()
	{
		if(!_isShootOnce)
		{
			rigidbody.velocity = _movement;
		}
	}

	public void ShootOnce(Vector3 speed)
	{
		rigidbody.velocity	= speed;
		_movement			= Vector3.zero;
		_speed				= Vector3.zero;
		// Update and FixedUpdate then leave velocity to physics.
		_isShootOnce		= true;
	}
}
