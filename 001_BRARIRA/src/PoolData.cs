/*
 * Holds a prefab, its cap, and queued instances for one pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolData
{
	public GameObject prefab;
	public int maxCount;
	public Queue<Poolable> pool;
}
