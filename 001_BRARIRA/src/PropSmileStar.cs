/*
 * Star pickup that rewards the player for touching it and penalizes the player for passing it. A
 * touched star reparents to the main camera and flies off in a one-second shrinking, spinning
 * tween, then destroys itself and updates the main menu score image. A missed star switches to its
 * crying version and resets the player's star count.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class PropSmileStar : MonoBehaviour
{
	public GameObject _smileStar;

	public GameObject _cryStar;

	public GameObject _catchEffect;

	public Animator _animator;

	public GameObject _effectTrail;

	public AudioClip _collideAc;

	/// <summary>
	/// Set on a catch or a miss, so the miss check in Update runs at most once and never runs after
	/// a catch.
	/// </summary>
	private bool _isTrigger;

	private void Update()
	{
		UpdateDistanceWithPlayer();
	}

	private void UpdateDistanceWithPlayer()
	{
		// The star counts as missed once it is more than 1 unit behind the player in z.
		if (Player.self && !_isTrigger && base.transform.position.z < Player.self.transform.position.z - 1f)
		{
			base.transform.GetComponent<BoxCollider>().enabled = false;
			_smileStar.SetActive(false);
			_cryStar.SetActive(true);
			Player.self._curStarCount = 0;
			_isTrigger = true;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.CompareTag("Player"))
		{
			MainMenuView mainmenu = Singleton<UIManager>.Instance.GetSingleUI(UIType.MainMenu).GetComponent<MainMenuView>();
			_isTrigger = true;
			_catchEffect.SetActive(true);
			// Setting parent keeps the world position, so the local position read next is relative
			// to the camera.
			base.transform.parent = Camera.main.transform;
			Vector3 localPosition = base.transform.localPosition;
			Vector3 pathEnd = new Vector3(3f, 4f, localPosition.z);
			// The midpoint is a random point in the box between the start and (3, 4), at the same
			// depth. For example, a start of (1, 0) with both random values at 0.5 gives (2, 2).
			float x = Random.value * (pathEnd.x - localPosition.x) + localPosition.x;
			float y = Random.value * (pathEnd.y - localPosition.y) + localPosition.y;
			Vector3 midPoint = new Vector3(x, y, localPosition.z);
			Vector3[] path = new Vector3[3] { localPosition, midPoint, pathEnd };
			FloatMove floatMove = _smileStar.GetComponent<FloatMove>();
			if (floatMove)
			{
				floatMove.enabled = false;
			}
			base.transform.DOLocalPath(path, 1f);
			Sequence sequence = DOTween.Sequence();
			sequence.Append(base.transform.DOLocalPath(path, 1f, PathType.CatmullRom));
			sequence.Insert(0f, base.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 1f));
			// Spins three full turns around Y and shrinks to a tenth of its size over the same
			// second as the path.
			sequence.Insert(0f, base.transform.DORotate(new Vector3(0f, -1080f, 0f), 1f));
			// mainmenu is captured here, so the score image update runs only after the flight
			// finishes.
			sequence.OnComplete(delegate
			{
				Object.Destroy(base.gameObject);
				mainmenu.SetChangeScoreImgScale();
			});
			GetComponent<BoxCollider>().enabled = false;
			Data.self.SetPlayEffectAC(MusicMgr.instance.fightClips[(int)FightClips.接到星星]);
			_effectTrail.SetActive(true);
			Data.self.spawnScoreAddEffectByNum(50);
			Data.self.receiveStarNum++;
			mainmenu.SetShowZan(Data.self.receiveStarNum);
		}
	}

	private IEnumerator DelayDestroy()
	{
		yield return new WaitForSeconds(3f);
		Object.Destroy(base.gameObject);
	}
}
