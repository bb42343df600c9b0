/*
 * Plain data holders for match messages: an action carries a service number and raw bytes, and the
 * others carry single numbers or strings, vectors, lists of actions or vectors, and a team's
 * line-up. Collection members are get-only and start empty, so they are never null and are filled
 * by adding to them.
 */
using System.Collections.Generic;
using ProtoBuf;

// The match messages that PbMethodSerializer writes and reads (field numbers there). Extensible keeps unknown fields.
namespace com.proto
{
	public class ActionProto : Extensible
	{
		public int service;
		public byte[] data;
	}

	public class CommonInt : Extensible
	{
		public float value;
	}

	public class CommonString : Extensible
	{
		public string value;
	}

	public class CommonVector : Extensible
	{
		public List<float> lstNumber { get; } = new List<float>();
		public List<string> lstString { get; } = new List<string>();
	}

	public class ListActionProto : Extensible
	{
		public List<ActionProto> aAction { get; } = new List<ActionProto>();
	}

	public class ListCommonVector : Extensible
	{
		public List<CommonVector> aVector { get; } = new List<CommonVector>();
	}

	public class PlayerModelProto : Extensible
	{
		/// <summary>
		/// Carries the squad fields of PlayerModel, but onStadium is an int here where PlayerModel
		/// keeps a bool.
		/// </summary>
		public int id;
		public int skin;
		public int head;
		public int level;
		public int status;
		public int indexStadium;
		public string playerName;
		public int onStadium;
	}

	public class TeamInforProto : Extensible
	{
		public List<PlayerModelProto> aPlayer { get; } = new List<PlayerModelProto>();
		public string teamName;
		public int strength;
		public int formation;
	}
}
