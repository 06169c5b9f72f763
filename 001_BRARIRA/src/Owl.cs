/*
 * Sets the animator flag "go" when told to run, and clears it on each frame that the base layer's
 * "GameStart" state has reached the end of its clip.
 */
using UnityEngine;

public class Owl : MonoBehaviour 
{
    public Animator _animator;
	
	// Update is called once per frame
	void Update () 
    {
        CheckUpdateState();
	}

    void CheckUpdateState()
    {
        if (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
        {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("GameStart"))
            {
                _animator.SetBool("go", false);
            }
        }
    }

    public void SetRun()
    {
        _animator.SetBool("go", true);
    }
}
