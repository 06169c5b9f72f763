using UnityEngine;
using System.Collections;

/// <summary>
/// Shows effects from GameObjectPoolController and hands them back after a delay.
/// </summary>
public class GameObjectPoolTools : MonoBehaviour
{
	private static GameObjectPoolTools instance;

	public static GameObjectPoolTools Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new GameObject("GameObjectPoolTools").AddComponent<GameObjectPoolTools>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	/// <summary>
	/// Shows a pooled copy of prefab (pool key: the prefab name) at position.
	/// </summary>
	public GameObject ShowGameObject(GameObject prefab, Vector3 position)
	{
		GameObjectPoolController.AddEntry(prefab.name, prefab, 0, 10);
		Poolable poolable = GameObjectPoolController.Dequeue(prefab.name);
		poolable.transform.position = position;
		poolable.gameObject.SetActive(true);
		return poolable.gameObject;
	}

	/// <summary>
	/// Hands obj back to its pool after delay seconds.
	/// </summary>
	public void DelayDestroy(float delay, GameObject obj)
	{
		StartCoroutine(SetDelayDestroy(delay, obj));
	}

	private IEnumerator SetDelayDestroy(float delay, GameObject obj)
	{
		yield return new WaitForSeconds(delay);
		if (obj != null)
		{
			GameObjectPoolController.Enqueue(obj.GetComponent<Poolable>());
		}
	}
}
