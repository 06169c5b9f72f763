/*
 * Deactivates its game object once duration seconds have passed after Start, using a coroutine
 * timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float duration = 5f;

    void Start()
    {
        StartCoroutine(delayDestroy());
    }

    IEnumerator delayDestroy()
    {
        yield return new WaitForSeconds(duration);

        gameObject.SetActive(false);
    }
}
