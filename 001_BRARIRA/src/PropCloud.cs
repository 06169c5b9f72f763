/*
 * Swaps the plain cloud for the coloured one when it is triggered.
 */
using UnityEngine;

public class PropCloud : MonoBehaviour
{
	public GameObject _normalCloud;
	public GameObject _colorCloud;

	public void ShowColorCloud()
	{
		_normalCloud.SetActive (false);
		_colorCloud.SetActive (true);
	}
}
