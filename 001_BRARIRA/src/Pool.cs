using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses hidden copies of prefabs. Every copy carries a PoolSpawnSign; hiding a copy hands it back.
/// </summary>
public class Pool
{
	private Dictionary<GameObject, List<GameObject>> spawns = new Dictionary<GameObject, List<GameObject>>();

	/// <summary>
	/// Shows a hidden copy of prefab, or a new one, at position. With a parent, the position is
	/// local to it unless isWorldPosition is set.
	/// </summary>
	public GameObject SetSpawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null, bool isWorldPosition = false)
	{
		List<GameObject> list;
		if (!spawns.TryGetValue(prefab, out list))
		{
			list = new List<GameObject>();
			spawns.Add(prefab, list);
		}
		GameObject obj = null;
		for (int i = list.Count - 1; i >= 0 && obj == null; i--)
		{
			if (list[i] == null)
			{
				// Destroyed with its scene.
				list.RemoveAt(i);
			}
			else if (!list[i].activeSelf)
			{
				obj = list[i];
			}
		}
		if (obj == null)
		{
			obj = Object.Instantiate(prefab, position, rotation) as GameObject;
			obj.AddComponent<PoolSpawnSign>();
			list.Add(obj);
		}
		Transform tf = obj.transform;
		tf.SetParent(parent);
		if (parent == null || isWorldPosition)
		{
			tf.position = position;
			tf.rotation = rotation;
		}
		else
		{
			tf.localPosition = position;
			tf.localRotation = rotation;
		}
		obj.SetActive(true);
		return obj;
	}

	/// <summary>
	/// Hides a pooled copy for reuse; destroys anything else.
	/// </summary>
	public static void SetRecycleOrDestroy(GameObject obj)
	{
		if (obj.GetComponent<PoolSpawnSign>() != null)
		{
			obj.SetActive(false);
		}
		else
		{
			Object.Destroy(obj);
		}
	}

	public void SetHideAll()
	{
		foreach (List<GameObject> list in spawns.Values)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] != null)
				{
					list[i].SetActive(false);
				}
			}
		}
	}
}
