using System;
using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Reads and writes save files as JSON.
/// </summary>
public static class IOHelper
{
	public static object GetData(string path, Type type)
	{
		return JsonConvert.DeserializeObject(File.ReadAllText(path), type);
	}

	public static void SetData(string path, object data)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		File.WriteAllText(path, JsonConvert.SerializeObject(data));
	}
}
