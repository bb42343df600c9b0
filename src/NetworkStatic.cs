using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// The client's connection to the match relay server (MATCH_SERVER_HOST, MATCH_SERVER_PORT): packets go
/// out as 4-byte big-endian length plus bytes; packets read on the socket thread wait in a queue and are
/// handed to receivePacket in Update, on the game's frame. conectionResult gets 1 when connected, 2 when
/// the connection failed or was lost.
/// </summary>
public class NetworkStatic : MonoBehaviour
{
	public static NetworkStatic instance;
	public Action<byte[]> receivePacket;
	public Action<int> conectionResult;
	TcpClient mClient;
	NetworkStream mStream;
	Queue<byte[]> mReceived = new Queue<byte[]> ();
	int mResult;

	public static void Connect ()
	{
		instance = new GameObject ("NetworkStatic").AddComponent<NetworkStatic> ();
		string host = Environment.GetEnvironmentVariable ("MATCH_SERVER_HOST") ?? "127.0.0.1";
		int port = int.Parse (Environment.GetEnvironmentVariable ("MATCH_SERVER_PORT") ?? "7777");
		try {
			instance.mClient = new TcpClient (host, port);
			instance.mClient.NoDelay = true;
			instance.mStream = instance.mClient.GetStream ();
			instance.mResult = 1;
			new Thread (instance.Receive) { IsBackground = true }.Start ();
			Debug.Log ("Connected to match server " + host + ":" + port);
		} catch (SocketException e) {
			instance.mResult = 2;
			Debug.Log ("Cannot connect to match server " + host + ":" + port + " - " + e.Message);
		}
	}

	void Receive ()
	{
		try {
			byte[] head = new byte[4];
			while (true) {
				mStream.ReadExactly (head);
				byte[] packet = new byte[BinaryPrimitives.ReadInt32BigEndian (head)];
				mStream.ReadExactly (packet);
				lock (mReceived) mReceived.Enqueue (packet);
			}
		} catch (Exception) {
			mStream = null;
			mResult = 2;
		}
	}

	public void SendMsg (byte[] msg)
	{
		NetworkStream stream = mStream;
		if (stream == null) return;
		byte[] frame = new byte[4 + msg.Length];
		BinaryPrimitives.WriteInt32BigEndian (frame, msg.Length);
		msg.CopyTo (frame, 4);
		stream.Write (frame, 0, frame.Length);
	}

	void Update ()
	{
		// Results and packets wait until a handler is set, so none is lost before the match registers one.
		int result = conectionResult != null ? Interlocked.Exchange (ref mResult, 0) : 0;
		if (result != 0) conectionResult (result);
		while (receivePacket != null) {
			byte[] packet;
			lock (mReceived) {
				if (mReceived.Count == 0) break;
				packet = mReceived.Dequeue ();
			}
			receivePacket (packet);
		}
	}

	void OnDestroy ()
	{
		if (mClient != null) mClient.Close ();
	}
}
