/*
 * Each enable resets local scale to its Awake value and tweens it to ScaleV3. The tween can loop
 * forever and ignore timeScale, and it is killed on disable. Inside this class, Time means the
 * duration field, not UnityEngine.Time.
 */
using UnityEngine;
using DG.Tweening;
using BRARIRA.EditorTool;

public class DoScale : MonoBehaviour {
	private Transform ThisTF;
	public Vector3 ScaleV3;
	private Vector3 InitV3;
	public float Time = 1f;
	public bool IsLoop;
	[VisibilityWithBool("IsLoop", true)]
	public LoopType _LoopType;
	public bool isUnscaled;
	
	private Tweener tweener;
	
	void Awake(){
		ThisTF = transform;
		InitV3 = ThisTF.localScale;
	}
	
	void OnEnable(){
		ThisTF.localScale = InitV3;
		tweener = ThisTF.DOScale(ScaleV3,Time);
		if(IsLoop){
			tweener.SetLoops(-1, _LoopType);
		}
		if(isUnscaled){
			tweener.SetUpdate(true);
		}
	}
	
	void OnDisable(){
		tweener.Kill();
	}
}
