using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Effect instances kept by prefab name; a hidden one is shown again instead of building a new one.
/// </summary>
public class UIObjectPool
{
	public static readonly UIObjectPool instance = new UIObjectPool();

	Dictionary<string, List<GameObject>> _pool = new Dictionary<string, List<GameObject>>();

	/// <summary>
	/// Places an instance of prefab under parent (null: the scene root) at position, local to the
	/// parent when isLocal, and sets it active. With reuse, a hidden instance is taken first.
	/// </summary>
	public GameObject GetObjectByName(GameObject prefab, Transform parent, bool active, bool isLocal, Vector3 position, bool reuse)
	{
		// An effect whose prefab is not among the resources is skipped.
		if (prefab == null)
		{
			return null;
		}
		List<GameObject> list;
		if (!_pool.TryGetValue(prefab.name, out list))
		{
			list = new List<GameObject>();
			_pool.Add(prefab.name, list);
		}
		list.RemoveAll(o => o == null);
		GameObject obj = reuse ? list.Find(o => !o.activeSelf) : null;
		if (obj == null)
		{
			obj = Object.Instantiate(prefab);
			obj.name = prefab.name;
			list.Add(obj);
		}
		obj.transform.SetParent(parent, false);
		if (isLocal)
		{
			obj.transform.localPosition = position;
		}
		else
		{
			obj.transform.position = position;
		}
		obj.SetActive(active);
		return obj;
	}
}
