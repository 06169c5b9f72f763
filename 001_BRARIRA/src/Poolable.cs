/*
 * Marks an instance with its pool key and whether it's pooled.
 */
using UnityEngine;

public class Poolable : MonoBehaviour
{
	public string key;
	public bool isPooled = false;
}
