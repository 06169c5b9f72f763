/*
 * Pauses game time while enabled and keeps this object on the follow target; when its animation
 * finishes, it disables itself and resumes time.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
	Animator ThisAnim;
	Transform ThisTF;
	public	Transform	FollowTargetTF;
	AnimatorStateInfo	CurAnimatorStateInfo;

	void Awake()
	{
		ThisAnim = GetComponent< Animator >();
		ThisTF = transform;
	}
	void OnEnable()
	{
		Time.timeScale = 0;
	}
	void Update()
	{
		ThisTF.position = FollowTargetTF.position;
		CurAnimatorStateInfo = ThisAnim.GetCurrentAnimatorStateInfo(0);
		if (CurAnimatorStateInfo.normalizedTime >= 1)
		{
			gameObject.SetActive(false);
			Time.timeScale = 1;
		}
	}
}
