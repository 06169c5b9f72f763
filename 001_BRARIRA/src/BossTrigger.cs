/*
 * When the player enters, disables itself so it fires only once, and spawns the boss prefab.
 */
using UnityEngine;

public class BossTrigger : MonoBehaviour {
	public GameObject _bossObj;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            this.gameObject.SetActive(false);
            GameObject.Instantiate(_bossObj);
        }
    }
}
