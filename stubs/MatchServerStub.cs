// Stand-in for the game's match relay server: pairs the clients two by two in the order they connect and
// passes each one's length-prefixed frames on to the other, unchanged; what a client sends before its
// partner connects is held and passed on when the partner comes.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

public static class MatchServerStub
{
	class Peer
	{
		public TcpClient mClient;
		public Peer mOther;
		public MemoryStream mHeld = new MemoryStream ();
	}

	static readonly object sLock = new object ();
	static Peer sWaiting;

	/// <summary>Listens on this machine's port and relays until the process ends.</summary>
	public static void Run (int port, Action<string> log = null)
	{
		TcpListener listener = new TcpListener (IPAddress.Loopback, port);
		listener.Start ();
		log?.Invoke ("Match server listening on port " + port);
		while (true) {
			Peer peer = new Peer { mClient = listener.AcceptTcpClient () };
			peer.mClient.NoDelay = true;
			lock (sLock) {
				if (sWaiting == null) {
					sWaiting = peer;
					log?.Invoke ("Client connected, waiting for a partner");
				} else {
					peer.mOther = sWaiting;
					sWaiting.mOther = peer;
					sWaiting.mHeld.WriteTo (peer.mClient.GetStream ());
					sWaiting = null;
					log?.Invoke ("Client connected, pair complete");
				}
			}
			new Thread (() => Pump (peer, log)) { IsBackground = true }.Start ();
		}
	}

	static void Pump (Peer peer, Action<string> log)
	{
		byte[] buffer = new byte[8192];
		int count;
		try {
			while ((count = peer.mClient.GetStream ().Read (buffer, 0, buffer.Length)) > 0) {
				lock (sLock) {
					if (peer.mOther == null) peer.mHeld.Write (buffer, 0, count);
					else peer.mOther.mClient.GetStream ().Write (buffer, 0, count);
				}
			}
		} catch (Exception) {
		}
		lock (sLock) {
			if (sWaiting == peer) sWaiting = null;
		}
		peer.mClient.Close ();
		log?.Invoke ("Client disconnected");
	}
}
