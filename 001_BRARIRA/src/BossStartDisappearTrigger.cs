/*
 * When an object on the Boss layer enters, switches itself off and tells any existing
 * Boss_SuperPig instance to disappear.
 */
using UnityEngine;

public class BossStartDisappearTrigger : MonoBehaviour {
	void Start () {	
	}
	void Update () {	
	}
    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == LayerMask.NameToLayer("Boss"))
        {
            this.gameObject.SetActive(false);
            if(Boss_SuperPig._instance)Boss_SuperPig._instance.SetDisappear();
        }
    }
}
