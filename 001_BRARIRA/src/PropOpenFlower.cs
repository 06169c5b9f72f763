/*
 * Shows a closed flower on Awake and swaps to the open one on request.
 */
using UnityEngine;

public class PropOpenFlower : MonoBehaviour {

	public GameObject _openFlower;
	public GameObject _closeFlower;

	void Awake()
	{
		_openFlower.SetActive (false);
		_closeFlower.SetActive (true);
	}

	public void ShowFlower()
	{
		_openFlower.SetActive (true);
		_closeFlower.SetActive (false);
	}
}
