/// <summary>
/// Resources folder of the XML tables.
/// </summary>
public class PathUtil
{
	public static string configPath = "config";
}
