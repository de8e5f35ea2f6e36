using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Random rolls for the game's numbers.
/// </summary>
public class NumbercialDesigner
{
	/// <summary>
	/// True with a chance of percent out of 100: 0 never, 100 always.
	/// </summary>
	public static bool probability(float percent)
	{
		return Random.value * 100f < percent;
	}

	/// <summary>
	/// count different numbers from min to max, both included.
	/// </summary>
	public static int[] GetRandomSequence(int min, int max, int count)
	{
		return GetRandomSequenceFromNumbers(min, max, count, 0, new List<int>());
	}

	/// <summary>
	/// count different numbers from min to max in random order, exactly fromCount of them out of numbers (e.g. the
	/// lottery draw sharing fromCount numbers with the ticket).
	/// </summary>
	public static int[] GetRandomSequenceFromNumbers(int min, int max, int count, int fromCount, List<int> numbers)
	{
		List<int> from = numbers.Distinct().ToList();
		List<int> others = Enumerable.Range(min, max - min + 1).Except(from).ToList();
		List<int> result = new List<int>();
		for (int i = 0; i < count; i++)
		{
			List<int> pool = i < fromCount ? from : others;
			int k = Random.Range(0, pool.Count);
			result.Add(pool[k]);
			pool.RemoveAt(k);
		}
		return result.OrderBy(n => Random.value).ToArray();
	}
}
