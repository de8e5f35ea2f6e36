using System.Collections.Generic;

/// <summary>
/// Named messages: any number of listeners per name, each called with the sender's keyValueUpdate.
/// </summary>
public class MessageCenter
{
	public delegate void delmsgdelivery(keyValueUpdate kv);
	static Dictionary<string, delmsgdelivery> listeners = new Dictionary<string, delmsgdelivery>();

	public static void AddMsgListener(string msg, delmsgdelivery listener)
	{
		delmsgdelivery d;
		listeners.TryGetValue(msg, out d);
		listeners[msg] = d + listener;
	}

	public static void RemoveMsgListener(string msg, delmsgdelivery listener)
	{
		delmsgdelivery d;
		if (listeners.TryGetValue(msg, out d)) listeners[msg] = d - listener;
	}

	public static void ClearAllListener()
	{
		listeners.Clear();
	}

	/// <summary>
	/// Calls the listeners held when the send starts; one added or removed by a listener takes effect from the next send.
	/// </summary>
	public static void sendMessage(string msg, keyValueUpdate kv = null)
	{
		delmsgdelivery d;
		if (listeners.TryGetValue(msg, out d) && d != null) d(kv);
	}
}
