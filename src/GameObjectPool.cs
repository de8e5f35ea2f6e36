using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene script keeping inactive clones for reuse, by prefab; a clone destroyed while pooled is skipped.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
	public static GameObjectPool instance;
	Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

	void Awake()
	{
		instance = this;
	}

	public GameObject GetPool(GameObject prefab, Vector3 pos)
	{
		return GetPooltransform(prefab, pos, null);
	}

	/// <summary>
	/// An active clone of prefab at pos under parent: a pooled one if any, else a new one named "prefab(Clone)".
	/// </summary>
	public GameObject GetPooltransform(GameObject prefab, Vector3 pos, Transform parent)
	{
		List<GameObject> list;
		if (pool.TryGetValue(prefab.name + "(Clone)", out list))
		{
			list.RemoveAll(go => go == null);
			if (list.Count > 0)
			{
				GameObject go = list[0];
				list.RemoveAt(0);
				go.transform.SetParent(parent);
				go.transform.position = pos;
				go.SetActive(true);
				return go;
			}
		}
		return Instantiate(prefab, pos, Quaternion.identity, parent);
	}

	/// <summary>
	/// Hides the clone and keeps it for the next GetPool of its prefab.
	/// </summary>
	public void IntoPool(GameObject go)
	{
		go.SetActive(false);
		List<GameObject> list;
		if (!pool.TryGetValue(go.name, out list)) pool[go.name] = list = new List<GameObject>();
		list.Add(go);
	}
}
