/*
 * ShowSpeedUp replays the display by deactivating and reactivating it at the position captured in
 * Awake. It does this only once per CanRefresh call, because it clears the flag, which also starts
 * false. Each enable shows likeBg.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UiSpeedAhead : MonoBehaviour
{
	public float showTime;
	public float deadTime;
	public float Xmove;
	public float Ymove;
	public Image[] likesGroup;
	public Image likeBg;

	private Vector3 _originPosition; 
	private Animator _curAnimator;
	private bool _canRefrash;
	void Awake()
	{
		_originPosition = this.transform.position;
	}

	void OnEnable()
	{
		likeBg.gameObject.SetActive(true);
	}

	public void ShowSpeedUp()
	{
		if(!_canRefrash) return;

		gameObject.SetActive(false);
		this.transform.position = _originPosition;
		gameObject.SetActive(true);
		_canRefrash = false;
	}

	public void CanRefresh()
	{
		_canRefrash = true;
	}
}
