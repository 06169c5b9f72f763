using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keyed queues of pooled instances (Poolable); a key is shared by everything that uses the same
/// prefab name.
/// </summary>
public static class GameObjectPoolController
{
	private static Dictionary<string, PoolData> pools = new Dictionary<string, PoolData>();

	/// <summary>
	/// Makes a pool of prefab under key with prepopulate hidden instances, keeping at most
	/// maxCount; false when the key already has a pool.
	/// </summary>
	public static bool AddEntry(string key, GameObject prefab, int prepopulate, int maxCount)
	{
		PoolData data;
		if (pools.TryGetValue(key, out data) && data.prefab != null)
		{
			return false;
		}
		data = new PoolData();
		data.prefab = prefab;
		data.maxCount = maxCount;
		data.pool = new Queue<Poolable>();
		pools[key] = data;
		for (int i = 0; i < prepopulate; i++)
		{
			Enqueue(CreateInstance(key, prefab));
		}
		return true;
	}

	/// <summary>
	/// A pooled instance, or a new one when the queue is empty; the caller shows it.
	/// </summary>
	public static Poolable Dequeue(string key)
	{
		PoolData data = pools[key];
		while (data.pool.Count > 0)
		{
			Poolable obj = data.pool.Dequeue();
			// Instances destroyed with their scene are skipped.
			if (obj != null)
			{
				obj.isPooled = false;
				return obj;
			}
		}
		return CreateInstance(key, data.prefab);
	}

	/// <summary>
	/// Hides the instance and queues it; destroys it when the queue is full.
	/// </summary>
	public static void Enqueue(Poolable sender)
	{
		PoolData data;
		if (sender.isPooled || !pools.TryGetValue(sender.key, out data))
		{
			return;
		}
		if (data.pool.Count >= data.maxCount)
		{
			Object.Destroy(sender.gameObject);
			return;
		}
		sender.isPooled = true;
		sender.gameObject.SetActive(false);
		data.pool.Enqueue(sender);
	}

	private static Poolable CreateInstance(string key, GameObject prefab)
	{
		GameObject obj = Object.Instantiate(prefab);
		Poolable poolable = obj.GetComponent<Poolable>();
		if (poolable == null)
		{
			poolable = obj.AddComponent<Poolable>();
		}
		poolable.key = key;
		return poolable;
	}
}
