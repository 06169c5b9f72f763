/*
 * Splits a bullet a set time after it appears on screen. The normal bullet is hidden, every split
 * child is shown and a pooled effect plays. Leaving the screen cancels any pending split and
 * restores the unsplit state, so a reused bullet starts over.
 */
using UnityEngine;

public class SplitBullet : MonoBehaviour {
	public GameObject _normalBullet;
	
	public GameObject[] _splitBullets;
	public GameObject _splitEffect;
	
	public float _startSplitTime = 1f;
	
	void Awake(){
		if(_splitEffect){
			GameObjectPoolController.AddEntry(_splitEffect.name,_splitEffect,5,10);
		}
	}
	
	void StartSplitBullet(){
		Debug.Log("StartSplitBullet");
		_normalBullet.SetActive(false);
		for(int i = 0; i < _splitBullets.Length;i++){
			_splitBullets[i].SetActive(true);
		}
		if (_splitEffect){
			GameObject ob =	GameObjectPoolTools.Instance.ShowGameObject(_splitEffect,
			                                                   transform.position);
			
			GameObjectPoolTools.Instance.DelayDestroy(1.5f, ob);
		}
	}
	
	void SplitInit(){
		Debug.Log("SplitInit");
		if(_splitEffect){
			_splitEffect.SetActive(false);
		}
		_normalBullet.SetActive(true);
		for(int i = 0; i < _splitBullets.Length;i++){
			_splitBullets[i].SetActive(false);
		}
	}
	
	void OnBecameVisible() {
		// Cancelling first keeps at most one split scheduled when visibility toggles.
		CancelInvoke("StartSplitBullet");
		Invoke("StartSplitBullet",_startSplitTime);
	}
	
	void OnBecameInvisible() {
		CancelInvoke("StartSplitBullet");
		SplitInit();
	}
}
