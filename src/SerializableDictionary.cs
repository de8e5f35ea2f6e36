using System.Collections.Generic;

/// <summary>
/// A Dictionary that the save record stores; JSON writes and reads it as a plain dictionary.
/// </summary>
public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
}
