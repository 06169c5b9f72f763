/*
 * When an object on the Player layer enters this trigger, sets whether pets may auto-attack to
 * this trigger's flag.
 */
using UnityEngine;

public class PetControllerTrigger : MonoBehaviour {
    public bool canPetAttack = true;
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            UiMgr.self.canPetAutoAttack = canPetAttack;
        }
    }
}
