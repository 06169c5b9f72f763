/*
 * Each enable resets the local Euler angles captured in Awake and tweens them to RotateV3.
 * FastBeyond360 lets angles past 360 make full turns. The tween can loop forever or run on
 * unscaled time, and it is killed on disable.
 */
using UnityEngine;
using DG.Tweening;

public class DoRotate : MonoBehaviour {
	private Transform ThisTF;
	public Vector3 RotateV3;
	private Vector3 InitV3;
	public float time = 1f;
	public bool IsLoop;
	public LoopType _looptype;
	public bool isUnscaled;
	
	private Tweener tweener;
	
	void Awake(){
		ThisTF = transform;
		InitV3 = ThisTF.localEulerAngles;
	}
	
	void OnEnable(){
		ThisTF.localEulerAngles = InitV3;
		tweener = ThisTF.DOLocalRotate(RotateV3, time,RotateMode.FastBeyond360);
		if(IsLoop){
			tweener.SetLoops(-1, _looptype);
		}
		if(isUnscaled){
			tweener.SetUpdate(true);
		}
	}
	
	void OnDisable(){
		tweener.Kill();
	}
}
