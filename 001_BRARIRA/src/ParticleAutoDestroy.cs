/*
 * Watches the particle system on this object and, once it and its children have finished, hides
 * TargetObj or passes it to Pool, falling back to this object when TargetObj is empty.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleAutoDestroy : MonoBehaviour
{
	public GameObject TargetObj;
    public bool isOnlyHide;
	private ParticleSystem ThisParticleSystem;
	void Awake ()
	{
		ThisParticleSystem = GetComponent<ParticleSystem>();
	}
    bool isStarted;
    void OnEnable()
    {
        // OnEnable runs before Start on the first activation, so the flag stops the check from
        // starting twice; later enables restart it because deactivating an object stops its
        // coroutines.
        if (isStarted)
            StartCoroutine(CheckIfAlive());
    }
	void Start()
	{
        isStarted = true;
		StartCoroutine(CheckIfAlive());
	}

	private IEnumerator CheckIfAlive()
	{
		while (true)
		{
			// The first check happens one frame after starting and then once per frame; the loop
			// ends after the object has been handled.
			yield return null;
			if (!ThisParticleSystem.IsAlive(true))
			{
                if (isOnlyHide)
                {
                    if (TargetObj == null)
                    {
                        gameObject.SetActive(false);
                    }
                    else
                    {
                        TargetObj.SetActive(false);
                    }
                }
                else
                {
                    if (TargetObj == null)
                    {
                        Pool.SetRecycleOrDestroy(gameObject);
                    }
                    else
                    {
                        Pool.SetRecycleOrDestroy(TargetObj);
                    }
                }
                break;
			}
		}
	}
}
