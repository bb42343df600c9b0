using System.IO;
using com.proto;

// Wraps a message into an ActionProto for a service, and reads messages back, through PbMethodSerializer.
public class CommonProto
{
	static readonly PbMethodSerializer sSerializer = new PbMethodSerializer ();

	public static byte[] getAction<T> (int service, T message)
	{
		ActionProto action = new ActionProto ();
		action.service = service;
		action.data = toBytes (message);
		return toBytes (action);
	}

	static byte[] toBytes (object message)
	{
		using (MemoryStream ms = new MemoryStream ()) {
			sSerializer.Serialize (ms, message);
			return ms.ToArray ();
		}
	}

	public static T parse<T> (byte[] data)
	{
		using (MemoryStream ms = new MemoryStream (data)) {
			return (T)sSerializer.Deserialize (ms, null, typeof(T));
		}
	}
}
