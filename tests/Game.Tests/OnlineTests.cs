/*
 * Checks the online match in two parts. First, the message classes are round-tripped through
 * PbMethodSerializer and CommonProto.parse. Second, a MatchScene is started in online mode and fed
 * packets by hand. The scene is pointed at a port where nothing listens, so its connection fails,
 * and the test then calls the receive handler directly. Each packet is built by Packet as a
 * CommonVector of numbers wrapped in an action carrying the service id. Each packet's effect on
 * the remote side's players, the ball, the score and the restart status is checked on arrival or
 * after a short run.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using com.proto;
using Host;
using Host.Scenes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The online match: the message serializer and the packets applied to the real players.</summary>
	public class OnlineTests
	{
		/// <summary>
		/// Serializes with PbMethodSerializer and reads back with CommonProto.parse, so both sides
		/// of the format are checked together.
		/// </summary>
		static T RoundTrip<T>(T message)
		{
			var model = new PbMethodSerializer();
			using var ms = new MemoryStream();
			model.Serialize(ms, message);
			return CommonProto.parse<T>(ms.ToArray());
		}

		[Fact]
		public void EachMessageTypeRoundTripsThroughPbMethodSerializer()
		{
			ActionProto a = RoundTrip(new ActionProto { service = 0, data = new byte[] { 1, 2 } });
			Assert.Equal(0, a.service);
			Assert.Equal(new byte[] { 1, 2 }, a.data);
			// Zero values, empty strings and NaN among the numbers must all survive the round
			// trip.
			Assert.Equal(0f, RoundTrip(new CommonInt { value = 0 }).value);
			Assert.Equal("", RoundTrip(new CommonString { value = "" }).value);
			var v = new CommonVector();
			v.lstNumber.AddRange(new[] { 1.5f, -2f, float.NaN });
			CommonVector v2 = RoundTrip(v);
			Assert.Equal(new[] { 1.5f, -2f, float.NaN }, v2.lstNumber);
			// An untouched string list comes back empty, not null.
			Assert.Empty(v2.lstString);
			// A packed block (field 1, wire type 2, 8 bytes) is read as two floats.
			byte[] packed = new byte[] { 0x0A, 8 }; Array.Resize(ref packed, 10);
			BitConverter.GetBytes(3f).CopyTo(packed, 2); BitConverter.GetBytes(-4.25f).CopyTo(packed, 6);
			Assert.Equal(new[] { 3f, -4.25f }, CommonProto.parse<CommonVector>(packed).lstNumber);
			var la = new ListActionProto();
			// A nested action: its data is CommonProto.getAction(3, v), which reads back as an
			// ActionProto with service 3.
			la.aAction.Add(new ActionProto { service = 7, data = CommonProto.getAction(3, v) });
			la.aAction.Add(new ActionProto { service = 33 });
			ListActionProto la2 = RoundTrip(la);
			Assert.Equal(new[] { 7, 33 }, la2.aAction.ConvertAll(x => x.service));
			// An action sent without data reads back with null data.
			Assert.Null(la2.aAction[1].data);
			Assert.Equal(3, CommonProto.parse<ActionProto>(la2.aAction[0].data).service);
			Assert.Empty(RoundTrip(new ListActionProto()).aAction);
			var lv = new ListCommonVector();
			lv.aVector.Add(v); lv.aVector.Add(new CommonVector());
			ListCommonVector lv2 = RoundTrip(lv);
			Assert.Equal(2, lv2.aVector.Count);
			Assert.Equal(3, lv2.aVector[0].lstNumber.Count);
			Assert.Empty(lv2.aVector[1].lstNumber);
			var p = new PlayerModelProto { id = 5, level = -1, playerName = "Tom", onStadium = 1 };
			PlayerModelProto p2 = RoundTrip(p);
			// The unset skin reads back as 0, and the negative level -1 survives.
			Assert.Equal((5, 0, -1, "Tom", 1), (p2.id, p2.skin, p2.level, p2.playerName, p2.onStadium));
			var t = new TeamInforProto { teamName = "Reds", formation = 2 };
			t.aPlayer.Add(p); t.aPlayer.Add(new PlayerModelProto { id = 6 });
			TeamInforProto t2 = RoundTrip(t);
			Assert.Equal(("Reds", 0, 2), (t2.teamName, t2.strength, t2.formation));
			Assert.Equal(new[] { 5, 6 }, t2.aPlayer.ConvertAll(x => x.id));
			// An empty team name reads back as null, while CommonString's empty value above reads
			// back empty.
			Assert.Null(RoundTrip(new TeamInforProto { teamName = "" }).teamName);
		}

		static byte[] Packet(NetworkMessageService s, params float[] numbers)
		{
			var c = new CommonVector();
			c.lstNumber.AddRange(numbers);
			// For example, Packet(player_position, id, 5f, -3f) carries the numbers [id, 5, -3]
			// under the player_position service.
			return CommonProto.getAction((int)s, c);
		}

		[Fact]
		public void ReceivedPacketsMoveTheOtherSidesPlayersBallAndRestarts()
		{
			// No server on this port: the game connects, fails, and still receives what is handed to it.
			var free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			string port = ((IPEndPoint)free.LocalEndpoint).Port.ToString();
			free.Stop();
			// The port reaches the game through this environment variable.
			Environment.SetEnvironmentVariable("MATCH_SERVER_PORT", port);
			PlayerPrefs.FilePath = Path.GetTempFileName();
			MatchSceneBuilder.Mode = GameMode.MODE_TEST;
			MatchSceneBuilder.Online = "A:1000";
			var r = new Runner(new StringWriter());
			// The statics and the variable are cleared even if the start throws, so later tests
			// build offline.
			try { r.Start("MatchScene"); r.RunFor(1.5f); }
			finally { MatchSceneBuilder.Mode = null; MatchSceneBuilder.Online = null; Environment.SetEnvironmentVariable("MATCH_SERVER_PORT", null); }
			MatchSceneScript m = MatchSceneScript.Instance;
			Assert.True(StaticData.mMultiPlayer);
			Assert.NotNull(m.mMatchNetworkProcessor);
			// This is the handler the network would call, so calling it directly hands packets to
			// the game without a server.
			Action<byte[]> receive = NetworkStatic.instance.receivePacket;
			Assert.NotNull(receive);
			// Side B is driven by the network, and side A is played locally.
			Assert.True(m.aiTeamB.mNetworkPlay);
			Assert.False(m.aiTeamA.mNetworkPlay);

			receive(Packet(NetworkMessageService.match_loading_finish));
			Assert.True(m.mOpponentFinishLoading);
			r.RunFor(0.2f);
			// Once the opponent has loaded, a short run brings the kick-off.
			Assert.Equal(BallOutFieldType.KICK_OFF, m.mBallOutFieldStatus.mType);

			PlayerScript opp = m.mGameStats.mLstGoPlayerSideB[0].GetComponent<PlayerScript>();
			receive(Packet(NetworkMessageService.player_position, opp.mPlayerId, 5f, -3f));
			// A position packet moves the player at once. A run packet moves him over time, past x
			// = 5.5 after 0.5 s.
			Assert.Equal(new Vector2(5f, -3f), opp.GetCurrentPosition());
			receive(Packet(NetworkMessageService.player_run_to_point, opp.mPlayerId, 8f, -3f));
			r.RunFor(0.5f);
			Assert.True(opp.GetCurrentPosition().x > 5.5f);

			BallScript ball = m.mGameStats.GetBallScript();
			receive(Packet(NetworkMessageService.ball_set_position, 2f, 1f));
			Assert.Equal(new Vector2(2f, 1f), ball.GetBallPosition());
			// The possession packet takes the player id and one more number, here 0.
			receive(Packet(NetworkMessageService.ball_be_possessed, opp.mPlayerId, 0));
			Assert.Equal(opp.mPlayerId, ball.playerPossesed);

			GoalKeeperScript gk = m.mGameStats.mWrapperGkB.mGs;
			Vector2 gk0 = gk.GetCurrentPosition();
			receive(Packet(NetworkMessageService.gk_run_to_point, gk.mPlayerId, gk0.x - 3f, gk0.y));
			r.RunFor(0.5f);
			Assert.True(gk.GetCurrentPosition().x < gk0.x - 0.5f);

			receive(Packet(NetworkMessageService.match_bof_cheering, (int)GameSide.B));
			// A cheering packet for B scores for B, so mGoal2 becomes 1.
			Assert.Equal((0, 1), (m.mMatchScore.mGoal1, m.mMatchScore.mGoal2));
			Assert.Equal(BallOutFieldType.GOAL_CHEERING, m.mBallOutFieldStatus.mType);
			// A throw-in for B at (10, 13.7). The wait-action packet then ends the out-of-field
			// state.
			receive(Packet(NetworkMessageService.match_bof_throw_in, (int)GameSide.B, 10f, 13.7f));
			Assert.Equal((BallOutFieldType.THROW_IN, GameSide.B), (m.mBallOutFieldStatus.mType, m.mBallOutFieldStatus.mSide));
			receive(Packet(NetworkMessageService.match_bof_wait_action));
			Assert.False(m.mIsBallOutField);
		}
	}
}
