using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Reuses released objects; onGet and onRelease (either may be null) run on each handed out and each given back.
/// </summary>
internal class ObjectPool<T> where T : new()
{
	readonly Stack<T> stack = new Stack<T>();
	readonly UnityAction<T> onGet;
	readonly UnityAction<T> onRelease;

	public ObjectPool(UnityAction<T> onGet, UnityAction<T> onRelease)
	{
		this.onGet = onGet;
		this.onRelease = onRelease;
	}

	public T Get()
	{
		T element = stack.Count == 0 ? new T() : stack.Pop();
		if (onGet != null) onGet(element);
		return element;
	}

	public void Release(T element)
	{
		if (onRelease != null) onRelease(element);
		stack.Push(element);
	}
}
