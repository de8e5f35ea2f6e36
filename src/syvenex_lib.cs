using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small helpers for objects and lists.
/// </summary>
public static class syvenex_lib
{
	/// <summary>
	/// Destroys every child (at the end of the frame, as Destroy does).
	/// </summary>
	public static void clear_childs(GameObject parent)
	{
		foreach (Transform child in parent.transform)
			Object.Destroy(child.gameObject);
	}

	public static T randomItem_inList<T>(this List<T> list)
	{
		return list[Random.Range(0, list.Count)];
	}

	/// <summary>
	/// A random item other than the one this gave last time: the pick moves to the end of the list, which is never picked.
	/// </summary>
	public static T GetNoRepeatInList<T>(List<T> list)
	{
		T item = list[Random.Range(0, list.Count - 1)];
		list.Remove(item);
		list.Add(item);
		return item;
	}
}
