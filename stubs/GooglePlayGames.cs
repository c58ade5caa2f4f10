// Stand-in for the Google Play Games plugin: an in-memory leaderboard service with a few other players.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		// Switches for tests: refuse the sign-in; never answer LoadScores (the answers wait in heldAnswers).
		public static bool refuseSignIn;
		public static bool loadScoresNeverAnswers;
		public static readonly List<Action> heldAnswers = new List<Action>();

		static PlayGamesPlatform instance;
		public static PlayGamesPlatform Instance {
			get { return instance ?? (instance = new PlayGamesPlatform()); }
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		class User : IUserProfile
		{
			public string id { get; set; }
			public string userName { get; set; }
		}

		class LocalUser : User, ILocalUser
		{
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback)
			{
				// Sign-in ends at once, inside this call, and succeeds unless refuseSignIn is set,
				// whereas the plugin goes through a sign-in with Google Play services.
				authenticated = !refuseSignIn;
				callback(authenticated);
			}
		}

		class Score : IScore
		{
			public int rank { get; set; }
			public long value { get; set; }
			public string userID { get; set; }
		}

		readonly LocalUser player = new LocalUser { id = "player", userName = "Player" };
		readonly List<User> users = new List<User> {
			new User { id = "u1", userName = "Ayse" },
			new User { id = "u2", userName = "Mehmet" },
			new User { id = "u3", userName = "John" },
			new User { id = "u4", userName = "Elif" },
			new User { id = "u5", userName = "Can" },
		};
		static readonly long[] seededScores = { 42500, 57250, 71800, 80100, 95400 };

		// leaderboard id -> user id -> best (lowest) value, in the order first reported
		readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();

		public ILocalUser localUser { get { return player; } }

		Dictionary<string, long> board(string leaderboardId)
		{
			Dictionary<string, long> b;
			if (!boards.TryGetValue(leaderboardId, out b)) {
				b = new Dictionary<string, long>();
				for (int i = 0; i < seededScores.Length; i++) {
					b[users[i].id] = seededScores[i];
				}
				boards[leaderboardId] = b;
			}
			return b;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (player.authenticated) {
				var b = this.board(board);
				long old;
				if (!b.TryGetValue(player.id, out old) || score < old) {
					b[player.id] = score;
				}
			}
			callback(player.authenticated);
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			var known = users.Concat(new User[] { player });
			callback(known.Where(u => userIDs.Contains(u.id)).ToArray<IUserProfile>());
		}

		public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount,
			LeaderboardCollection collection, LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback)
		{
			var data = new LeaderboardScoreData();
			if (player.authenticated) {
				// Unlike the plugin, this ignores start, collection and timeSpan and always ranks
				// the lowest value first, while the plugin takes the order from the leaderboard's
				// own settings.
				var ranked = board(leaderboardId).OrderBy(e => e.Value).Select((e, i) => new Score {
					rank = i + 1, userID = e.Key, value = e.Value
				}).ToArray();
				data.Valid = true;
				data.Scores = ranked.Take(rowCount).ToArray<IScore>();
				data.PlayerScore = ranked.FirstOrDefault(s => s.userID == player.id);
			}
			if (loadScoresNeverAnswers) {
				heldAnswers.Add(() => callback(data));
				return;
			}
			callback(data);
		}

		/// <summary>
		/// Only prints a line, where the plugin opens the leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI(string leaderboardId)
		{
			Console.WriteLine("[PlayGamesPlatform] leaderboard UI " + leaderboardId);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart { TopScores }
	public enum LeaderboardCollection { Public }
	public enum LeaderboardTimeSpan { AllTime }

	public class LeaderboardScoreData
	{
		public bool Valid { get; internal set; }
		public IScore PlayerScore { get; internal set; }
		public IScore[] Scores { get; internal set; } = new IScore[0];
	}
}
