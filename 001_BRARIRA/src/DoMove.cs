/*
 * Each enable snaps the object back to its local position from Awake and tweens it by
 * addLocalMoveV3 over time seconds. With isLoop it loops forever, and disabling kills the tween.
 */
using UnityEngine;
using DG.Tweening;

public class DoMove : MonoBehaviour {
	private Transform myTF;
	public Vector3 addLocalMoveV3;
	private Vector3 initLocalPositionV3;
	public float time = 1f;
	public bool isLoop;
	public LoopType _looptype = LoopType.Yoyo ;
	
	private Tweener tweener;
	
	void Awake(){
		myTF = transform;
		initLocalPositionV3 = myTF.localPosition;
	}
	
	void OnEnable(){
		myTF.localPosition = initLocalPositionV3;
		tweener = myTF.DOLocalMove(myTF.localPosition + addLocalMoveV3, time);
		if(isLoop){
			tweener.SetLoops(-1, _looptype);
		}
	}
	
	void OnDisable(){
		tweener.Kill();
	}
}
