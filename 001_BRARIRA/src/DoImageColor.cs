/*
 * Each time the component is enabled, the Image is reset to its color from Awake and tweened to
 * toColor over time seconds. The tween can loop forever and can ignore Time.timeScale, and it is
 * killed on disable. The Image must be on the same GameObject.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using BRARIRA.EditorTool;

public class DoImageColor : MonoBehaviour {
	private Image myImage;
	public Color toColor = new Color(1,1,1,1);
	public float time = 1f;
	private Color initColor;
	private Tweener tweener;
	public bool isLoop;
	[VisibilityWithBool("isLoop", true)]
	public LoopType looptype = LoopType.Yoyo;
	public bool isIgnoreTimescale;
	
	void Awake(){
		myImage = GetComponent<Image>();
		initColor = myImage.color;
	}
	
	void OnEnable(){
		myImage.color = initColor;
		tweener = myImage.DOColor(toColor, time);
		if(isLoop){
			tweener.SetLoops(-1, looptype);
		}
		if(isIgnoreTimescale){
			tweener.SetUpdate(true);
		}
	}
	
	void OnDisable(){
		tweener.Kill();
	}
}
