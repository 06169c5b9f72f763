/*
 * Prop that crawls forward while it is on screen and launches the player upward on contact. The
 * visibility callbacks gate the movement, and the first contact stops the crawl for good.
 */
using UnityEngine;

public class PropTortoise : MonoBehaviour
{
	public Animator _curAnimator;

	public float _moveSpeed = 0.2f;

	public float _jumpSpeed = 17f;

	/// <summary>
	/// Set by the camera visibility callbacks; movement also needs _hasTrigger to stay false.
	/// </summary>
	private bool _isVisble;

	private bool _hasTrigger;

	public GameObject _effectObj;

	public AudioClip _collideAc;

	private void Start()
	{
		_effectObj.SetActive(false);
	}

	private void Update()
	{
		if (_isVisble && !_hasTrigger)
		{
			base.transform.Translate(Vector3.forward * Time.deltaTime * _moveSpeed);
		}
	}

	/// <summary>
	/// Contact is not guarded by _hasTrigger, so each entry by a player-layer collider repeats the
	/// launch, the sound and the 100-point score.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.layer == Data.self.playerLayer)
		{
			Player.self.SetPlayerJumpWithProp(_jumpSpeed);
			_curAnimator.SetBool("Trigger", true);
			_isVisble = false;
			_hasTrigger = true;
			_effectObj.SetActive(true);
			if (_collideAc)
			{
				Data.self.SetPlayEffectAC(_collideAc);
			}
			Data.self.spawnScoreAddEffectByNum(100);
		}
	}

	private void OnBecameVisible()
	{
		_isVisble = true;
	}

	private void OnBecameInvisible()
	{
		_isVisble = false;
	}
}
