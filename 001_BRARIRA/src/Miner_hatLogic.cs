/*
 * Hides the assigned hat when HideHat is called, and does nothing if no hat is set.
 */
using UnityEngine;

public class Miner_hatLogic : MonoBehaviour {
    /// <summary>
    /// 帽子
    /// </summary>
    public GameObject _hat;

	void HideHat () {
        if (_hat)
        {
            _hat.SetActive(false);
        }
	}
}
